/*
 * Application-wide timers and global error logging for the POS app. Activities reach it through
 * PosActivity's Login, Logoff, touch and timer methods. In the other direction, the auto-logoff
 * timer reaches the screens by sending the BroadcastUtils.Logoff broadcast, which PosActivity's
 * receiver turns into a logoff. The replication, ping and offline timers run their work on
 * System.Timers threads: they replicate data, update server connectivity in AppData, and post
 * offline transactions through one shared TransactionModel.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Infrastructure.Replication;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using System.Timers;

namespace Presentation.Activities.Base
{
    [Application]
    public class PosApplication : Application
    {
        // The timer responsible for auto logging off the current user
        private Timer autoLogoffTimer;
        // Timer responsible for starting replication business logic
        private Timer replicationTimer;
        // Timer to ping omni service
        private Timer pingTimer;
        // Timer for offline
        private Timer offlineTimer;

        private LSRetail.Omni.Infrastructure.Data.Omniservice.Base.UtilityRepository utilityRepository;

        private TransactionModel transactionModel = null;

        /// <summary>
        /// Used when the Android runtime creates the managed wrapper for an existing Java object;
        /// both constructors call Init so the fields exist either way.
        /// </summary>
        protected PosApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }
        public PosApplication() : base()
        {
            Init();
        }

        private void Init()
        {
            autoLogoffTimer = new Timer();
            replicationTimer = new Timer();
            pingTimer = new Timer();
            offlineTimer = new Timer();
            utilityRepository = new LSRetail.Omni.Infrastructure.Data.Omniservice.Base.UtilityRepository();
            transactionModel = new TransactionModel(this,null);
        }

        // Start timer for autologoff
        public void Login(int autologoffTimeout)
        {
            // A timeout of 0 means auto-logoff is off. Otherwise the minutes become milliseconds:
            // 15 gives 15 × 1000 × 60 = 900000 ms.
            if (autologoffTimeout == 0)
            {
                return;
            }
            // Timeout is set in terminal setting, as minutes
            autoLogoffTimer.Interval = autologoffTimeout * 1000 * 60;
            autoLogoffTimer.Elapsed += AutoLogoffTimerOnElapsed;
            autoLogoffTimer.Start();
        }

        public void Logoff()
        {
            // After this the timer is disabled, so ScreenTouched no longer restarts it.
            autoLogoffTimer.Elapsed -= AutoLogoffTimerOnElapsed;
            autoLogoffTimer.Stop();
        }

        public void StartReplicationTimer()
        {
            // An update frequency of 0 leaves replication off; 5 minutes gives an interval of
            // 300000 ms.
            int updateFrequency = PreferenceUtils.GetInt(this, PreferenceUtils.UpdateFrequency);
            if (updateFrequency == 0)
            {
                return;
            }
            // Updatefrequency is set in settings, as minutes
            replicationTimer.Interval = updateFrequency * 1000 * 60;
            replicationTimer.Elapsed += ReplicationTimerOnElapsed;
            replicationTimer.Start();
        }

        public void StartPingTimer()
        {
            pingTimer.Interval = 8 * 1000; // 8 seconds
            pingTimer.Elapsed += PingTimerOnElapsed;
            pingTimer.Start();

        }

        public void StopPingTimer()
        {
            pingTimer.Elapsed -= PingTimerOnElapsed;
            pingTimer.Stop();

        }

        public void StartOfflineTimer()
        {
            offlineTimer.Interval = 60 * 1000; // 60 seconds
            offlineTimer.Elapsed += OfflineTimerOnElapsed;
            offlineTimer.Start();
        }

        public void StopOfflineTimer()
        {
            offlineTimer.Elapsed -= OfflineTimerOnElapsed;
            offlineTimer.Stop();
        }

        /// <summary>
        /// Reads store, terminal and batch size from preferences on each tick and runs ReplicateAll
        /// on the thread pool. Exceptions are logged inside the task, so a failed run does not
        /// escape this async void handler.
        /// </summary>
        private async void ReplicationTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            Main replicator = new Main("");
            string storeId = PreferenceUtils.GetString(this, PreferenceUtils.StoreId, "");
            string terminalId = PreferenceUtils.GetString(this, PreferenceUtils.TerminalId, "");
            int batchSize = PreferenceUtils.GetInt(this, PreferenceUtils.BatchSize);

            await Task.Run(() =>
            {
                try
                {
                    replicator.ReplicateAll(storeId, terminalId, false, batchSize, null);
                }
                catch (System.Exception ex)
                {
                    Logger.Log(LogLevel.Error, ex);
                }
            });
        }

        // Autologoff after inactivity
        private async void AutoLogoffTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // An open transaction is saved locally and cleared before the Logoff broadcast goes
            // out.
            if (AppData.Transaction != null)
            {
                await transactionModel.SaveLocalRetailTransaction();
                AppData.Transaction = null;
            }
            BroadcastUtils.SendBroadcast(this, BroadcastUtils.Logoff);
        }

        // Check if Omni server is connected or not
        private void PingTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            try
            {
                // Only a non-empty ping reply changes anything, marking the server connection as
                // up; an empty reply or an exception leaves the status as it was.
                if (!string.IsNullOrEmpty(utilityRepository.Ping(3)))
                {
                    AppData.NetworkManagerGetCurrent(Application.Context).SetConnectionStatus(true, NetworkChangeSource.ServerConnection);
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected async void OfflineTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Stop timer to avoid calling it again and stack it up
                StopOfflineTimer();
                await transactionModel.PostOfflineTransactionsRemotely(true);
            }
            catch (System.Exception ex)
            {
                // Errors go to the transaction model's log. Either way, finally restarts the timer
                // and re-adds the handler that StopOfflineTimer removed, so one subscription
                // remains.
                transactionModel.LogError(ex, "");
            }
            finally
            {
                // Start timer again
                StartOfflineTimer();
            }
        }

        // Get notifications of exceptions and unhandled errors at the start
        public override void OnCreate()
        {
            // All three handlers only log the exception; OnTerminate detaches them again.
            base.OnCreate();
            AndroidEnvironment.UnhandledExceptionRaiser += Android_UnhandledExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException += HandleExceptions;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        // Do cleanup on termination
        public override void OnTerminate()
        {
            AndroidEnvironment.UnhandledExceptionRaiser -= Android_UnhandledExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException -= HandleExceptions;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException -= TaskScheduler_UnobservedTaskException;
            base.OnTerminate();
        }

        public override async void OnTrimMemory(TrimMemory level)
        {
            try
            {
                // UiHidden is the level reported when the app's UI is no longer visible; the open
                // transaction is saved locally at that point, and base is always called in
                // finally.
                if (AppData.Transaction != null && level == TrimMemory.UiHidden)
                {
                    await transactionModel.SaveLocalRetailTransaction();
                }
            }
            catch (System.Exception ex)
            {
                Logger.Log(LogLevel.Error, ex);
            }
            finally
            {
                base.OnTrimMemory(level);
            }
        }

        public void ScreenTouched()
        {
            // Stop followed by Start restarts the full interval. Before Login, or after Logoff,
            // the timer is disabled and touches are ignored.
            if (autoLogoffTimer.Enabled)
            {
                autoLogoffTimer.Stop();
                autoLogoffTimer.Start();
            }
        }

        private void Android_UnhandledExceptionHandler(object sender, RaiseThrowableEventArgs e)
        {
            Logger.Log(LogLevel.Error, e.Exception);
        }

        private void HandleExceptions(object sender, UnhandledExceptionEventArgs e)
        {
            Logger.Log(LogLevel.Error, (System.Exception)e.ExceptionObject);
        }

        private void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            Logger.Log(LogLevel.Error, e.Exception);
        }
    }
}
