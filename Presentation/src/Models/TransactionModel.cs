/*
 * Connects POS screens to the sale held in AppData.Transaction: it creates, edits, suspends,
 * recalls, voids, posts, prints and emails that sale, and adds tender lines to a payable
 * transaction. Line edits call methods on AppData.Transaction directly. Other operations go
 * through TransactionService or TenderTypeService, using either the local SQLite repositories or
 * the remote ones. After a change, most methods broadcast a TransactionUpdated or
 * RetailItemAddedToTransaction intent so listening screens can redraw. Errors are caught here and
 * passed to the base model's dialog helpers, so callers mostly get false, null or an empty string
 * instead of an exception. A sale must be open before it is edited, and posting writes the sale to
 * the journal before it deletes the unfinished local copy.
 */
using LSRetail.Omni.Domain.DataModel.Base.Printer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Currencies;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.SpecialCase;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using LSRetail.Omni.Domain.DataModel.Pos.Utils;
using LSRetail.Omni.Domain.Services.Pos.Calculation;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.TenderTypes;
using LSRetail.Omni.Domain.Services.Pos.Terminals;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Terminals;
using Infrastructure.Data.SQLite;
using Presentation.Dialogs;
using Presentation.Activities.SelectVariant;
using Presentation.Utils;

namespace Presentation.Models
{
    /// <summary>
    /// Extends BaseModel and passes true as the third base argument. Context, SendBroadcast,
    /// ShowDialog, ShowDialogAsync, ShowIndicator, LogError, GetInnerException and the
    /// HandleUIException variants used below all come from that base.
    /// </summary>
    public class TransactionModel : BaseModel
    {
        /// <summary>
        /// Wraps a local TransactionRepository created in the constructor. Its calls are also
        /// handed whichever other repository each operation needs, local or remote.
        /// </summary>
        private TransactionService transactionService;
        private TenderTypeService tenderTypeService;
        /// <summary>
        /// Remote repository used for posting, suspending, recalling, calculating online, printing
        /// and emailing. It is a different type from the local TransactionRepository in the next
        /// field, even though the class names match.
        /// </summary>
        private IRemoteTransactionRepository remoteTransactionRepository;
        private TransactionRepository localTransactionRepository;
        /// <summary>
        /// Remote terminal repository that is passed into transaction creation, posting and
        /// suspension.
        /// </summary>
        private IRemoteTerminalRepository remoteTerminalRepository;
        /// <summary>
        /// Used only by PrintReport, which sends X/Z report lines to the local printer.
        /// </summary>
        private PrintModel printModel;

        #region TransactionRelated

        /// <summary>
        /// Each model builds its own service and repository instances. The local
        /// TransactionRepository is constructed twice, once inside transactionService and once for
        /// localTransactionRepository, so these are two separate objects.
        /// </summary>
        public TransactionModel(Context context, Presentation.Utils.IRefreshListener refreshListener = null)
            : base(context, refreshListener, true)
        {
            // The service gets its own new local repository, separate from the
            // localTransactionRepository field created below.
            this.transactionService = new TransactionService(new TransactionRepository());
            this.tenderTypeService = new TenderTypeService(new TenderTypeRepository());
            this.remoteTransactionRepository = new LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Transactions.TransactionRepository();
            this.localTransactionRepository = new TransactionRepository();
            this.remoteTerminalRepository = new TerminalRepository();
            this.printModel = new PrintModel(context);
        }

        public async Task AddItemToRetailTransaction(RetailItem item, int qty = 1)
        {
            var retailItemModel = new RetailItemModel(Context);
            if (retailItemModel.RetailItemHasVariant(item.Id))
            {
                var intent = new Intent();
                intent.SetClass(Context, typeof(SelectVariantActivity));
                intent.PutExtra("RetailItemId", item.Id);
                intent.PutExtra("RetailItemQty", qty);
                Context.StartActivity(intent);
            }
            else
            {
                // Only this branch waits until the item is actually in the transaction. The
                // variant branch returns as soon as the activity is started.
                await AddItemToRetailTransaction(item, null, qty, 0);
            }
        }

        /// <summary>
        /// Reloads the item by id, so the repository's copy is added rather than the caller's
        /// object. If the lookup returns UnknownRetailItem, the method does nothing: no transaction
        /// is created and no broadcast is sent.
        /// </summary>
        public async Task AddItemToRetailTransaction(RetailItem item, VariantRegistration variant, decimal qty = 1, int originalTransactionLineNo = 0)
        {
            var retailItemModel = new RetailItemModel(Context);
            item = retailItemModel.GetRetailItemById(item.Id);
            if (!(item is UnknownRetailItem))
            {
                // Makes sure a transaction is open before the add. An existing open transaction is
                // reused, not replaced.
                await CreateRetailTransaction();
                // The variant is set on the freshly loaded item, so passing null adds the item
                // with no variant. originalTransactionLineNo is passed through unchanged and is 0
                // by default.
                item.SelectedVariant = variant;
                transactionService.AddItemToRetailTransaction(AppData.Transaction, item, qty, originalTransactionLineNo);
                // Listeners receive the item-added intent here, not the generic TransactionUpdated
                // one used by the edit methods.
                SendBroadcast("Com.Lsretail.Omni.Pos.RetailItemAddedToTransaction");
            }
        }

