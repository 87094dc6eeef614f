/*
 * Receiver of broadcast Intents; PosFragment implements it to react to network-status changes.
 */
using Android.Content;

namespace Presentation.Utils
{
    public interface IBroadcastObserver
    {
        void BroadcastReceived(Intent intent);
    }
}
