/*
 * Wraps a delegate as an Android broadcast receiver, passing each received intent to the callback
 * given at construction and dropping the context.
 */
using System;
using Android.Content;

namespace Presentation.Utils
{
    public class Receiver : BroadcastReceiver
    {
        private Action<Intent> onSignalReceived;

        public Receiver(Action<Intent> onSignalReceived)
        {
            this.onSignalReceived = onSignalReceived;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            onSignalReceived(intent);
        }
    }
}
