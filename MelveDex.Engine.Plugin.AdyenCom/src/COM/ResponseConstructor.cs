/*
 * Turns Adyen Nexo terminal replies (SaleToPOIResponse) into the engine's TransactionResponse
 * objects. The two public entry points pick the payload, either by the requested transaction type
 * or by unwrapping a transaction-status reply. They then pass a PaymentResponse to
 * ProcessTransactionResponse (or its cancelled variant) or a ReversalResponse to
 * ProcessVoidResponse. Small helpers map Adyen strings for payment type, result and authentication
 * method to engine enums, and CreateDefaultReceipt lays receipt text out to the configured width.
 * Most read failures go to HandleError, which builds a message from the payload and ends by
 * throwing a typed exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Domain.Services;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using System.Web;
using Adyen.EcommLibrary.Model.Nexo;

namespace MelveDex.Engine.Plugin.AdyenCom.COM
{
    /// <summary>
    /// Holds no per-call state: the receipt width is the only field, and each call builds a fresh
    /// TransactionResponse.
    /// </summary>
    class ResponseConstructor
    {
        /// <summary>
        /// Target character width for each receipt line: a value is left-padded so that name plus
        /// value reaches this width, and a name already this long gets its value appended with no
        /// padding.
        /// </summary>
        private readonly int receiptWidth;

        public ResponseConstructor(int receiptWidth)
        {
            this.receiptWidth = receiptWidth;
        }

        /// <summary>
        /// Voids are read as a ReversalResponse and every other type as a PaymentResponse. If the
        /// cast fails or any field is missing while reading, the exception is passed to
        /// HandleError.
        /// </summary>
        public TransactionResponse ConstructTransactionResponse(SaleToPOIResponse adyenResponse, TransactionType type)
        {
            try
            {
                if (type == TransactionType.Void)
                {
                    // An explicit cast, so a payload of any other type throws InvalidCastException
                    // and goes through HandleError rather than yielding a partly filled response.
                    ReversalResponse voidResponse = (ReversalResponse)adyenResponse.MessagePayload;
                    
                    return ProcessVoidResponse(voidResponse, type);
                        
                }
                
                PaymentResponse transactionResponse = (PaymentResponse)adyenResponse.MessagePayload;
                   
                return ProcessTransactionResponse(transactionResponse, type);
                    
            }
            catch (Exception e)
            {
                // HandleError throws on every path, so the caller receives a typed exception built
                // from the payload.
                this.HandleError(e, adyenResponse);    
                return null;
            }
        }

        /// <summary>
        /// Reads the result of an earlier transaction from a TransactionStatusResponse, whose
        /// repeated message body holds either a ReversalResponse or a PaymentResponse. If parsing
        /// fails, a declined result may be returned instead of an exception.
        /// </summary>
        public TransactionResponse ConstructStatusResponse(SaleToPOIResponse adyenResponse)
        {
            try
            {
                // The reversal branch is checked first; if the payload is not a
                // TransactionStatusResponse, the cast below throws and the catch reports an
                // unknown response.
                if (adyenResponse.MessagePayload is TransactionStatusResponse && ((TransactionStatusResponse)adyenResponse.MessagePayload).RepeatedMessageResponse.RepeatedResponseMessageBody.ReversalResponse != null)
                {
                    return ProcessVoidResponse(((TransactionStatusResponse)adyenResponse.MessagePayload).RepeatedMessageResponse.RepeatedResponseMessageBody.ReversalResponse, TransactionType.Void);
                }

                PaymentResponse transactionResponse = ((TransactionStatusResponse)adyenResponse.MessagePayload).RepeatedMessageResponse.RepeatedResponseMessageBody.PaymentResponse;
                
                // Purchase is only a fallback: ProcessTransactionResponse replaces it whenever the
                // payment carries a non-empty PaymentType.
                return ProcessTransactionResponse(transactionResponse, TransactionType.Purchase);
            } catch
            {
                // Only status replies get the fallback below; any other payload type is logged and
                // reported as an invalid connection.
                if (adyenResponse.MessagePayload is TransactionStatusResponse)
                {
                    try
                    {
                        RepeatedResponseMessageBody repeatedMessageResponse = ((TransactionStatusResponse)adyenResponse.MessagePayload).RepeatedMessageResponse.RepeatedResponseMessageBody;

                        // Starts as a declined response; if the body has neither a reversal nor a
                        // payment, it is returned as is, with no EftMessage and the default
                        // TransactionType.
                        TransactionResponse response = new TransactionResponse() 
                        { 
                          AuthorizationStatus = AuthorizationStatus.Failed, 
                          ResultCode = ResultCode.Unsuccessful 
                        };

                        if (repeatedMessageResponse.ReversalResponse != null)
                        {
                          response.EftMessage = repeatedMessageResponse.ReversalResponse.Response.AdditionalResponse;

                          response.TransactionType = TransactionType.Void;
                        }
                        else if (repeatedMessageResponse.PaymentResponse != null)
                        {
                          string paymentType = repeatedMessageResponse.PaymentResponse.PaymentResult.PaymentType;
                            
                          response.EftMessage = repeatedMessageResponse.PaymentResponse.Response.AdditionalResponse;

                          // Example: a PaymentType of "Refund" gives Refund, while an empty
                          // PaymentType gives Purchase.
                          response.TransactionType = String.IsNullOrEmpty(paymentType) ? TransactionType.Purchase : this.GetTransactionType(paymentType);
                        }
                        // A transaction the terminal approved is not reported as declined: its reading error is raised.
                        var repeatedResult = repeatedMessageResponse.ReversalResponse?.Response ?? repeatedMessageResponse.PaymentResponse?.Response;
                        // The bare throw rethrows the exception from the first parse attempt.
                        // Because it sits inside the inner try, the inner catch receives it and
                        // sends it through HandleError, which throws.
                        if (repeatedResult?.Result != null && this.GetResultCode(repeatedResult.Result) == ResultCode.Success)
                            throw;
                        return response;
                    }
                    catch (Exception e)
                    {
                        this.HandleError(e, adyenResponse);
                        return null;
                    }
                }
                else
                {
                    // Reached when the payload is not a TransactionStatusResponse; the exception
                    // is thrown directly, without HandleError.
                    Logger.Log(LoggingLevel.Error, "Received unknown response from the device, got: " + adyenResponse.MessagePayload.GetType() + " Expected: TransactionStatusResponse");
                    throw new EFTException(EFTException.EFTErrorCode.InvalidConnection, "Received unknown response from the device, got: " + adyenResponse.MessagePayload.GetType() + " Expected: TransactionStatusResponse");
                }
            }
        }

        /// <summary>
        /// Builds a text from the payload, picks an exception type by searching that text for known
        /// phrases, and always throws. For status replies it first replaces the caller's
        /// MessagePayload with the inner reversal, payment or nested payload, so the caller's
        /// object is changed.
        /// </summary>
        private void HandleError(Exception e, SaleToPOIResponse adyenResponse)
        {
            string errorMessage = string.Empty;
            if (adyenResponse.MessagePayload is TransactionStatusResponse)
            {
                RepeatedResponseMessageBody transactionStatusBody = ((TransactionStatusResponse)adyenResponse.MessagePayload).RepeatedMessageResponse.RepeatedResponseMessageBody;
                if (transactionStatusBody.ReversalResponse != null)
                {
                    adyenResponse.MessagePayload = transactionStatusBody.ReversalResponse;
                }
                else if (transactionStatusBody.PaymentResponse != null)
                {
                    adyenResponse.MessagePayload = transactionStatusBody.PaymentResponse;
                }
                else if (transactionStatusBody.MessagePayload != null)
                {
                    adyenResponse.MessagePayload = transactionStatusBody.MessagePayload;
                }
            }
            
            // EventNotification details are appended without URL-decoding; payment and reversal
            // texts are decoded first.
            if (adyenResponse.MessagePayload is EventNotification)
            {
                errorMessage += ((EventNotification)adyenResponse.MessagePayload).EventDetails;
            }
            else if (adyenResponse.MessagePayload is PaymentResponse)
            {
                errorMessage += "ErrorCondition: " + ((PaymentResponse)adyenResponse.MessagePayload).Response.ErrorCondition + "\n";
                errorMessage += HttpUtility.UrlDecode(((PaymentResponse)adyenResponse.MessagePayload).Response.AdditionalResponse);
            }
            else if (adyenResponse.MessagePayload is ReversalResponse)
            {
                errorMessage += "ErrorCondition: " + ((ReversalResponse)adyenResponse.MessagePayload).Response.ErrorCondition + "\n";
                errorMessage += HttpUtility.UrlDecode(((ReversalResponse)adyenResponse.MessagePayload).Response.AdditionalResponse);
            }
            
            // The phrases are tested in order and the first match decides. Only the connection
            // phrase raises an EAException; every other case raises an EFTException.
            if (errorMessage.Contains("Failed+to+send+message+to+POI.+There+may+be+a+network+issue+or+it+may+not+have+the+websocket+connected"))
            {
                Logger.Log(LoggingLevel.CRITICAL, "Could not connect to device\nAdyen " + errorMessage + "\nException message: " + e.Message);
                throw new EAException(EAException.EAErrorCode.InvalidEaConnectionInfo, "Could not connect to device\nAdyen " + errorMessage + "\nException message: " + e.Message);
            }
            else if (errorMessage.Contains("transactionType=GOODS_SERVICES_WITH_CASHBACK"))
            {
                Logger.Log(LoggingLevel.CRITICAL, "Card does not support cashback\nAdyen " + errorMessage + "\nException message: " + e.Message);
                throw new EFTException(EFTException.EFTErrorCode.GeneralError, "Card does not support cashback\nAdyen " + errorMessage + "\nException message: " + e.Message);
            }
            else if (errorMessage.Contains("Missing or malformed"))
            {
                // The more specific transaction-ID phrase is tested inside the general "Missing or
                // malformed" branch, so it gets TransactionNotFound instead of
                // NoResponseDataReturned.
                if (errorMessage.Contains("Missing or malformed POITransactionID.TansactionID"))
                {
                    Logger.Log(LoggingLevel.CRITICAL, "Missing EFTTransactionID " + errorMessage + "\nException message: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.TransactionNotFound, "Adyen does not support empty or wrong EFTTransactionID " + errorMessage + "\nException message: " + e.Message);
                }
                
                Logger.Log(LoggingLevel.CRITICAL, "Missing or malformed request\nAdyen message: " + errorMessage + "\nException message: " + e.Message);
                throw new EFTException(EFTException.EFTErrorCode.NoResponseDataReturned, "Missing or malformed request\nAdyen message: " + errorMessage + "\nException message: " + e.Message);
            }

            // Fallback for any text that matches none of the phrases above, including an empty
            // message.
            Logger.Log(LoggingLevel.CRITICAL, "Could not parse payment response: \nAdyen message:" + errorMessage + "\nException message: " + e.Message);
            throw new EFTException(EFTException.EFTErrorCode.NoResponseDataReturned, "Could not parse response: \n" + errorMessage + "\nException message: " + e.Message);
        }

        /// <summary>
        /// Maps a payment reply to the engine response. Card data, sale and POI IDs and the
        /// authentication-method array are read without null checks, so a missing part throws to
        /// the caller's catch.
        /// </summary>
        private TransactionResponse ProcessTransactionResponse(PaymentResponse paymentResponse, TransactionType type)
        {
            var paymentResult = paymentResponse.PaymentResult;
            var saleData = paymentResponse.SaleData;
            var poiData = paymentResponse.POIData;
            var adyenResponse = paymentResponse.Response;

            // Exact, case-sensitive match on the two cancel conditions; any other non-empty
            // ErrorCondition stays on this path and becomes Failed via GetAuthStatus.
            if (adyenResponse.ErrorCondition == "Aborted" || adyenResponse.ErrorCondition == "Cancel")
            {
                return this.ProcessCanceledTransactionResponse(paymentResponse, type);
            }

            // VerificationMethod uses only the first authentication method. An empty array maps to
            // None, because GetVerificationMethod returns None for the empty string.
            TransactionResponse response = new TransactionResponse
            {
                TransactionId = saleData.SaleTransactionID.TransactionID,
                EFTTransactionId = poiData.POITransactionID.TransactionID,
                TransactionType = String.IsNullOrEmpty(paymentResult.PaymentType) ? type : this.GetTransactionType(paymentResult.PaymentType),
                AuthorizationStatus = this.GetAuthStatus(adyenResponse.ErrorCondition),
                MaskedCardNumber = paymentResult.PaymentInstrumentData.CardData.MaskedPAN,
                ResultCode = this.GetResultCode(adyenResponse.Result),
                VerificationMethod = this.GetVerificationMethod(paymentResult.AuthenticationMethod.Length == 0 ? string.Empty : paymentResult.AuthenticationMethod[0]),
            };

            // The breakdown object is always present; total and currency stay at their defaults
            // when AmountsResp is null.
            response.AmountBreakdown = new AmountBreakdown();
            if (paymentResult.AmountsResp != null)
            {
                response.AmountBreakdown.TotalAmount = paymentResult.AmountsResp.AuthorizedAmount;
                response.AmountBreakdown.CurrencyCode = CurrencyCodeService.Instance.GetCurrencyCode(paymentResult.AmountsResp.Currency);
            }

            // Tip and cashback are set only when the terminal sent a value, so an absent tip keeps
            // the default rather than being read as zero.
            if (paymentResult.AmountsResp?.TipAmount.HasValue ?? false)
                response.AmountBreakdown.TipAmount = paymentResult.AmountsResp.TipAmount.Value;

            if (paymentResult.AmountsResp?.CashBackAmount.HasValue ?? false)
                response.AmountBreakdown.CashbackAmount = paymentResult.AmountsResp.CashBackAmount.Value;
            
            if (!string.IsNullOrEmpty(paymentResult.PaymentInstrumentData.CardData.PaymentBrand))
                response.CardIssuer = paymentResult.PaymentInstrumentData.CardData.PaymentBrand;

            // Receipt index 1 is used for the customer and index 0 for the merchant; a reply with
            // fewer than two receipts throws IndexOutOfRangeException here.
            response.CustomerReceipt = this.CreateCustomerReceipt(paymentResponse.PaymentReceipt);
            response.MerchantReceipt = this.CreateMerchantReceipt(paymentResponse.PaymentReceipt);

            return response;
        }

        /// <summary>
        /// Any non-empty error condition counts as failed; for example null or "" gives Success and
        /// "Refusal" gives Failed.
        /// </summary>
        private AuthorizationStatus GetAuthStatus(string authStatus)
        {
            if (string.IsNullOrEmpty(authStatus))
            {
                return AuthorizationStatus.Success;
            }
            else
            {
                return AuthorizationStatus.Failed;
            }
        }

        /// <summary>
        /// Cancelled replies carry no amounts or receipts. Only the IDs, the type, the result and,
        /// when card data is present, the masked card number are filled in.
        /// </summary>
        private TransactionResponse ProcessCanceledTransactionResponse(PaymentResponse paymentResponse, TransactionType type)
        {
            var paymentResult = paymentResponse.PaymentResult;
            var saleData = paymentResponse.SaleData;
            var poiData = paymentResponse.POIData;
            var adyenResponse = paymentResponse.Response;

            TransactionResponse response = new TransactionResponse
            {
                AmountBreakdown = new AmountBreakdown() { },
                TransactionId = saleData.SaleTransactionID.TransactionID,
                EFTTransactionId = poiData.POITransactionID.TransactionID,
                TransactionType = String.IsNullOrEmpty(paymentResult.PaymentType) ? type : this.GetTransactionType(paymentResult.PaymentType),
                AuthorizationStatus = AuthorizationStatus.Cancelled,
                ResultCode = this.GetResultCode(adyenResponse.Result)
            };

            if (paymentResult.PaymentInstrumentData.CardData != null)
            {
                response.MaskedCardNumber = paymentResult.PaymentInstrumentData.CardData.MaskedPAN;
            }
            return response;
        }

        /// <summary>
        /// Void replies set only the EFT transaction ID, the type passed in and the result; the
        /// sale transaction ID and amounts stay empty.
        /// </summary>
        private TransactionResponse ProcessVoidResponse(ReversalResponse reversalResponse, TransactionType type)
        {
            var poiData = reversalResponse.POIData;
            var response = reversalResponse.Response;

            TransactionResponse eftResponse = new TransactionResponse
            {
                AmountBreakdown = new AmountBreakdown() { }
            };
            eftResponse.EFTTransactionId = poiData.POITransactionID.TransactionID;
            eftResponse.TransactionType = type;
            eftResponse.ResultCode = this.GetResultCode(response.Result);
            // Authorization follows the result code alone, so a "Success" result gives Success and
            // any other result gives Failed.
            eftResponse.AuthorizationStatus = eftResponse.ResultCode == ResultCode.Success ? AuthorizationStatus.Success : AuthorizationStatus.Failed;
            return eftResponse;
        }

        /// <summary>
        /// Compares case-insensitively through ToUpper: "refund" gives Refund, "Normal" or
        /// "PURCHASE" gives Purchase, and anything else gives NotAvailable. A null string throws.
        /// </summary>
        private TransactionType GetTransactionType(string type)
        {
            if (type.ToUpper().Equals("REFUND"))
            {
                return TransactionType.Refund;
            }
            else if (type.ToUpper().Equals("PURCHASE") || type.ToUpper().Equals("NORMAL"))
            {
                return TransactionType.Purchase;
            }
            else
            {
                return TransactionType.NotAvailable;
            }
        }

        /// <summary>
        /// Only "SUCCESS" in any letter case maps to Success; "Failure" and every unknown value map
        /// to Unsuccessful. A null string throws.
        /// </summary>
        private ResultCode GetResultCode(string code)
        {
            if (code.ToUpper().Equals("SUCCESS"))
            {
                return ResultCode.Success;
            }
            else if (code.ToUpper().Equals("FAILURE"))
            {
                return ResultCode.Unsuccessful;
            }
            else
            {
                return ResultCode.Unsuccessful;
            }
        }

        /// <summary>
        /// Case-insensitive: "OfflinePIN" gives PIN, "SignatureCapture" gives Signature, and
        /// anything else, including the empty string, gives None.
        /// </summary>
        private EFTVerificationMethod GetVerificationMethod(string method)
        {
            if (method.ToUpper().Equals("OFFLINEPIN"))
            {
                return EFTVerificationMethod.PIN;
            }
            else if (method.ToUpper().Equals("SIGNATURECAPTURE"))
            {
                return EFTVerificationMethod.Signature;
            }
            else
            {
                return EFTVerificationMethod.None;
            }
        }

        private Receipt CreateCustomerReceipt(PaymentReceipt[] adyenReceipt)
        {
            Logger.Log(LoggingLevel.Information, "CustomerReceipt:\n");
            return new Receipt(Receipt.ReceiptType.Customer) { Lines = this.CreateDefaultReceipt(adyenReceipt[1]) };
        }

        private Receipt CreateMerchantReceipt(PaymentReceipt[] adyenReceipt)
        {
            Logger.Log(LoggingLevel.Information, "MerchantReceipt:\n");
            return new Receipt(Receipt.ReceiptType.Merchant) { Lines = this.CreateDefaultReceipt(adyenReceipt[0]) };
        }

        /// <summary>
        /// Builds one ReceiptLine per OutputText entry, including entries with no name or value,
        /// which give an empty line. Any failure is wrapped in an EFTException.
        /// </summary>
        private List<ReceiptLine> CreateDefaultReceipt(PaymentReceipt adyenReceipt)
        {
            var lines = new List<ReceiptLine>();

            try
            {
                string receiptmessage = string.Empty;
                foreach (var outputText in adyenReceipt.OutputContent.OutputText)
                {
                    // Each entry is URL-decoded and then split on both '=' and '&', so the tokens
                    // alternate between keys and values: "name=Total&value=10.00" becomes name,
                    // Total, value, 10.00.
                    var splittedString = HttpUtility.UrlDecode(outputText.Text).Split(new char[] { '=', '&' });
                    var message = string.Empty;
                    for (int i = 0; i < splittedString.Length; i++)
                    {
                        switch (splittedString[i])
                        {
                            case "name":
                                // Consumes the next token as the line label. A "name" key as the
                                // last token makes the index run past the array and throws, which
                                // the catch wraps.
                                message = splittedString[++i];
                                break;
                            case "value":
                                // Example with width 20: name "Total" (5 characters) gives count
                                // 15, so "10.00" is padded to 15 characters and the line is
                                // exactly 20 characters. If the name is 20 characters or longer,
                                // count is 0 and the value is appended directly.
                                int count = Math.Max(0, receiptWidth - message.Length);
                                string value = splittedString[++i].PadLeft(count);
                                message += value;
                                break;
                        }
                    }
                    // Lines are also gathered into one string, so each receipt is logged as a
                    // single entry after the loop.
                    receiptmessage += message + "\n";
                    lines.Add(new ReceiptLine() { Line = message });
                }
                Logger.Log(LoggingLevel.Information, receiptmessage);
            }
            catch (Exception e)
            {
                // Any parsing error in a receipt is reported with the InvalidConnection code, and
                // the original exception is kept as the inner exception.
                throw new EFTException(EFTException.EFTErrorCode.InvalidConnection, "Could not parse receipt", e);
            }
            return lines;
        }
    }
}
