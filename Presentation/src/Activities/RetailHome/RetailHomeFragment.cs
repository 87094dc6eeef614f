/*
 * Provides the retail home screen. Four buttons launch sales, item lookup, the functions menu and
 * the journal, and the options menu offers logoff plus hint controls. Each time the fragment
 * resumes, it checks AppData.Transaction so an unfinished sale is picked up again. A
 * refund-by-receipt transaction reopens the return screen with its refunded receipt number. Any
 * other transaction is recalculated remotely behind a progress dialog and then opens the POS
 * screen. If the recalculation fails, the user can retry, which repeats the whole check, or
 * decline, which logs off through the hosting RetailHomeActivity.
 */
using System;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Activities.RetailHomeFunctions;
using Presentation.Activities.Journal;
using Presentation.Activities.RetailPos;
using Presentation.Activities.RetailPosReturn;
using Presentation.Activities.RetailScanLookup;
using Presentation.Utils;
using Presentation.Views;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Dialogs;
using Presentation.Models;
using Android.Content;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailHome
{
    public class RetailHomeFragment : PosFragment, View.IOnClickListener
    {
        private HintModel hintModel;
        private TransactionModel transactionModel;
        
        public static RetailHomeFragment NewInstance()
        {
            return new RetailHomeFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Both models are built on each view creation against the current activity, and each
            // gets null as its second constructor argument.
            hintModel = new HintModel(Activity, null);
            transactionModel = new TransactionModel(Activity, null);

            // Required so that OnCreateOptionsMenu and OnOptionsItemSelected are called on this
            // fragment.
            HasOptionsMenu = true;

            View view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.fragment_home, null, true);
            ColoredButton journal = view.FindViewById<ColoredButton>(Resource.Id.retailhome_journal);
            view.FindViewById<ColoredButton>(Resource.Id.retailhome_sales).SetOnClickListener(this);
            view.FindViewById<ColoredButton>(Resource.Id.retailhome_lookup).SetOnClickListener(this);
            view.FindViewById<ColoredButton>(Resource.Id.retailhome_functions).SetOnClickListener(this);
            journal.SetOnClickListener(this);

            return view;
        }

        /// <summary>
        /// Because the check runs on every resume, coming back from any screen launched here
        /// triggers it again while a transaction is still set.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            CheckTransaction();
        }

        private async void CheckTransaction()
        {
            // With no current transaction nothing happens, and the home buttons are simply shown.
            if (AppData.Transaction != null)
            {
                if (AppData.Transaction.IsRefundByReceiptTransaction)
                {
                    Intent newIntent = new Intent();
                    newIntent.SetClass(Activity, typeof(RetailPosReturnActivity));
                    // The return activity receives the refunded receipt number under the
                    // TransactionId key.
                    newIntent.PutExtra("TransactionId", AppData.Transaction.RefundedReceiptNo);
                    StartActivity(newIntent);
                }
                else
                {
                    PosProgressDialog progressDialog = new PosProgressDialog(Activity);
                    progressDialog.SetMessage(GetString(Resource.String.loading_transaction));
                    progressDialog.Show();

                    bool ok = await transactionModel.CalculateRetailTransactionRemotelyAsync();
                                          
                   // The progress dialog is dismissed whatever the result, before the next step is
                   // chosen.
                   progressDialog.Dismiss();

                    if (ok)
                    {
                        StartPos();
                    }
                    else
                    {               
                        AsyncDialog dialog = new AsyncDialog(Activity);
                        dialog.SetMessage(Resource.String.retailitemupdateerror);
                        dialog.SetPositiveButton(Resource.String.yes);
                        dialog.SetNegativeButton(Resource.String.no);
                        // Yes restarts CheckTransaction without awaiting it, which shows the
                        // progress dialog and calls the server again. This repeats until the call
                        // succeeds or the user answers no.
                        if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
                        {                            
                            CheckTransaction();
                        }
                        else
                        {
                            // Declining logs off without returning the user and without a
                            // confirmation prompt.
                            Logoff(false, false);
                        }
                    }
                }
            }
        }

        private void StartPos()
        {
            Intent newIntent = new Intent();
            newIntent.SetClass(Activity, typeof (RetailPosActivity));
            StartActivity(newIntent);
        }

        public void Logoff(bool returnUser = false, bool showConfirmation = true)
        {
            // Does nothing when the host activity is not a RetailHomeActivity.
            if ((Activity as RetailHomeActivity) != null)
            {
                (Activity as RetailHomeActivity).Logoff(returnUser, showConfirmation);
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                // Sales goes through StartPos, the same path used after a successful
                // recalculation; the other three buttons each start their own activity.
                case Resource.Id.retailhome_sales:
                    StartPos();
                    break;
                case Resource.Id.retailhome_lookup:
                    Intent newIntent = new Intent();
                    newIntent.SetClass(Activity, typeof(RetailScanLookupActivity));
                    StartActivity(newIntent);
                    break;
                case Resource.Id.retailhome_functions:
                    Intent functionsIntent = new Intent();
                    functionsIntent.SetClass(Activity, typeof(RetailHomeFunctionsActivity));
                    StartActivity(functionsIntent);
                    break;
                case Resource.Id.retailhome_journal:
                    Intent journalIntent = new Intent();
                    journalIntent.SetClass(Activity, typeof(JournalActivity));
                    StartActivity(journalIntent);
                    break;
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // The hint menu is added only when the inventory app package is installed on the
            // device; the logoff menu is always added after it.
            if (AppUtils.IsPackageInstalled(AppData.InventoryPackageName, Activity))
            {
                inflater.Inflate(Resource.Menu.hint, menu);
            }

            inflater.Inflate(Resource.Menu.logoff, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.logoff:
                    // Logoff from the menu asks for no confirmation and passes returnUser as true.
                    // Returning true marks the item as handled, so the base handler is not called.
                    Logoff(true, false);
                    return true;
                // Both hint entries update the hint model and then fall through to the base
                // handler.
                case Resource.Id.clear_hint:
                    hintModel.ClearHints();
                    break;
                case Resource.Id.hint:
                    hintModel.ResetHints();
                    break;
                default:
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
