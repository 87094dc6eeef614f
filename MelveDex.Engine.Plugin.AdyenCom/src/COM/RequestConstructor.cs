/*
 * Builds the Nexo SaleToPOIRequest messages sent to the terminal: payments, refunds, reversals,
 * transaction-status queries and aborts. Each builder starts from DefaultRequest, which fills the
 * shared header and stamps a fresh ServiceID. The builder then sets the message category and
 * attaches the matching payload. DefaultRequest also records that ServiceID in LastServiceId, the
 * only state the class keeps. ConstructCancelRequest reads it to point its abort at the previously
 * built request, so a cancel must follow the request it cancels with no other build in between.
 * Every builder logs an exception's message and rethrows it unchanged.
 */
using System;
using Adyen.EcommLibrary.Model.Nexo;
using Adyen.EcommLibrary.Model.Nexo.Message;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Domain.Services;

namespace MelveDex.Engine.Plugin.AdyenCom.COM
{
    class RequestConstructor
    {
        /// <summary>
        /// Overwritten by every builder through DefaultRequest, and null until the first build.
        /// </summary>
        public string LastServiceId { get; set; }

        #region Public methods

        /// <summary>
        /// Sends TotalAmount as given. Cashback and tip go into separate fields and never change
        /// RequestedAmount. The sale's TransactionId and the current time identify the transaction.
        /// </summary>
        public SaleToPOIRequest ConstructPaymentRequest(PurchaseRequest requestData, string terminalId, string saleId)
        {
            try
            {
                SaleToPOIRequest request = DefaultRequest(terminalId, saleId);
                request.MessageHeader.MessageCategory = "Payment";
                request.MessagePayload = new PaymentRequest
                {
                    SaleData = new SaleData
                    {
                        SaleTransactionID = new TransactionIdentification
                        {
                            TransactionID = requestData.TransactionId,
                            TimeStamp = DateTime.Now
                        },
                        TokenRequested = null,
                    },
                    PaymentTransaction = new PaymentTransaction
                    {
                        AmountsReq = new AmountsReq
                        {
                            Currency = requestData.AmountBreakdown.CurrencyCode.ToString(),
                            RequestedAmount = requestData.AmountBreakdown.TotalAmount,
                        }
                    }
                };

                // Set only for a positive amount, so zero or a negative value leaves
                // CashBackAmount unset.
                if (requestData.AmountBreakdown.CashbackAmount > 0)
                {
                    ((PaymentRequest)request.MessagePayload).PaymentTransaction.AmountsReq.CashBackAmount = requestData.AmountBreakdown.CashbackAmount;
                }
                // A positive tip sets TipAmount and also the acquirer option asking for gratuity,
                // while no tip leaves both unset. For example, a total of 25 with a tip of 3 sends
                // RequestedAmount 25 and TipAmount 3.
                if (requestData.AmountBreakdown.TipAmount > 0)
                {
                    ((PaymentRequest)request.MessagePayload).SaleData.SaleToAcquirerData = "tenderOption=AskGratuity";
                    ((PaymentRequest)request.MessagePayload).PaymentTransaction.AmountsReq.TipAmount = requestData.AmountBreakdown.TipAmount;
                }

                return request;
            }
            catch (Exception e)
            {
                Logger.Log(LoggingLevel.Error, e.Message);
                // throw; rethrows the same exception with its original stack trace after the
                // message is logged.
                throw;
            }
        }
        
        /// <summary>
        /// Builds the same payment message as a purchase, still in category Payment, but
        /// PaymentData marks it as a Refund. Cashback and tip in the breakdown are not sent.
        /// </summary>
        public SaleToPOIRequest ConstructRefundRequest (RefundRequest requestData, string terminalId, string saleId)
        {
            try
            {
                var request = DefaultRequest(terminalId, saleId);
                request.MessageHeader.MessageCategory = "Payment";
                request.MessagePayload = new PaymentRequest
                {
                    SaleData = new SaleData
                    {
                        SaleTransactionID = new TransactionIdentification
                        {
                            TransactionID = requestData.TransactionId,
                            TimeStamp = DateTime.Now
                        },
                        TokenRequested = null,
                    },
                    PaymentTransaction = new PaymentTransaction
                    {
                        AmountsReq = new AmountsReq
                        {
                            Currency = requestData.AmountBreakdown.CurrencyCode.ToString(),
                            RequestedAmount = requestData.AmountBreakdown.TotalAmount,
                        }
                    },
                    PaymentData = new PaymentData
                    {
                        PaymentType = "Refund"
                    }
                };

                return request;
            }
            catch (Exception e)
            {
                Logger.Log(LoggingLevel.Error, e.Message);
                throw;
            }
        }

