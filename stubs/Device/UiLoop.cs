// The phone's UI thread: one thread running a queue, as the SynchronizationContext of every
// lifecycle call, click, receiver and await continuation of the app.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Runtime;

namespace Device
{
    public sealed class UiLoop : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue =
            new BlockingCollection<(SendOrPostCallback, object)>();
        private int pendingOperations;
        private int running;

        public UiLoop()
        {
            Thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            Thread.Start();
        }

        public Thread Thread { get; }

        /// <summary>An exception the app let escape on the UI thread (the app would have crashed).</summary>
        public event Action<Exception> Crashed;

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var item in queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref running);
                try { item.callback(item.state); }
                catch (Exception e) { Crashed?.Invoke(e); }
                finally { Interlocked.Decrement(ref running); }
            }
        }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(_ =>
            {
                try { d(state); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            }, null);
            done.Wait();
            if (error != null) throw error;
        }

        public void Invoke(Action action) => Send(_ => action(), null);

        public override void OperationStarted() => Interlocked.Increment(ref pendingOperations);

        public override void OperationCompleted() => Interlocked.Decrement(ref pendingOperations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Nothing queued or running, and no async work pending but what waits on a dialog the user
        /// must answer (a progress dialog means work is still going on).
        /// </summary>
        private bool IsIdle()
        {
            if (queue.Count > 0 || Volatile.Read(ref running) > 0)
                return false;
            if (Volatile.Read(ref pendingOperations) <= 0)
                return true;
            lock (DeviceState.Dialogs)
                return DeviceState.Dialogs.Any(d => d.IsShowing && !(d is ProgressDialog));
        }

        /// <summary>Waits until the UI thread stays idle for a moment, or the time limit passes.</summary>
        public bool WaitIdle(int timeoutMs = 60000)
        {
            var clock = Stopwatch.StartNew();
            int quiet = 0;
            while (clock.ElapsedMilliseconds < timeoutMs)
            {
                quiet = IsIdle() ? quiet + 1 : 0;
                if (quiet >= 5)
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }
    }
}
