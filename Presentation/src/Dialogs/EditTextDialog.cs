using Android.Content;
using Android.Widget;
using LSRetail.Omni.GUIExtensions.Android.Dialog;

namespace Presentation.Dialogs
{
    /// <summary>An awaitable dialog with one edit field, whose text the caller reads after Ok.</summary>
    public class EditTextDialog : AsyncDialog
    {
        public EditTextDialog(Context context) : base(context)
        {
            Android.Views.View view = Android.Views.LayoutInflater.From(context).Inflate(Resource.Layout.EditTextDialog, null);
            EditText = view.FindViewById<EditText>(Resource.Id.editTextDialogText);
            SetView(view);
        }

        public EditText EditText { get; }
    }
}
