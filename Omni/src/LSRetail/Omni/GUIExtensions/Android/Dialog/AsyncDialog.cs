/*
 * Wraps an AlertDialog.Builder behind chained setters, each returning this, and turns the dialog's
 * outcome into a task. Show builds the dialog, creates a fresh completion source and returns its
 * task. The button handlers and the dismiss handler all settle that same source.
 */
using System.Threading.Tasks;
using global::Android.App;
using global::Android.Content;
using global::Android.Views;

namespace LSRetail.Omni.GUIExtensions.Android.Dialog
{
    /// <summary>An alert dialog whose Show() can be awaited: it ends with the button the user pressed.</summary>
    public class AsyncDialog
    {
        public enum PosDialogResult
        {
            Ok,
            Cancel
        }

        protected readonly Context Context;
        private readonly AlertDialog.Builder builder;

        public AsyncDialog(Context context)
        {
            Context = context;
            builder = new AlertDialog.Builder(context);
        }

        public AsyncDialog SetTitle(int titleId) { builder.SetTitle(titleId); return this; }
        public AsyncDialog SetTitle(string title) { builder.SetTitle(title); return this; }
        public AsyncDialog SetMessage(int messageId) { builder.SetMessage(messageId); return this; }
        public AsyncDialog SetMessage(string message) { builder.SetMessage(message); return this; }
        public AsyncDialog SetView(View view) { builder.SetView(view); return this; }
        /// <summary>
        /// The handler reads the result field when clicked, not when registered, so it settles
        /// whichever source the latest Show created. The null check covers the field before any
        /// Show has run.
        /// </summary>
        public AsyncDialog SetPositiveButton(int textId) { builder.SetPositiveButton(textId, (s, e) => result?.TrySetResult(PosDialogResult.Ok)); return this; }
        public AsyncDialog SetNegativeButton(int textId) { builder.SetNegativeButton(textId, (s, e) => result?.TrySetResult(PosDialogResult.Cancel)); return this; }

        private TaskCompletionSource<PosDialogResult> result;

        /// <summary>Shows the dialog; a dialog closed without a positive button ends as Cancel.</summary>
        public virtual Task<PosDialogResult> Show()
        {
            result = new TaskCompletionSource<PosDialogResult>();
            AlertDialog dialog = builder.Create();
            // TrySetResult keeps only the first outcome, so once a button click has set Ok or
            // Cancel, the dismiss that follows the click cannot overwrite it.
            dialog.DismissEvent += (s, e) => result.TrySetResult(PosDialogResult.Cancel);
            dialog.Show();
            return result.Task;
        }
    }
}
