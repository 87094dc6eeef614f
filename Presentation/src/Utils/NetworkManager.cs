/*
 * Tracks two connectivity flags, one for the device network and one for the server, and reports
 * connected only when both are true. When offline mode is not allowed, it always reports connected
 * and ignores updates. Server status changes start or stop the application's ping timer, and
 * updates end with a network-status broadcast.
 */
using Android.Content;
using LSRetail.Omni.Domain.DataModel.Pos.Utils;
using Presentation.Activities.Base;
using Presentation.Utils;

namespace Presentation.Utils
{
    public class NetworkManager
    {
        private bool serverConnected = true;
        private bool networkConnected = true;
        
        private PosApplication application;

        public bool IsConnected
        {
            get
            {
                if (!MPOSFeatures.AllowOffline)
                {
                    return true;
                }

                return serverConnected && networkConnected;
            }
        }
               
        public NetworkManager(Context context)
        {
            application = context.ApplicationContext as PosApplication;
        }

        public void SetConnectionStatus(bool isConnected, NetworkChangeSource source)
        {
            if (!MPOSFeatures.AllowOffline)
            {
                return;
            }

            if (source == NetworkChangeSource.NetworkConnection)
            {
                // Repeated reports of the same state return early, so listeners get no duplicate
                // broadcast.
                if (isConnected == networkConnected)
                {
                    return;
                }

                networkConnected = isConnected;
            }
            else if (source == NetworkChangeSource.ServerConnection)
            {
                if (isConnected == serverConnected)
                {
                    return;
                }

                serverConnected = isConnected;

                // The ping timer runs only while the server is unreachable, so it is stopped once
                // the server is back.
                if (isConnected)
                {
                    application.StopPingTimer();
                }
                else
                {
                    application.StartPingTimer();
                }
            }

            Utils.BroadcastUtils.SendBroadcast(application.ApplicationContext, Utils.BroadcastUtils.NetworkStatusChanged);
        }
    }    
}