        /// <summary>
        /// A void is sent as a Reversal that names the earlier transaction by its EFTTransactionId,
        /// with reason MerchantCancel. Its TimeStamp is the time this request is built, not the
        /// time of the original.
        /// </summary>
        public SaleToPOIRequest ConstructVoidRequest (VoidRequest requestData, string terminalId, string saleId)
        {
            try
            {
                SaleToPOIRequest request = DefaultRequest(terminalId, saleId);
                request.MessageHeader.MessageCategory = "Reversal";
                request.MessagePayload = new ReversalRequest
                {
                    OriginalPOITransaction = new OriginalPOITransaction {
                        POITransactionID = new TransactionIdentification
                        {
                            TransactionID = requestData.EFTTransactionId,
                            TimeStamp = DateTime.Now
                        }
                    },
                    ReversalReason = "MerchantCancel",
                };

                return request;
            }
            catch (Exception e)
            {
                Logger.Log(LoggingLevel.Error, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Asks for a transaction's status by SaleID alone, with no ServiceID in the reference. It
        /// requests both cashier and customer receipts with the reprint flag set.
        /// </summary>
        public SaleToPOIRequest ConstructGetTransactionRequest(string terminalId, string saleId)
        {
            try
            {
                var request = DefaultRequest(terminalId, saleId);
                request.MessageHeader.MessageCategory = "TransactionStatus";

                request.MessagePayload = new TransactionStatusRequest
                {
                    MessageReference = new MessageReference()
                    {
                        SaleID = saleId,
                    },
                    DocumentQualifier = new string[]{ "CashierReceipt", "CustomerReceipt" },
                    ReceiptReprintFlag = true,
                };
                return request;
            }
            catch (Exception e)
            {
                Logger.Log(LoggingLevel.Error, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Builds an abort aimed at the Payment whose ServiceID is in LastServiceId. If nothing has
        /// been built yet, that ServiceID is null.
        /// </summary>
        public SaleToPOIRequest ConstructCancelRequest(string terminalId, string saleId)
        {
            try
            {
                // Read before DefaultRequest runs, because DefaultRequest replaces LastServiceId
                // with the abort's own id. Reading it afterwards would make the abort point at
                // itself.
                var serviceId = LastServiceId;

                var request = DefaultRequest(terminalId, saleId);
                request.MessageHeader.MessageCategory = "Abort";

                request.MessagePayload = new AbortRequest
                {
                    AbortReason = "MerchantAbort",
                    MessageReference = new MessageReference()
                    {
                        SaleID = saleId,
                        ServiceID = serviceId,
                        MessageCategory = "Payment",
                    },
                };
                return request;
            }
            catch (Exception e)
            {
                Logger.Log(LoggingLevel.Error, e.Message);
                throw;
            }
        }

        #endregion

        #region Local methods
        /// <summary>
        /// Fills the header fields all messages share and leaves MessageCategory and the payload to
        /// the caller. The ServiceID is the current time as day, hour, minute, second and
        /// hundredths, always ten digits. Two requests built within the same hundredth of a second
        /// therefore get the same id.
        /// </summary>
        private SaleToPOIRequest DefaultRequest(string terminalId, string saleId)
        {
            LastServiceId = DateTime.Now.ToString("ddHHmmssff");
            var request = new SaleToPOIRequest
            {
                MessageHeader = new MessageHeader
                {
                    ProtocolVersion = "3.0",
                    MessageClass = "Service",
                    MessageType = "Request",
                    ServiceID = LastServiceId,
                    SaleID = saleId,
                    POIID = terminalId
                }
            };
            return request;
        }
#endregion
    }
}