        /// <summary>
        /// async void, so callers cannot await the permission check or the void. If the current
        /// staff member lacks void-line rights, a manager must approve through
        /// ManagerPermissionDialog. Any dialog result other than Ok returns with the line unchanged
        /// and no broadcast.
        /// </summary>
        public async void VoidSaleLine(SaleLine line)
        {
            if (!AppData.TerminalGetCurrent(Context).Staff.CanVoidLine())
            {
                var dlg = new ManagerPermissionDialog(Context, PermissionEntry.PosFunctionTransButtonVoidLine);
                if (await dlg.Show() != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }

            // Sale lines are addressed by their LineNumber, not by their position in a list.
            AppData.Transaction.VoidLine(line.LineNumber);
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        /// <summary>
        /// The quantity step methods act directly on the shared transaction. They have no
        /// permission check and no exception handling, then broadcast so the basket view redraws.
        /// </summary>
        public void DecreaseSaleLineQty(SaleLine line)
        {
            AppData.Transaction.DecrementQty(line.LineNumber);
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        public void IncreaseSaleLineQty(SaleLine line)
        {
            AppData.Transaction.IncrementQty(line.LineNumber);
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        /// <summary>
        /// Sets a percentage discount on one line. A LineDiscountPercentageTooHighException from
        /// the transaction is shown as its own message, and any other failure goes to the generic
        /// handler. No broadcast is sent on failure, so views keep showing the previous state.
        /// </summary>
        public void LineDiscountPercentage(SaleLine line, decimal percentage)
        {
            try
            {
                AppData.Transaction.SetManualDiscountPercentage(line.LineNumber, percentage);
                SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
            }
            catch (LineDiscountPercentageTooHighException)
            {
                ShowDialog(Resource.String.TransactionModelLineDiscountToHigh);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        /// <summary>
        /// Amount version of the line discount. Only LineDiscountHigherThanSaleLineAmountException
        /// has a dedicated message, and failures skip the broadcast.
        /// </summary>
        public void LineDiscountAmount(SaleLine line, decimal amount)
        {
            try
            {
                AppData.Transaction.SetManualDiscountAmount(line.LineNumber, amount);
                SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
            }
            catch (LineDiscountHigherThanSaleLineAmountException)
            {
                ShowDialog(Resource.String.TransactionModelLineDiscountExceedsSaleLineAmount);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        /// <summary>
        /// Sets an absolute quantity, unlike the step methods above. There is no validation here,
        /// so anything SetQty accepts or throws passes straight through.
        /// </summary>
        public void OverrideSaleLineQty(SaleLine line, decimal qty)
        {
            AppData.Transaction.SetQty(line.LineNumber, qty);
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        /// <summary>
        /// Replaces the line's price through PriceOverride. There is no permission check or catch
        /// at this level.
        /// </summary>
        public void OverrideSaleLinePrice(SaleLine line, decimal price)
        {
            AppData.Transaction.PriceOverride(line.LineNumber, price);
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        /// <summary>
        /// Toggles ReturnNextSaleLine rather than setting it, so a second press cancels return
        /// mode. The permission check runs on every press, so staff without return rights need
        /// manager approval even to switch the mode off.
        /// </summary>
        public async void ReturnNextSaleLine()
        {
            if (!AppData.TerminalGetCurrent(Context).Staff.CanReturnInTransaction())
            {
                var dlg = new ManagerPermissionDialog(Context, PermissionEntry.PosFunctionTransButtonReturnLine);
                if (await dlg.Show() != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }

            AppData.Transaction.ReturnNextSaleLine = !AppData.Transaction.ReturnNextSaleLine;
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        /// <summary>
        /// Builds a Calculation that receives the local repository for all three constructor
        /// arguments. It then asks the service to create a transaction for the current terminal,
        /// also passing the remote terminal repository.
        /// </summary>
        private async Task<RetailTransaction> CreateLocalRetailTransaction()
        {
            // One local repository instance serves every calculator dependency.
            TransactionCalculator transactionCalculator = new Calculation(localTransactionRepository, localTransactionRepository, localTransactionRepository);
            return await transactionService.CreateRetailTransaction(AppData.TerminalGetCurrent(Context), this.remoteTerminalRepository, transactionCalculator);
        }

        /// <summary>
        /// Does nothing when a transaction is already open, so add-item and refund paths can call
        /// it safely before each change. The finally block dismisses the progress dialog even if
        /// creation throws, and the exception itself still propagates to the caller.
        /// </summary>
        public async Task CreateRetailTransaction()
        {
            if (AppData.Transaction == null)
            {
                var progressDialog = new PosProgressDialog(Context);
                progressDialog.SetMessage(Context.GetString(Resource.String.TransactionModelStartingTransaction));
                progressDialog.Show();
                try
                {
                    // The shared transaction is assigned before the broadcast, so listeners see
                    // the new transaction.
                    AppData.Transaction = await CreateLocalRetailTransaction();
                    SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
                }
                finally
                {
                    progressDialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// Opens a transaction, or reuses the open one, and stamps it with the refund source.
        /// Because an open transaction is reused, these fields overwrite whatever it already held.
        /// If creation throws, none of the fields are set. A non-empty RefundedReceiptNo later
        /// sends posting down the refund route.
        /// </summary>
        public async Task CreateRetailTransaction(string refundedReceiptNo, string refundedFromStoreNo, string refundedFromTerminalNo, string refundedFromTransNo)
        {
            await CreateRetailTransaction();

            AppData.Transaction.RefundedReceiptNo = refundedReceiptNo;
            AppData.Transaction.RefundedFromStoreNo = refundedFromStoreNo;
            AppData.Transaction.RefundedFromTerminalNo = refundedFromTerminalNo;
            AppData.Transaction.RefundedFromTransNo = refundedFromTransNo;
        }

        public async Task<bool> ValidateCardTenderCanBeAddedToTransaction(Money amount)
        {
            // Starts as false, so the method returns false both when the service rejects the
            // amount and when the check throws. In the second case the error dialog is shown
            // first.
            var amountValidation = false;
            try
            {
                amountValidation =  
                    transactionService.ValidateCardTenderCanBeAddedToTransaction(tenderTypeService,
                    AppData.Transaction, amount, AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return amountValidation;
        }

        /// <summary>
        /// Kiosk terminals skip income and expense lines without any message, and the method
        /// returns void either way. On other terminals, the transaction returned by the service
        /// replaces the shared one.
        /// </summary>
        public void AddIncomeExpenseToTransaction(string accountNumber, decimal amount, string tenderLineReference)
        {
            if (AppData.TerminalGetCurrent(Context).TerminalType != TerminalType.Kiosk)
            {
                AppData.Transaction = transactionService.AddIncomeExpenseToRetailTransaction(AppData.Transaction, accountNumber, amount, tenderLineReference);
            }
        }

        /// <summary>
        /// Sets a percentage discount on the whole transaction. Two service exceptions get their
        /// own messages: TotalDiscountPercentageTooHighException, and
        /// TotalDiscountZeroGrossAmountException, which is shown as a "no items to discount"
        /// message. Any other exception goes to the generic handler.
        /// </summary>
        public void SetTransactionManualDiscountPercent(decimal percentage)
        {
            try
            {
                AppData.Transaction.SetManualDiscountPercentage(percentage);
                SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
            }
            catch (TotalDiscountPercentageTooHighException)
            {
                ShowDialog(Resource.String.TransactionModelTotalDiscountToHigh);
            }
            catch (TotalDiscountZeroGrossAmountException)
            {
                ShowDialog(Resource.String.TransactionModelNoItemsToDiscount);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        /// <summary>
        /// Sets a discount amount on the whole transaction. Only
        /// TotalDiscountHighterThanTransactionBalanceException gets a specific message, and a
        /// failure skips the broadcast.
        /// </summary>
        public void SetTransactionTotalDiscountAmount(decimal amount)
        {
            try
            {
                AppData.Transaction.SetManualDiscountAmount(amount);
                SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
            }
            catch (TotalDiscountHighterThanTransactionBalanceException)
            {
                ShowDialog(Resource.String.TransactionModelDiscountExceedsTransactionBalance);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        /// <summary>
        /// Deletes the unfinished-transaction copy that belongs to the current transaction id.
        /// Failures are only logged, never shown, so the void, suspend and post flows carry on. If
        /// AppData.Transaction is null, reading Id throws inside the try and lands in the same
        /// catch.
        /// </summary>
        public async Task DeleteLocalRetailTransaction()
        {
            try
            {
                // Each call uses a fresh SQLite ServiceContext.
                await transactionService.DeleteUnfinishedTransactionAsync(AppData.Transaction.Id, new Infrastructure.Data.SQLite.ServiceContext());
            }
            catch (Exception ex)
            {
                LogError(ex, "");
            }
        }

        /// <summary>
        /// Saves the open transaction as unfinished so LoadUnconcludedTransaction can return it
        /// later. A null transaction is skipped, and errors are only logged.
        /// </summary>
        public async Task SaveLocalRetailTransaction()
        {
            try
            {
                if (AppData.Transaction != null)
                {
                    await transactionService.SaveUnfinishedTransactionAsync(AppData.Transaction);
                }
            }
            catch (Exception ex)
            {
                LogError(ex, "");
            }
        }

        /// <summary>
        /// Returns the stored unfinished transaction, or null after showing the error if loading
        /// throws. It does not assign AppData.Transaction; the caller decides what to do with the
        /// result.
        /// </summary>
        public RetailTransaction LoadUnconcludedTransaction()
        {
            try
            {
                return transactionService.GetUnfinishedTransaction(new ServiceContext());
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }

            return null;
        }

        /// <summary>
        /// The loyalty and customer methods have no null check, so an open transaction is a
        /// precondition. Each one broadcasts after the change.
        /// </summary>
        public void AddLoyaltyContactToTransaction(MemberContact contact)
        {
            AppData.Transaction.AddLoyaltyContact(contact);
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        public void RemoveLoyaltyContactFromTransaction()
        {
            AppData.Transaction.RemoveLoyaltyContact();
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        /// <summary>
        /// Sets or clears the customer through the transaction's own methods. The loyalty contact
        /// is left as it is.
        /// </summary>
        public void AddCustomerToTransaction(Customer customer)
        {
            AppData.Transaction.AddCustomer(customer);
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        public void RemoveCustomerFromTransaction()
        {
            AppData.Transaction.ClearCustomer();
            SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
        }

        #endregion

        #region TransactionJournalRelated

        /// <summary>
        /// Writes a finished transaction to the local journal through the service. Errors are shown
        /// and swallowed, so an awaiting caller continues normally.
        /// </summary>
        public async Task SaveTransactionToJournal(RetailTransaction transaction)
        {
            try
            {
                await transactionService.SaveTransactionToJournalAsync(localTransactionRepository, transaction);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when loading fails, so callers must check for null.
        /// </summary>
        public async Task<List<RetailTransaction>> LoadTransactionsFromJournal()
        {
            List<RetailTransaction> transactions = null;

            try
            {
                transactions = await transactionService.LoadTransactionsFromJournalAsync(localTransactionRepository);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return transactions;
        }

        /// <summary>
        /// Looks up one journal entry by id. It returns null when loading fails, after showing the
        /// error.
        /// </summary>
        public async Task<RetailTransaction> LoadTransactionFromJournal(string id)
        {
            RetailTransaction transaction = null;

            try
            {
                transaction = await transactionService.LoadTransactionFromJournalAsync(localTransactionRepository, id);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return transaction;
        }

        /// <summary>
        /// silent suppresses the error dialog by passing !silent to the handler. The result is null
        /// on failure.
        /// </summary>
        public async Task<List<OffLineTransaction>> GetOffLineTransactions(bool silent)
        {
            List<OffLineTransaction> transactions = null;

            try
            {
                transactions = await transactionService.GetOffLineTransactionsAsync(localTransactionRepository);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, !silent);
            }

            return transactions;
        }

        /// <summary>
        /// Loads one pending offline transaction by id. Like the list version, it returns null on
        /// failure and shows the error only when silent is false.
        /// </summary>
        public async Task<OffLineTransaction> GetOffLineTransaction(string id, bool silent)
        {
            OffLineTransaction transaction = null;

            try
            {
                transaction = await transactionService.GetOffLineTransactionAsync(localTransactionRepository, id);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, !silent);
            }

            return transaction;
        }

        #endregion

        #region TransactionVoid, Suspend, RecallAndPost

        /// <summary>
        /// The &amp;&amp; short-circuits: VoidTransaction, and its permission prompt, runs only
        /// after the user confirms. The result is true only when both steps succeed.
        /// </summary>
        public async Task<bool> VoidTransactionWithConfirmation()
        {
            var confirmDialog = new AsyncDialog(Context);
            confirmDialog.SetMessage(Resource.String.TransactionModelVoidConfirmation);
            confirmDialog.SetPositiveButton(Resource.String.Ok);
            confirmDialog.SetNegativeButton(Resource.String.Cancel);
            return await confirmDialog.Show() == AsyncDialog.PosDialogResult.Ok && await VoidTransaction();
        }

        /// <summary>
        /// The permission check comes first. A transaction with no sale lines is simply discarded
        /// locally. Otherwise the transaction is marked voided and posted, so the void is recorded.
        /// Whether posting succeeds or not, the local copy is deleted and AppData.Transaction
        /// becomes null. Posting only proceeds when GetStatus reports Posted; for any other status
        /// it shows its own message and returns false, and the else branch then discards the
        /// transaction here.
        /// </summary>
        public async Task<bool> VoidTransaction()
        {
            if (!AppData.TerminalGetCurrent(Context).Staff.CanVoidTransaction())
            {
                var dlg = new ManagerPermissionDialog(Context, PermissionEntry.PosFunctionMgrButtonVoidTransact);
                if (await dlg.Show() != AsyncDialog.PosDialogResult.Ok)
                {
                    return false;
                }
            }

            // The dialog is created here but only shown after VoidTransaction succeeds. The
            // tender-line catch below therefore has no visible dialog to dismiss.
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.TransactionModelVoidingTransaction));
            try
            {
                // With zero lines there is nothing to post, so the method skips posting and
                // returns true without ever showing the progress dialog.
                if (AppData.Transaction.NumberOfSaleLines == 0)
                {
                    await DeleteLocalRetailTransaction();
                    AppData.Transaction = null;
                    return true;
                }

                // A VoidingDueToTenderlinesExceptions thrown here is shown as its own message and
                // returns false. The transaction stays open and unposted.
                AppData.Transaction.VoidTransaction();
                progressDialog.Show();
                // handleException is false, so a posting failure shows no error dialog. The else
                // branch then discards the voided transaction locally.
                if (await PostRetailTransactionRemotelyAsync(false, false))
                {
                    // A successful post has already journalled the transaction and deleted the
                    // local copy, so only the shared reference is cleared here.
                    AppData.Transaction = null;
                }
                else
                {
                    await DeleteLocalRetailTransaction();
                    AppData.Transaction = null;
                }
                progressDialog.Dismiss();
            }
            catch (VoidingDueToTenderlinesExceptions)
            {
                ShowDialog(Resource.String.TransactionModelVoidTransactionErrorActiveTenderlines);
                return false;
            }
            catch (Exception ex)
            {
                progressDialog.Dismiss();
                await HandleUIExceptionAsync(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The busy indicator is cleared after the catch, so it is reset on both the success and
        /// failure paths. The method returns null on failure.
        /// </summary>
        public async Task<List<SuspendedTransaction>> GetAllSuspendedTransactions(string storeId)
        {
            List<SuspendedTransaction> suspendedTransactions = null;

            ShowIndicator(true);

            try
            {
                suspendedTransactions = await transactionService.GetAllSuspendedTransactionsAsync(remoteTransactionRepository, storeId);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            ShowIndicator(false);

            return suspendedTransactions;
        }

        /// <summary>
        /// Validation runs before the permission prompt, so a missing or empty transaction is
        /// reported without asking for a manager. The text typed into the dialog becomes the
        /// suspend identifier; it is not checked for emptiness here. Cancelling the dialog returns
        /// false.
        /// </summary>
        public async Task<bool> SuspendTransactionRemotelyWithDialog()
        {
            if (ValidateTransactionCanBeSuspended())
            {
                if (!AppData.TerminalGetCurrent(Context).Staff.CanSuspendTransaction())
                {
                    var dlg = new ManagerPermissionDialog(Context, PermissionEntry.PosFunctionMgrButtonSuspendTransact);
                    if (await dlg.Show() != AsyncDialog.PosDialogResult.Ok)
                    {
                        return false;
                    }
                }

                var editTextDialog = new EditTextDialog(Context);
                editTextDialog.SetMessage(Resource.String.TransactionModelEnterIdentifier);
                editTextDialog.SetPositiveButton(Resource.String.Ok);
                editTextDialog.SetNegativeButton(Resource.String.Cancel);
                if (await editTextDialog.Show() == AsyncDialog.PosDialogResult.Ok)
                {
                    // Passes false because validation already ran above.
                    return await SuspendTransactionRemotelyAsync(editTextDialog.EditText.Text, false);
                }
            }

            return false;
        }

        /// <summary>
        /// validateTransactionCanBeSuspended defaults to true, and passing false skips the check.
        /// The local copy is removed and AppData.Transaction is cleared only after the remote
        /// suspend returns. A failed suspend therefore leaves the sale open on the terminal and
        /// returns false.
        /// </summary>
        private async Task<bool> SuspendTransactionRemotelyAsync(string identifier, bool validateTransactionCanBeSuspended = true)
        {
            if (!validateTransactionCanBeSuspended || ValidateTransactionCanBeSuspended())
            {
                var progressDialog = new PosProgressDialog(Context);
                progressDialog.SetMessage(Context.Resources.GetString(Resource.String.TransactionModelSuspendingTransaction));
                progressDialog.Show();

                try
                {
                    // The open transaction is sent with the identifier that staff will later use
                    // to recall it.
                    await transactionService.SuspendRetailTransactionRemotelyAsync(remoteTransactionRepository, remoteTerminalRepository, AppData.Transaction, identifier);

                    await DeleteLocalRetailTransaction();
                    AppData.Transaction = null;

                    return true;
                }
                catch (Exception ex)
                {
                    await HandleUIExceptionAsync(ex);
                    return false;
                }
                finally
                {
                    progressDialog.Dismiss();
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces AppData.Transaction with the recalled transaction. Whatever was open before is
        /// not saved or checked. On failure AppData.Transaction is left unchanged and the method
        /// returns false.
        /// </summary>
        public async Task<bool> GetSavedRetailTransactionRemotely(string identifier)
        {
            var success = false;
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.TransactionModelRetrievingTransaction));
            progressDialog.Show();

            try
            {
                AppData.Transaction = await transactionService.GetSuspendedRetailTransactionAsync(remoteTransactionRepository, identifier, AppData.TerminalGetCurrent(Context));
                success = true;
            }
            catch(Exception ex)
            {
                // The exception is unwrapped through GetInnerException before it is tested.
                // SuspendedTransactionNotFoundException gets its own message, and every other
                // exception goes to the generic handler.
                if(GetInnerException(ex) is SuspendedTransactionNotFoundException)
                {
                    await ShowDialogAsync(Resource.String.TransactionModelSuspendedTransactionNotFound);
                }
                else
                {
                    await HandleUIExceptionAsync(ex);
                }
            }

            // Dismiss sits after the catch rather than in a finally block, and is reached on both
            // paths because the catch handles every exception.
            progressDialog.Dismiss();

            return success;
        }

        /// <summary>
        /// Turns the service's exception-based validation into a bool. It shows specific messages
        /// for a null transaction and for one with no sale lines.
        /// </summary>
        private bool ValidateTransactionCanBeSuspended()
        {
            try
            {
                transactionService.ValidateTransactionCanBeSuspendedRemotely(AppData.Transaction);
            }
            catch (SuspendNullTransactionException)
            {
                ShowDialog(Resource.String.TransactionModelSuspendNullTransactionMessage);
                return false;
            }
            catch (SuspendWithNoSaleLinesException)
            {
                ShowDialog(Resource.String.TransactionModelSuspendEmptyTransactionMessage);
                return false;
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                return false;
            }

            return true;
        }

        #endregion

        #region TransactionEmail, Posting and Calculation

        /// <summary>
        /// Fills in the address when the caller gives none: the loyalty contact's Email takes
        /// priority over the customer's ReceiptEmail. For example, with an empty argument and both
        /// a contact and a customer present, the contact's address is used. Online, the receipt is
        /// emailed at once; offline, the address is only stored on the transaction through the
        /// local repository, which counts as success. Choosing the negative button ends the method
        /// without sending.
        /// </summary>
        public async Task EmailReceipt(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                if (AppData.Transaction.LoyaltyContact != null)
                {
                    email = AppData.Transaction.LoyaltyContact.Email;
                }
                else if (AppData.Transaction.Customer != null)
                {
                    email = AppData.Transaction.Customer.ReceiptEmail;
                }
            }

            var editTextDialog = new EditTextDialog(Context);
            editTextDialog.EditText.Text = email;
            editTextDialog.SetTitle(Resource.String.PaymentEmailReceiptPromptTitle);
            editTextDialog.SetMessage(Resource.String.PaymentEmailReceiptPromptMessage);
            editTextDialog.SetPositiveButton(Resource.String.Ok);
            editTextDialog.SetNegativeButton(Resource.String.PaymentDontSent);
            if (await editTextDialog.Show() == AsyncDialog.PosDialogResult.Ok)
            {
                var result = false;
                // Connectivity decides between sending now and storing the address for later.
                if (AppData.NetworkManagerGetCurrent(Context).IsConnected)
                {
                    result = await EmailReceipt(editTextDialog.EditText.Text, AppData.Transaction);
                }
                else
                {
                    // Offline success only means the address was recorded, not that any email was
                    // sent.
                    transactionService.UpdateTransactionEmail(localTransactionRepository, AppData.Transaction, editTextDialog.EditText.Text);
                    result = true;
                }
                if (result)
                {
                    return;
                }
                var dialog = new AsyncDialog(Context);
                dialog.SetMessage(Resource.String.PaymentEmailReceiptTryAgain);
                dialog.SetPositiveButton(Resource.String.Yes);
                dialog.SetNegativeButton(Resource.String.No);
                // On Yes the method calls itself with the typed address, so the prompt reappears
                // already filled in. Retries can repeat as long as the user keeps choosing Yes.
                if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
                {
                    await EmailReceipt(editTextDialog.EditText.Text);
                }
            }
        }

        /// <summary>
        /// Only a transaction whose GetStatus(refundMode) equals Posted is posted; any other status
        /// shows a message and returns false before any dialog or network call. There are three
        /// routes. A transaction with a RefundedReceiptNo goes through refund posting. Otherwise,
        /// when online it is posted remotely and the server's result replaces the shared
        /// transaction. When offline it is wrapped in an OffLineTransaction and stored through the
        /// local repository, the same repository the offline methods below read from. Every route
        /// then journals the transaction and deletes the unfinished copy.
        /// </summary>
        public async Task<bool> PostRetailTransactionRemotelyAsync(bool refundMode, bool handleException = true)
        {
            if (AppData.Transaction.GetStatus(refundMode) != TransactionStatus.Posted)
            {
                await ShowDialogAsync(Resource.String.TransactionModelTransactionCannotBePosted);
                return false;
            }

            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.TransactionModelPostingTransaction));
            progressDialog.Show();
            try
            {
                if (string.IsNullOrEmpty(AppData.Transaction.RefundedReceiptNo))
                {
                    if (AppData.NetworkManagerGetCurrent(Context).IsConnected)
                    {
                        // Only the Transaction property of the service result is kept.
                        AppData.Transaction = (await transactionService.PostRetailTransactionRemotelyAsync(remoteTransactionRepository, remoteTerminalRepository, AppData.Transaction)).Transaction;
                    }
                    else
                    {
                        // Offline, AppData.Transaction is not reassigned, so the journal receives
                        // the local object as it stands.
                        transactionService.PostRetailTransactionLocally(localTransactionRepository, remoteTerminalRepository, new OffLineTransaction(AppData.Transaction));
                    }
                }
                else
                {
                    // Refund posting does not check connectivity here and is given both the local
                    // and the remote transaction repositories.
                    AppData.Transaction = await transactionService.PostRefundTransactionAsync(localTransactionRepository, remoteTransactionRepository, remoteTerminalRepository, AppData.Transaction);
                }

                // The journal save happens before the unfinished copy is deleted. Both calls
                // handle their own errors, so this method still returns true if either of them
                // fails.
                await SaveTransactionToJournal(AppData.Transaction);
                await DeleteLocalRetailTransaction();

                // Returns true without clearing AppData.Transaction. Callers such as
                // VoidTransaction clear it themselves.
                return true;
            }
            catch (Exception ex)
            {
                // With handleException false the error is swallowed silently, and the finally
                // block still dismisses the progress dialog.
                if (handleException)
                {
                    await HandleUIExceptionAsync(ex);
                }
            }
            finally
            {
                progressDialog.Dismiss();
            }

            return false;
        }

        /// <summary>
        /// When online, the server recalculates and its returned transaction replaces the shared
        /// one. When offline, the transaction calculates itself in place. The broadcast is sent on
        /// either route, but only on success; a failure shows an error and returns false.
        /// </summary>
        public async Task<bool> CalculateRetailTransactionRemotelyAsync()
        {
            try
            {
                if (AppData.NetworkManagerGetCurrent(Context).IsConnected)
                {
                    AppData.Transaction = (await transactionService.CalculateRetailTransactionRemotelyAsync(remoteTransactionRepository, AppData.Transaction)).Transaction;
                }
                else
                {
                    AppData.Transaction.Calculate();
                }
                SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");

                return true;
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return false;
        }

        /// <summary>
        /// Fire-and-forget async void wrapper. It shows either a modal progress dialog or the
        /// lighter busy indicator while the calculation runs. The awaited method catches its own
        /// errors, so the matching hide step after it is reached.
        /// </summary>
        public async void CalculateRetailTransactionRemotely(bool showDialog = false)
        {
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.TransactionModelCalculatingTransaction));

            if (showDialog)
            {
                progressDialog.Show();
            }
            else
            {
                ShowIndicator(true);
            }

            await CalculateRetailTransactionRemotelyAsync();

            if (showDialog)
            {
                progressDialog.Dismiss();
            }
            else
            {
                ShowIndicator(false);
            }
        }
        #endregion

        #region TransactionReceipts and Reports

        /// <summary>
        /// Returns the printer name reported by the service, or an empty string if the user
        /// declines a retry. On failure the retry calls this method again with showProgressDialog
        /// set to false, so no second dialog stacks up. The outer dialog stays visible until the
        /// retry chain returns and is then dismissed. Dismiss is also called when the dialog was
        /// never shown.
        /// </summary>
        public async Task<string> PrintTenderLineReceipt(PaymentLine tenderLine, bool printAsCopy, bool printCustomerReceiptCopy, bool printMerchantReceiptCopy, bool showProgressDialog = true)
        {
            var printerName = string.Empty;
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.PaymentPrintingPaymentReceipts));
            if (showProgressDialog)
            {
                progressDialog.Show();
            }

            try
            {
                printerName = await transactionService.PrintTenderReceiptAsync(remoteTransactionRepository, tenderLine, printAsCopy, printCustomerReceiptCopy, printMerchantReceiptCopy);
            }
            catch (Exception)
            {
                var confirmDialog = new AsyncDialog(Context);
                confirmDialog.SetMessage(Context.GetString(Resource.String.PaymentPrintingReceiptRetry));
                confirmDialog.SetPositiveButton(Resource.String.Yes);
                confirmDialog.SetNegativeButton(Resource.String.No);
                if (await confirmDialog.Show() == AsyncDialog.PosDialogResult.Ok)
                {
                    printerName = await PrintTenderLineReceipt(tenderLine, printAsCopy, printCustomerReceiptCopy, printMerchantReceiptCopy, false);
                }
                else
                {
                    printerName = string.Empty;
                }
            }

            progressDialog.Dismiss();

            return printerName;
        }
        /// <summary>
        /// Prints the lines in order and counts successes in printed, so a retry resumes at the
        /// line that failed. For example, with five lines and the third failing, printed is 2 and
        /// the retry receives GetRange(2, 3): the failed line and the two after it. The returned
        /// name is the one reported for the last line printed. Declining the retry sets it to an
        /// empty string, even though earlier lines did print.
        /// </summary>
        public async Task<string> PrintTenderLineReceipts(List<PaymentLine> tenderLines,
            bool printAsCopy, bool printCustomerReceiptCopy, bool printMerchantReceiptCopy, bool showProgressDialog = true)
        {
            var printerName = string.Empty;
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.PaymentPrintingPaymentReceipts));
            if (showProgressDialog)
            {
                progressDialog.Show();
            }

            var printed = 0;
            try
            {
                foreach (var tenderLine in tenderLines)
                {
                    printerName = await transactionService.PrintTenderReceiptAsync(remoteTransactionRepository, tenderLine,
                    printAsCopy, printCustomerReceiptCopy, printMerchantReceiptCopy);
                    printed++;
                }
            }
            catch (Exception)
            {
                var confirmDialog = new AsyncDialog(Context);
                confirmDialog.SetMessage(Context.GetString(Resource.String.PaymentPrintingReceiptRetry));
                confirmDialog.SetPositiveButton(Resource.String.Yes);
                confirmDialog.SetNegativeButton(Resource.String.No);
                if (await confirmDialog.Show() == AsyncDialog.PosDialogResult.Ok)
                {
                    // Recursion continues with whatever lines remain, so repeated failures can
                    // give ever shorter retry lists.
                    printerName = await PrintTenderLineReceipts(tenderLines.GetRange(printed, tenderLines.Count - printed), printAsCopy, printCustomerReceiptCopy,
                        printMerchantReceiptCopy, false);
                }
                else
                {
                    printerName = string.Empty;
                }
            }

            progressDialog.Dismiss();

            return printerName;
        }

        /// <summary>
        /// Asks the server to print a receipt for the given transaction, identified by its store,
        /// terminal and transaction number. Payment receipts are included according to the
        /// MPOSFeatures flag, and the total receipt is always requested. Errors go to the handler
        /// with false as its second argument, and the method returns false.
        /// </summary>
        public async Task<bool> PrintTransactionReceipt(RetailTransaction transaction)
        {
            var success = false;

            var printPaymentReceipts = MPOSFeatures.PrintPaymentReceiptsWithRetailTransactionReceipt;

            var printTotalReceipt = true;
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.TransactionModelPrintingReceipt));
            progressDialog.Show();
            try
            {
                await transactionService.PrintReceiptAsync(remoteTransactionRepository, transaction.Terminal.Store.Id, transaction.Terminal.Id, transaction.TransactionNumber, printPaymentReceipts, printTotalReceipt);
                success = true;
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, false);
            }
            finally
            {
                progressDialog.Dismiss();
            }

            return success;
        }

        /// <summary>
        /// A single remote call serves both report types: isXreport picks the progress text and is
        /// passed to the service. The report lines come back to the device and are printed locally
        /// through PrintReport. async void, so callers are not told whether it worked.
        /// </summary>
        public async void PrintXZReport(string storeId, string terminalId, string staffId, bool isXreport)
        {
            var progressMessage = Context.Resources.GetString(Resource.String.TransactionModelPrintingXReport);
            if (!isXreport)
            {
                progressMessage = Context.Resources.GetString(Resource.String.TransactionModelPrintingZReport);
            }

            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(progressMessage);
            progressDialog.Show();

            try
            {
                var report = await transactionService.PrintXZReportAsync(remoteTransactionRepository, storeId, terminalId, staffId, isXreport);
                await PrintReport(report);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, false);
            }
            finally
            {
                progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Keeps retrying by recursion while local printing fails and the user chooses Try Again,
        /// reusing the same report lines each time. Cancel ends quietly.
        /// </summary>
        private async Task PrintReport(List<string> report)
        {
            var success = await printModel.PrintXZReport(report);
            if (!success)
            {
                var confirmDialog = new AsyncDialog(Context);
                confirmDialog.SetMessage(Resource.String.TransactionModelCouldNotPrintReport);
                confirmDialog.SetPositiveButton(Resource.String.TryAgain);
                confirmDialog.SetNegativeButton(Resource.String.Cancel);
                if (await confirmDialog.Show() == AsyncDialog.PosDialogResult.Ok)
                {
                    await PrintReport(report);
                }
            }
        }

        /// <summary>
        /// isFloatEntry chooses between the float-entry and tender-declaration progress text. The
        /// amount and tender type are passed to the service unchanged. async void, so callers
        /// cannot tell whether it succeeded.
        /// </summary>
        public async void ShiftChange(string storeId, string terminalId, string staffId, decimal amount, bool isFloatEntry, TenderTypeName tenderTypeName)
        {
            var progressMessage = Context.Resources.GetString(Resource.String.TransactionModelFloatEntry);
            if (!isFloatEntry)
            {
                progressMessage = Context.Resources.GetString(Resource.String.TransactionModelTenderDeclaration);
            }

            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(progressMessage);
            progressDialog.Show();

            try
            {
                await transactionService.ShiftChangeAsync(remoteTransactionRepository, storeId, terminalId, staffId, amount, isFloatEntry, tenderTypeName);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, false);
            }
            finally
            {
                progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Sends the receipt for any transaction given, not only the open one. It returns false
        /// after handling the error, which the prompt overload uses to offer a retry.
        /// </summary>
        public async Task<bool> EmailReceipt(string email, RetailTransaction transaction)
        {
            var success = false;
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.TransactionModelEmailingReceipt));
            progressDialog.Show();
            try
            {
                await transactionService.EmailReceiptAsync(remoteTransactionRepository, transaction, email);
                success = true;
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, false);
            }
            finally
            {
                progressDialog.Dismiss();
            }

            return success;
        }

        /// <summary>
        /// Two different outcomes both return null. If the receipt is not found, a not-found dialog
        /// is shown and awaited. If an exception occurs, it goes to the generic handler.
        /// </summary>
        public async Task<LoyTransaction> GetTransactionByReceiptNumber(string receiptNumber)
        {
            LoyTransaction transaction = null;

            try
            {
                transaction = await transactionService.GetTransactionByReceiptNumberAsync(remoteTransactionRepository, receiptNumber);
                if (transaction == null)
                {
                    var dialog = new AsyncDialog(Context);
                    dialog.SetMessage(Resource.String.ReturnByReceiptTransactionNotFound);
                    dialog.SetPositiveButton(Resource.String.Ok);
                    await dialog.Show();
                }
            }
            catch(Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return transaction;
        }

        #endregion

        #region OfflineTransactions

        /// <summary>
        /// Refund totals are computed using both repositories, and the result replaces the shared
        /// transaction. The indicator is cleared on both paths: in the catch before returning
        /// false, and after the try on success.
        /// </summary>
        public async Task<bool> CalculateRefundTransaction()
        {
            ShowIndicator(true);
            try
            {
                AppData.Transaction = await transactionService.CalculateRefundTransactionAsync(localTransactionRepository, remoteTransactionRepository, AppData.Transaction);
                SendBroadcast("Com.Lsretail.Omni.Pos.TransactionUpdated");
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
                ShowIndicator(false);
                return false;
            }
            ShowIndicator(false);

            return true;
        }

        /// <summary>
        /// Returns false at once with no message when offline. Each pending entry is fetched again
        /// by its RetailTransaction.Id before it is posted. The first failure ends the loop and
        /// returns false, and later entries are left for another attempt. If the list failed to
        /// load it is null, and the loop's failure is handled by the same catch.
        /// </summary>
        public async Task<bool> PostOfflineTransactionsRemotely(bool silent)
        {
            if (!AppData.NetworkManagerGetCurrent(Context).IsConnected)
            {
                return false;
            }
            var offLineTransactions = await GetOffLineTransactions(silent);
            try
            {
                foreach (var offlineTransaction in offLineTransactions)
                {
                    var ot = await GetOffLineTransaction(offlineTransaction.RetailTransaction.Id, silent);
                    await transactionService.PostOffLineRetailTransactionRemotelyAsync(localTransactionRepository, remoteTransactionRepository, ot);
                }
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, !silent);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Static, so one gate is shared by every TransactionModel instance in the process. Only
        /// one single-transaction offline post can run at a time.
        /// </summary>
        static SemaphoreSlim postOfflineSemaphoreSlim = new SemaphoreSlim(1, 1);
        public async Task<bool> PostOfflineTransactionRemotely(string offLineTransactionId, bool silent)
        {
            // The lock is taken before the lookup, so the fetch and the post run under it. The
            // lookup sits before the try block, but it handles its own errors and returns null
            // instead of throwing.
            await postOfflineSemaphoreSlim.WaitAsync();

            var offLineTransaction = await GetOffLineTransaction(offLineTransactionId, silent);
            try
            {
                await transactionService.PostOffLineRetailTransactionRemotelyAsync(localTransactionRepository, remoteTransactionRepository, offLineTransaction);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, !silent);
                return false;
            }
            finally
            {
                // Released in finally, so the gate is freed both on success and after the catch
                // returns false.
                postOfflineSemaphoreSlim.Release();
            }
            return true;
        }
        #endregion

        #region Tender RelatedMethods

        /// <summary>
        /// Asynchronous lookup that returns null, after showing the error, when the service throws.
        /// </summary>
        public async Task<TenderType> GetTenderTypeByNameAsync(TenderTypeName name, string storeId)
        {
            TenderType tenderType = null;

            try
            {
                tenderType = await tenderTypeService.GetTenderTypeByNameAsync(name, storeId);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return tenderType;
        }

        /// <summary>
        /// Builds a minimal cash Payment that holds only the amount and the tender type, then lets
        /// the transaction add it. Returns false after showing any error, including one thrown by
        /// AddTenderLine.
        /// </summary>
        public bool AddCashTender(PayableTransaction transaction, Money amount)
        {
            var success = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByName(TenderTypeName.Cash, AppData.TerminalGetCurrent(Context).Store.Id);
                var payment = new Payment();
                payment.Amount = amount;
                payment.TenderType = tenderType;
                transaction.AddTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Wraps the amount in Money with the chosen currency. The tender type is looked up using
        /// the currency's Id. Unlike the cash path, it also records the UTC time, store, terminal,
        /// staff and exchange rate, and it adds the payment through AddCurrencyTenderLine.
        /// </summary>
        public bool AddCurrencyTender(PayableTransaction transaction, decimal amount, Currency currency, CurrencyExchRate currencyExchRate)
        {            
            var success = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByCurrencyCode(currency.Id, AppData.TerminalGetCurrent(Context).Store.Id);
                var payment = new Payment();
                payment.Amount = new Money(amount, currency);
                payment.TenderType = tenderType;
                // UTC is used so the timestamp does not depend on the device's time zone.
                payment.DateTime = DateTime.UtcNow;
                payment.StoreId = AppData.TerminalGetCurrent(Context).Store.Id;
                payment.TerminalId = AppData.TerminalGetCurrent(Context).Id;
                payment.StaffId = AppData.TerminalGetCurrent(Context).Staff.Id;
                payment.CurrencyExchRate = currencyExchRate;
                transaction.AddCurrencyTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// The amount stays in the caller's Money, and the exchange rate travels with it to
        /// AddPointTenderLine.
        /// </summary>
        public bool AddPointTender(PayableTransaction transaction, Money amount, CurrencyExchRate currencyExchRate)
        {
            var success = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByName(TenderTypeName.Point, AppData.TerminalGetCurrent(Context).Store.Id);
                var payment = new Payment();
                payment.Amount = amount;
                payment.TenderType = tenderType;
                payment.DateTime = DateTime.UtcNow;
                payment.StoreId = AppData.TerminalGetCurrent(Context).Store.Id;
                payment.TerminalId = AppData.TerminalGetCurrent(Context).Id;
                payment.StaffId = AppData.TerminalGetCurrent(Context).Staff.Id;
                payment.CurrencyExchRate = currencyExchRate;
                transaction.AddPointTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Records the full result from the card terminal on the payment. Each receipt list is
        /// joined into one string, with Environment.NewLine after every line, and stored as a
        /// single PrintLine under the fixed keys CustomerReceiptInfo and MerchantReceiptInfo. For
        /// example, the lines "A" and "B" become "A\nB\n" on Android. A null list gives an empty
        /// string, but both ReceiptInfo entries are still added.
        /// </summary>
        public bool AddCardTender(Money amount, PayableTransaction transaction, string authCode, string cardNumber, string cardType, string eftMessage, 
                                    string eftTransactionId, VerificationMethod eftVerificationMethod, 
                                    AuthorizationStatus authorizationStatus, PaymentTransactionType paymentTransactionType, 
                                    List<string> customerReceipt, List<string> merchantReceipt)
        {
            var success = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByName(TenderTypeName.Card, AppData.TerminalGetCurrent(Context).Store.Id);
                var payment = new Payment();
                payment.Amount = amount;
                payment.TenderType = tenderType;
                payment.DateTime = DateTime.UtcNow;
                payment.StoreId = AppData.TerminalGetCurrent(Context).Store.Id;
                payment.TerminalId = AppData.TerminalGetCurrent(Context).Id;
                payment.StaffId = AppData.TerminalGetCurrent(Context).Staff.Id;
                payment.AuthenticationCode = authCode;
                payment.CardNumber = cardNumber;
                payment.CardType = cardType;
                payment.EFTMessage = eftMessage;
                payment.EFTTransactionId = eftTransactionId;
                payment.VerificationMethod = eftVerificationMethod;
                payment.AuthorizationStatus = authorizationStatus;
                payment.TransactionType = paymentTransactionType;
                // A new list is created, so the payment holds exactly the two entries added below.
                payment.ReceiptInfo = new List<ReceiptInfo>();
                var customerReceiptInfo = string.Empty;
                var merchantReceiptInfo = string.Empty;
                if(customerReceipt != null)
                {
                    foreach(var line in customerReceipt)
                    {
                        customerReceiptInfo += line + Environment.NewLine;
                    }
                }
                if(merchantReceipt != null)
                {
                    foreach (var line in merchantReceipt)
                    {
                        merchantReceiptInfo += line + Environment.NewLine;
                    }
                }
                payment.ReceiptInfo.Add(new ReceiptInfo("CustomerReceiptInfo", new List<PrintLine> { new PrintLine { Text = customerReceiptInfo } }));
                payment.ReceiptInfo.Add(new ReceiptInfo("MerchantReceiptInfo", new List<PrintLine> { new PrintLine { Text = merchantReceiptInfo } }));
                transaction.AddTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Only the amount and tender type are set, as on the cash path. No EFT data or receipt
        /// info is recorded.
        /// </summary>
        public bool AddCardTender(PayableTransaction transaction, Money amount)
        {
            var success = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByName(TenderTypeName.Card, AppData.TerminalGetCurrent(Context).Store.Id);
                var payment = new Payment();
                payment.Amount = amount;
                payment.TenderType = tenderType;
                transaction.AddTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Asks the transaction for its change payment, adds it as a tender line and returns it to
        /// the caller. There is no try/catch, so errors reach the caller.
        /// </summary>
        public Payment CashBack(PayableTransaction transaction)
        {
            var changeBackPayment = transaction.GetChangeBackPayment();
            transaction.AddTenderLine(changeBackPayment);

            return changeBackPayment;
        }

        /// <summary>
        /// Errors from the lookup do not propagate. After handling, with false as the handler's
        /// second argument, the method returns an UnknownTenderType with an empty id.
        /// </summary>
        public TenderType GetTenderTypeByName(TenderTypeName name)
        {
            try
            {
                return tenderTypeService.GetTenderTypeByName(name, AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex, false);
                return new UnknownTenderType("");
            }
        }

        /// <summary>
        /// Uses the same fallback as GetTenderTypeByName, except that the UnknownTenderType keeps
        /// the id that was requested.
        /// </summary>
        public TenderType GetTenderTypeById(string tenderId)
        {
            try
            {
                return tenderTypeService.GetTenderById(tenderId, AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex, false);
                return new UnknownTenderType(tenderId);
            }
        }
        #endregion
    }
}
