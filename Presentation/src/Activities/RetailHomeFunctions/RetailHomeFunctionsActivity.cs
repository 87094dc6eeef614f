/*
 * Offers the terminal's back-office functions: recalling suspended transactions, return by
 * receipt, offline transactions, X and Z reports, tender declaration and float entry.
 * RetailHomeFunctionsActivity only hosts RetailHomeFunctionsFragment, which wires seven buttons to
 * one click handler and enables or disables them as connectivity changes. Report printing, tender
 * declaration and float entry follow one pattern. If the current staff member lacks the needed
 * right, a manager permission dialog must end in Ok; the user then confirms or enters an amount.
 * Finally a fresh TransactionModel sends the request with the current terminal's store, terminal
 * and staff ids. The other buttons just start another activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Microsoft.AppCenter.Analytics;
using Presentation.Activities.Base;
using Presentation.Models;
using Presentation.Dialogs;
using Presentation.Views;
using Presentation.Utils;
using LSRetail.Omni.GUIExtensions;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using LSRetail.Omni.Domain.DataModel.Pos;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using Presentation.Activities.OfflineTransactions;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace Presentation.Activities.RetailHomeFunctions
{
    /// <summary>
    /// The title comes from the RetailHomeFunctionsTitle string resource.
    /// </summary>
    [Activity(Label = "@string/RetailHomeFunctionsTitle")]
    public class RetailHomeFunctionsActivity : PosActivity
    {
        /// <summary>
        /// Returns a color resource id, not a resolved color value.
        /// </summary>
        protected override int WindowBackgroundColor
        {
            get { return Resource.Color.white; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;

            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The fragment is added only on first creation; after recreation the fragment manager
            // restores it.
            if (bundle == null)
            {
                FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, new RetailHomeFunctionsFragment());
                ft.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The up arrow finishes the activity, and handling then continues in the base
                // class.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
    }

    public class RetailHomeFunctionsFragment : PosFragment, View.IOnClickListener
    {
        /// <summary>
        /// Reassigned at the start of every report, declaration and float action, so each request
        /// uses a model built for the current activity.
        /// </summary>
        private TransactionModel transactionModel;
        /// <summary>
        /// The button references are kept so NetworkChangedAsync can toggle them; they are assigned
        /// in OnCreateView.
        /// </summary>
        private ColoredButton recallButton;
        private ColoredButton returnByReceiptButton;
        private ColoredButton xReportButton;
        private ColoredButton offlineTransactionButton;
        private ColoredButton zReportButton;
        private ColoredButton floatEntryButton;
        private ColoredButton tenderDeclarationButton;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.fragment_home_functions, null, true);
            recallButton = view.FindViewById<ColoredButton>(Resource.Id.home_function_recall_button);
            returnByReceiptButton = view.FindViewById<ColoredButton>(Resource.Id.function_return_receipt_button);
            xReportButton = view.FindViewById<ColoredButton>(Resource.Id.home_function_x_report_button);
            offlineTransactionButton = view.FindViewById<ColoredButton>(Resource.Id.home_function_offline_button);
            zReportButton = view.FindViewById<ColoredButton>(Resource.Id.home_function_z_report_button);
            tenderDeclarationButton = view.FindViewById<ColoredButton>(Resource.Id.home_function_tender_button);
            floatEntryButton = view.FindViewById<ColoredButton>(Resource.Id.home_function_float_button);

            // All seven buttons share this fragment as their listener, and OnClick tells them
            // apart by view id.
            recallButton.SetOnClickListener(this);
            returnByReceiptButton.SetOnClickListener(this);
            xReportButton.SetOnClickListener(this);
            offlineTransactionButton.SetOnClickListener(this);
            zReportButton.SetOnClickListener(this);
            tenderDeclarationButton.SetOnClickListener(this);
            floatEntryButton.SetOnClickListener(this);

            return view;
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                // Return by receipt, offline transactions and recall each only open another
                // activity. The report, tender and float buttons run their logic in this fragment.
                case Resource.Id.function_return_receipt_button:
                    ReturnByReceipt();
                    break;
                case Resource.Id.home_function_offline_button:
                    Intent offlineTransactionIntent = new Intent();
                    offlineTransactionIntent.SetClass(Activity, typeof(OfflineTransactionActivity));
                    StartActivity(offlineTransactionIntent);
                    break;
                case Resource.Id.home_function_recall_button:
                    Intent newIntent = new Intent();
                    newIntent.SetClass(Activity, typeof(Activities.SuspendedTransactions.SuspendedTransactionsActivity));
                    StartActivity(newIntent);
                    break;
                case Resource.Id.home_function_x_report_button:
                    PrintXReport();
                    break;
                case Resource.Id.home_function_z_report_button:
                    PrintZReport();
                    break;
                case Resource.Id.home_function_tender_button:
                    TenderDeclaration();
                    break;
                case Resource.Id.home_function_float_button:
                    FloatEntry();
                    break;
            }
        }


        /// <summary>
        /// Calls the base first and then uses the button references from OnCreateView. Online,
        /// every button is enabled; offline, every button is disabled except the offline
        /// transactions button.
        /// </summary>
        protected override void NetworkChangedAsync(bool isConnected)
        {
            base.NetworkChangedAsync(isConnected);

            if (isConnected)
            {
                recallButton.Enabled = true;
                returnByReceiptButton.Enabled = true;
                xReportButton.Enabled = true;
                offlineTransactionButton.Enabled = true;
                zReportButton.Enabled = true;
                floatEntryButton.Enabled = true;
                tenderDeclarationButton.Enabled = true;
            }
            else
            {
                recallButton.Enabled = false;
                returnByReceiptButton.Enabled = false;
                xReportButton.Enabled = false;
                // This button stays enabled while offline, unlike every other button here.
                offlineTransactionButton.Enabled = true;
                zReportButton.Enabled = false;
                floatEntryButton.Enabled = false;
                tenderDeclarationButton.Enabled = false;
            }
        }

        private void ReturnByReceipt()
        {
            Intent newIntent = new Intent();
            newIntent.SetClass(Activity, typeof(ReturnByReceipt.ReturnByReceiptActivity));
            StartActivity(newIntent);
        }

        private async void PrintXReport()
        {
            // Staff without the XYZ report right need a manager's approval. Any result other than
            // Ok, such as cancel, stops before anything is printed.
            if (!AppData.TerminalGetCurrent(Context).Staff.CanPrintXYZReports())
            {
                AsyncDialog.PosDialogResult permissionResult = await new ManagerPermissionDialog(Context, PermissionEntry.RuntypePOSFunctions).Show();
                if (permissionResult != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }

            transactionModel = new TransactionModel(Activity, null);

            AsyncDialog dialog = new AsyncDialog(Activity);
            dialog.SetMessage(Resource.String.printing_xreport);
            dialog.SetPositiveButton(Resource.String.ok);
            dialog.SetNegativeButton(Resource.String.cancel);
            if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
            {
                // Reached only after the user confirms. Store, terminal and staff ids all come
                // from the current terminal, and isXreport true selects the X report.
                transactionModel.PrintXZReport(AppData.TerminalGetCurrent(Activity).Store.Id, AppData.TerminalGetCurrent(Activity).Id, AppData.TerminalGetCurrent(Activity).Staff.Id, isXreport: true);
            }
        }

        private async void PrintZReport()
        {
            if (!AppData.TerminalGetCurrent(Context).Staff.CanPrintXYZReports())
            {
                AsyncDialog.PosDialogResult permissionResult = await new ManagerPermissionDialog(Context, PermissionEntry.RuntypePOSFunctions).Show();
                if (permissionResult != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }

            transactionModel = new TransactionModel(Activity, null);

            AsyncDialog dialog = new AsyncDialog(Activity);
            dialog.SetMessage(Resource.String.printing_zreport);
            dialog.SetPositiveButton(Resource.String.ok);
            dialog.SetNegativeButton(Resource.String.cancel);
            if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
            {
                // Follows the same path as the X report, with isXreport false selecting the Z
                // report.
                transactionModel.PrintXZReport(AppData.TerminalGetCurrent(Activity).Store.Id, AppData.TerminalGetCurrent(Activity).Id, AppData.TerminalGetCurrent(Activity).Staff.Id, isXreport: false);
            }
        }

        private async void TenderDeclaration()
        {
            // Tender declaration checks its own staff right and asks for the TenderDeclaration
            // permission rather than the report permission.
            if (!AppData.TerminalGetCurrent(Context).Staff.CanTenderDecleration())
            {
                AsyncDialog.PosDialogResult permissionResult = await new ManagerPermissionDialog(Context, PermissionEntry.TenderDeclaration).Show();
                if (permissionResult != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }

            transactionModel = new TransactionModel(Activity, null);

            // The declared amount is always recorded against the cash tender type.
            TenderTypeName tenderTypeName = TenderTypeName.Cash;

            EditTextDialog edit = new EditTextDialog(Activity);
            edit.SetTitle(Resource.String.tender_declaration_edit_title);
            edit.SetPositiveButton(Resource.String.change_tender);
            edit.SetNegativeButton(Resource.String.cancel);

            var result = await edit.Show();
            // Cancelling the amount dialog ends the method without sending anything.
            if (result == AsyncDialog.PosDialogResult.Ok)
            {
                // Only text that passes IsNumeric is parsed to a decimal and sent.
                if (edit.EditText.Text.IsNumeric())
                {
                    // The fifth argument, false, marks this as a tender declaration; FloatEntry
                    // makes the same call with true.
                    transactionModel.ShiftChange(AppData.TerminalGetCurrent(Activity).Store.Id, AppData.TerminalGetCurrent(Activity).Id, AppData.TerminalGetCurrent(Activity).Staff.Id, edit.EditText.Text.ParseDecimal(), false, tenderTypeName);
                }
                else
                {
                    AsyncDialog dialog = new AsyncDialog(Activity);
                    // Non-numeric input shows the not_a_number message with the entered text
                    // inserted. After its single button the method returns, so the user must start
                    // the action again to retry.
                    dialog.SetMessage(String.Format(Resources.GetString(Resource.String.not_a_number), edit.EditText.Text));
                    dialog.SetPositiveButton(Resource.String.change_tender);
                    await dialog.Show();

                    return;
                }
            }
        }

        private async void FloatEntry()
        {
            // Float entry uses the floating-declaration right and permission entry, and otherwise
            // matches TenderDeclaration step for step.
            if (!AppData.TerminalGetCurrent(Context).Staff.CanFloatingDecleration())
            {
                AsyncDialog.PosDialogResult permissionResult = await new ManagerPermissionDialog(Context, PermissionEntry.FloatingDeclaration).Show();
                if (permissionResult != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }

            transactionModel = new TransactionModel(Activity, null);

            TenderTypeName tenderTypeName = TenderTypeName.Cash;

            // This dialog reuses the tender declaration title and button texts.
            EditTextDialog edit = new EditTextDialog(Activity);
            edit.SetTitle(Resource.String.tender_declaration_edit_title);
            edit.SetPositiveButton(Resource.String.change_tender);
            edit.SetNegativeButton(Resource.String.cancel);

            var result = await edit.Show();
            if (result == AsyncDialog.PosDialogResult.Ok)
            {
                if (edit.EditText.Text.IsNumeric())
                {
                    // Passing true here is the only difference from the tender declaration
                    // request.
                    transactionModel.ShiftChange(AppData.TerminalGetCurrent(Activity).Store.Id, AppData.TerminalGetCurrent(Activity).Id, AppData.TerminalGetCurrent(Activity).Staff.Id, edit.EditText.Text.ParseDecimal(), true, tenderTypeName);
                }
                else
                {
                    // Invalid input is reported the same way as in TenderDeclaration, with no
                    // retry.
                    AsyncDialog dialog = new AsyncDialog(Activity);
                    dialog.SetMessage(String.Format(Resources.GetString(Resource.String.not_a_number), edit.EditText.Text));
                    dialog.SetPositiveButton(Resource.String.change_tender);
                    await dialog.Show();

                    return;
                }
            }
        }
    }
}
