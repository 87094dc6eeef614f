using Android.App;
using Android.Content;

namespace Presentation.Dialogs
{
    /// <summary>The app's progress dialog; it remembers that it was dismissed, for the loops that poll it.</summary>
    public class PosProgressDialog : ProgressDialog
    {
        public PosProgressDialog(Context context) : base(context)
        {
            SetCancelable(false);
        }

        public bool IsDismissed { get; private set; }

        public override void Dismiss()
        {
            IsDismissed = true;
            base.Dismiss();
        }
    }
}
