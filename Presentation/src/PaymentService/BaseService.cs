/*
 * Holds shared helpers for card-payment services: the settings service, the Android context and a
 * PrintModel built from that context. Subclasses call these helpers after an EFT device answers.
 * AddCardTender turns an EFT result into a Payment tender line, using the Map* methods to
 * translate the engine's font, authorization-status and verification-method enums into the domain
 * ones. It also attaches customer and merchant receipt print lines. SaveTransaction persists the
 * transaction as unfinished, and GetPisTransactionResponse decodes a returned Android intent when
 * the configured EFT is an IPIS device.
 */
using Android.Content;
using MelveDex.Engine.Domain.EFT;
using LSRetail.Omni.Domain.DataModel.Base.Printer;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using Plugin.Settings;
using Presentation.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using MelveDex.Engine.Factory;
using TenderType = LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderType;

namespace PaymentService
{
    public abstract class BaseService
    {
        protected SettingsService SettingsService { get; set; }

        protected Context Context { get; set; }

        protected PrintModel PrintModel { get; set; }


		protected BaseService(SettingsService settingsService, Context context)
		{
			SettingsService = settingsService;
			Context = context;
            // PrintModel is created once per service and is the channel for error dialogs,
            // including failures in SaveTransaction.
            PrintModel = new PrintModel(context);
		}

        /// <summary>
        /// The transaction must really be a RetailTransaction, because the cast throws
        /// InvalidCastException for any other PayableTransaction. The tender-line reference ties
        /// the income/expense line to the tender that caused it.
        /// </summary>
        protected void AddIncomeExpenseToTransaction(PayableTransaction transaction, TransactionService transactionService, string accountNumber, decimal amount, string tenderLineReference)
        {
            transactionService.AddIncomeExpenseToRetailTransaction((RetailTransaction)transaction, accountNumber, amount, tenderLineReference);
        }

        protected async Task SaveTransaction(RetailTransaction transaction, TransactionService transactionService)
        {
            // The stored unfinished copy for this Id is deleted first and then written again from
            // the current state, so the store ends up holding this state rather than an older one
            // alongside it.
            try
            {
                await transactionService.DeleteUnfinishedTransactionAsync(transaction.Id);
                await transactionService.SaveUnfinishedTransactionAsync(transaction);
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and swallowed, so callers carry on as if the save
                // had finished. The transaction in memory is left as it was.
                await PrintModel.HandleUIExceptionAsync(ex, true);
            }
        }

        /// <summary>
        /// Builds one Payment from an EFT result and appends it as a tender line whatever its
        /// authorization status, so failed and cancelled attempts are recorded too. terminal.Store
        /// and terminal.Staff are dereferenced and must be set.
        /// </summary>
        protected void AddCardTender(Money amount,
            PayableTransaction transaction,
            Terminal terminal,
            TenderType cardTenderType,
            string authCode,
            string cardNumber,
            string cardType,
            string eftMessage,
            string eftTransactionId,
            string transactionId,
            EFTVerificationMethod eftVerificationMethod,
            MelveDex.Engine.Domain.EFT.AuthorizationStatus authorizationStatus,
            PaymentTransactionType paymentTransactionType,
            Receipt customerReceipt,
            Receipt merchantReceipt)
        {
            // The timestamp is UTC and is taken when the tender is built, not when the device
            // authorized it. Engine statuses and verification methods go through the Map* helpers
            // below.
            var payment = new Payment
            {
                Amount = amount,
                TenderType = cardTenderType,
                DateTime = DateTime.UtcNow,
                StoreId = terminal.Store.Id,
                TerminalId = terminal.Id,
                StaffId = terminal.Staff.Id,
                AuthenticationCode = authCode,
                CardNumber = cardNumber,
                CardType = cardType,
                EFTMessage = eftMessage,
                EFTTransactionId = eftTransactionId,
                TransactionId = transactionId,
                VerificationMethod = MapVerificationMethod(eftVerificationMethod),
                AuthorizationStatus = MapAuthStatus(authorizationStatus),
                TransactionType = paymentTransactionType,
                ReceiptInfo = new List<ReceiptInfo>()
            };

            // Both lists start empty. A null receipt leaves its list empty, and both ReceiptInfo
            // entries are still added below.
            var customer = new List<PrintLine>();
            var merch = new List<PrintLine>();

            if (customerReceipt != null)
            {
                foreach (var line in customerReceipt.Lines)
                {
                    customer.Add(new PrintLine
                    {
                        LineType = PrintLineType.Normal,
                        Text = line.Line,
                        FontSize = MapFontSize(line.TextSize),
                        FontType = MapFontType(line.TextWeight)
                    });
                }
                // A barcode line with no text is appended after all of the customer receipt's text
                // lines.
                customer.Add(new PrintLine { LineType = PrintLineType.Barcode });
            }

            if (merchantReceipt != null)
            {
                foreach (var line in merchantReceipt.Lines)
                {
                    merch.Add(new PrintLine
                    {
                        LineType = PrintLineType.Normal,
                        Text = line.Line,
                        FontSize = MapFontSize(line.TextSize),
                        FontType = MapFontType(line.TextWeight)
                    });
                }
                merch.Add(new PrintLine { LineType = PrintLineType.Barcode });
            }

            // Every payment carries both receipt slots under these two keys, even when a list is
            // empty.
            payment.ReceiptInfo.Add(new ReceiptInfo("CustomerReceiptInfo", customer));
            payment.ReceiptInfo.Add(new ReceiptInfo("MerchantReceiptInfo", merch));
            transaction.AddTenderLine(payment);
        }

        /// <summary>
        /// Medium maps to Normal, and any value not listed also falls back to Normal. Only Small
        /// and Large keep their size.
        /// </summary>
        protected FontSize MapFontSize(TextSize textSize)
        {
            switch (textSize)
            {
                case TextSize.Small:
                    return FontSize.Small;
                case TextSize.Medium:
                    return FontSize.Normal;
                case TextSize.Large:
                    return FontSize.Large;
                default:
                    return FontSize.Normal;
            }
        }

        /// <summary>
        /// Only Bold is carried over, and every other weight prints as Normal.
        /// </summary>
        protected FontType MapFontType(TextWeight textWeight)
        {
            if (textWeight == TextWeight.Bold)
                return FontType.Bold;
            return FontType.Normal;
        }

        /// <summary>
        /// Starts from Undecided, so any engine status without a case here, such as Unknown, comes
        /// back as Undecided. Cancelled becomes Aborted, and the other three keep their names.
        /// </summary>
        protected LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus MapAuthStatus(MelveDex.Engine.Domain.EFT.AuthorizationStatus authorizationStatus)
        {
            LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus mapped =
                LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Undecided;

            switch (authorizationStatus)
            {
                case MelveDex.Engine.Domain.EFT.AuthorizationStatus.Cancelled:
                    mapped = LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Aborted;
                    break;
                case MelveDex.Engine.Domain.EFT.AuthorizationStatus.Failed:
                    mapped = LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Failed;
                    break;
                case MelveDex.Engine.Domain.EFT.AuthorizationStatus.Success:
                    mapped = LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Success;
                    break;
                case MelveDex.Engine.Domain.EFT.AuthorizationStatus.PendingOriginalTransaction:
                    mapped = LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.PendingOriginalTransaction;
                    break;
            }
            return mapped;
        }


        protected VerificationMethod MapVerificationMethod(EFTVerificationMethod verificationMethod)
        {
            // Uses the same pattern: any value outside the six listed cases maps to Undecided.
            VerificationMethod mapped = VerificationMethod.Undecided;
            switch (verificationMethod)
            {
                case EFTVerificationMethod.Card:
                    mapped = VerificationMethod.Card;
                    break;
                case EFTVerificationMethod.NYC:
                    mapped = VerificationMethod.NYC;
                    break;
                case EFTVerificationMethod.PIN:
                    mapped = VerificationMethod.PIN;
                    break;
                case EFTVerificationMethod.PINAndSignature:
                    mapped = VerificationMethod.PINAndSignature;
                    break;
                case EFTVerificationMethod.Signature:
                    mapped = VerificationMethod.Signature;
                    break;
                case EFTVerificationMethod.UID:
                    mapped = VerificationMethod.UID;
                    break;
            }
            return mapped;
        }

        /// <summary>
        /// Decodes an intent returned from an IPIS purchase flow into a TransactionResponse.
        /// Returns null when the configured EFT is not an IPIS, so callers must check for null
        /// before passing the result on.
        /// </summary>
        public TransactionResponse GetPisTransactionResponse(Intent intent)
        {
            if (SettingsService.GetEaManagement().GetEFT() is IPIS pis)
            {
                return pis.ProcessResponse(intent, Context);
            }
            return null;
        }

    }
}
