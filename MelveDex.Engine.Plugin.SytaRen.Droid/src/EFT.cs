using System;
using System.Collections.Generic;
using System.Text;
using MelveDex.Engine.Domain;
using MelveDex.Engine.Domain.EFT;
using Android.Content;
using Newtonsoft.Json;
using Android.Net;
using MelveDex.Engine.Domain.Services;
using Uri = Android.Net.Uri;

namespace MelveDex.Engine.Plugin.SytaRen.Droid
{
	/// <summary>
	/// The Intent-building methods return object, and every value they return is an Android Intent
	/// built from a pax: URI.
	/// </summary>
	public class EFT : IEFT, IPIS
    {
		/// <summary>
		/// Needs no setup, and the instance carries nothing between calls, so a shared instance and
		/// a fresh one behave the same.
		/// </summary>
		public EFT ()
        {

        }

        /// <summary>
        /// Validation runs before any URI is built, so a missing AmountBreakdown, TransactionId,
        /// application name or schema fails with an EFTArgumentException first. The method only
        /// builds the Intent; the caller must start it.
        /// </summary>
        public object GetPurchaseInitiationService(PurchaseRequest request, string applicationName, string schema)
        {
            try
            {
                Logger.Log(LoggingLevel.Information, "GetPurchaseIntent()");
                ValidateData (request, applicationName, schema);
                var baseBuilder = GetBaseBuilder(request.AmountBreakdown, request.TransactionId, applicationName, schema);
                // Adds paymentType=PAYMENT, taken from TransactionTypeToString, to the builder
                // that GetBaseBuilder returned. GetTransactionTypeFromLineValue maps the same word
                // back to Purchase.
                baseBuilder.Scheme("pax").Authority("payment").AppendQueryParameter("paymentType", TransactionTypeToString(TransactionType.Purchase));
                var intent = new Intent(Intent.ActionView, baseBuilder.Build());
                intent.SetFlags(ActivityFlags.NewTask);
                intent.SetFlags(ActivityFlags.ClearTask);
                return intent;
            }
            catch (EngineException ex)
            {
                // Errors the engine has already classified keep their type and code; only other
                // exceptions are wrapped, as GeneralFailure.
                Logger.Log(LoggingLevel.Error, "Failed to create purchase intent" + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create purchase intent" + ex.Message);
                throw new EFTException(EFTException.EFTErrorCode.GeneralFailure, "Failed to create purchase intent", ex);
            }
        }

        /// <summary>
        /// Follows the same steps as the purchase path, with paymentType REFUND; the refund's own
        /// TransactionId and AmountBreakdown must both be set.
        /// </summary>
        public object GetRefundInitiationService(RefundRequest request, string applicationName, string schema)
        {
            try
            {
                Logger.Log(LoggingLevel.Information, "GetRefundIntent()");
                ValidateData(request, applicationName, schema);
                var baseBuilder = GetBaseBuilder(request.AmountBreakdown, request.TransactionId, applicationName, schema);
                baseBuilder.Scheme("pax").Authority("payment").AppendQueryParameter("paymentType", TransactionTypeToString(TransactionType.Refund));
                var intent = new Intent(Intent.ActionView, baseBuilder.Build());
                intent.SetFlags(ActivityFlags.NewTask);
                intent.SetFlags(ActivityFlags.ClearTask);
                return intent;
            }
            catch (EngineException ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create refund intent" + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create refund intent" + ex.Message);
                throw new EFTException(EFTException.EFTErrorCode.GeneralFailure, "Failed to create refund intent", ex);
            }
        }

        /// <summary>
        /// Follows the same steps as the purchase path, with paymentType REVERSAL; the
        /// VoidRequest's amount and TransactionId go into the URI just as for a sale, so both are
        /// required.
        /// </summary>
        public object GetVoidInitiationService(VoidRequest request, string applicationName, string schema)
        {
            try
            {
                Logger.Log(LoggingLevel.Information, "GetVoidIntent()");
                ValidateData(request, applicationName, schema);
                var baseBuilder = GetBaseBuilder(request.AmountBreakdown, request.TransactionId, applicationName, schema);
                baseBuilder.Scheme("pax").Authority("payment").AppendQueryParameter("paymentType", TransactionTypeToString(TransactionType.Void));
                var intent = new Intent(Intent.ActionView, baseBuilder.Build());
                intent.SetFlags(ActivityFlags.NewTask);
                intent.SetFlags(ActivityFlags.ClearTask);
                return intent;
            }
            catch (EngineException ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create void intent" + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create void intent" + ex.Message);
                throw new EFTException(EFTException.EFTErrorCode.GeneralFailure, "Failed to create void intent", ex);
            }
        }

        public object GetLastTransaction(string applicationName, string schema)
        {
            try
            {
                Logger.Log(LoggingLevel.Information, "GetLastTransaction()");
                ValidateData(applicationName, schema);
                var serviceBuilder = GetServiceBuilder(applicationName, schema);
                // serviceOperation=LAST_PAYMENT_RESULT selects the operation; every other
                // parameter comes from GetServiceBuilder.
                serviceBuilder.Scheme("pax").Authority("service").AppendQueryParameter("serviceOperation", "LAST_PAYMENT_RESULT");
                var intent = new Intent(Intent.ActionView, serviceBuilder.Build());
                intent.SetFlags(ActivityFlags.NewTask);
                intent.SetFlags(ActivityFlags.ClearTask);
                return intent;
            }
            catch (EngineException ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to get last transaction" + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to get last transaction" + ex.Message);
                throw new EFTException(EFTException.EFTErrorCode.GeneralFailure, "Failed to get last transaction", ex);
            }
        }
            
        /// <summary>
        /// Builds the response in two passes. The query string gives the id, type, status and
        /// message, and then the JSON file, when GetJson reads one, overrides most of them. Both
        /// arguments arrive as object and must be an Intent and a Context.
        /// </summary>
        public TransactionResponse ProcessResponse(object intentObj, object contextObj)
        {
            try
            {
                Logger.Log(LoggingLevel.Information, "ProcessIntentResponse");
                Context context;
                Intent intent;
                // The type check comes first, so a wrong argument fails with this message instead
                // of failing later on a null.
                if (intentObj is Intent && contextObj is Context)
                {
                    context = contextObj as Context;
                    intent = intentObj as Intent;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "intent and context need to be of the type Intent and Context");
                    throw new EFTException(EFTException.EFTErrorCode.GeneralFailure, "intent and context need to be of the type Intent and Context");
                }
                // ProcessQuery also runs inside GetJson. The result kept here is the one returned;
                // the copy inside GetJson only decides whether the file is read.
                var finalResponse = ProcessQuery(intent);
                var json = GetJson(intent, context);
                // GetJson returns null when the query status is Cancelled or Unknown, so a result
                // of NOT_DEFINED or any unrecognised value ends here as Cancelled, not Unknown.
                if (json == null)
                {
                    finalResponse.AuthorizationStatus = AuthorizationStatus.Cancelled;
                }
                else
                {
                    // JSON values win: the TransactionId, EftMessage and AuthorizationStatus taken
                    // from the query are overwritten.
                    QueryAndJsonToResponse(ref finalResponse, json);
                }
                Logger.Log(LoggingLevel.Debug, finalResponse.ToString());
                return finalResponse;
            }
            catch (EngineException ex)
            {
                Logger.Log(LoggingLevel.Error, "Could not process the response: " + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Could not process the response: " + ex.Message);
                // Here unexpected failures are reported as InvalidParameter, whereas the request
                // builders use GeneralFailure.
                throw new EFTException(EFTException.EFTErrorCode.InvalidParameter, "Could not process the response", ex);
            }
        }

        /// <summary>
        /// Takes the type from the customer receipt text only and ignores paymentType in the query.
        /// With no JSON, which GetJson gives for a Cancelled or Unknown result, it answers
        /// Purchase.
        /// </summary>
        public TransactionType GetTransactionType(object intentObj, object contextObj)
        {
            try
            {
                Logger.Log(LoggingLevel.Information, "GetTransactionType");
                Context context;
                Intent intent;
                if (intentObj is Intent && contextObj is Context)
                {
                    context = contextObj as Context;
                    intent = intentObj as Intent;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "intent and context need to be of the type Intent and Context");
                    throw new EFTException(EFTException.EFTErrorCode.GeneralFailure, "intent and context need to be of the type Intent and Context");
                }

                var json = GetJson(intent, context);
                if(json == null)
                {
                    return TransactionType.Purchase;
                }

                // Uses the same CreateReceipt call as the customer receipt in
                // QueryAndJsonToResponse, so the lines scanned include the added CUSTOMER COPY
                // marker lines.
                var receipt = CreateReceipt(json.receipt, Receipt.ReceiptType.Customer);
                var transType = new TransactionType();
                // The first line that names a type wins: lines "SALE" and "REFUND 12.00" give
                // Refund. If there are lines but none matches, the last assignment leaves
                // NotAvailable; with no lines at all, the loop never runs and the enum's default
                // value is returned.
                foreach (var line in receipt.Lines)
                {
                    transType = GetTransactionTypeFromLineValue(line.Line);
                    if (!transType.Equals(TransactionType.NotAvailable))
                    {
                        break;
                    }
                }
                return transType;
            }
            catch (EngineException ex)
            {
                Logger.Log(LoggingLevel.Error, "Could not GetTransactionType: " + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Could notGetTransactionType: " + ex.Message);
                throw new EFTException(EFTException.EFTErrorCode.InvalidParameter, "Could not process the response", ex);
            }
        }


        /// <summary>
        /// Process the data from the query string
        /// callerTrxId
        /// result
        /// message
        /// </summary>
        /// <param name="intent">The intent.</param>
        /// <returns></returns>
        TransactionResponse ProcessQuery(Intent intent)
        {
            try
            {
                // intent.Data must be set; a null Data throws here and is reported as
                // DeviceVerificationFailure.
                var str = intent.Data.ToString();
                // Keeps the text after the first '?'. If there is no '?', IndexOf gives -1 and the
                // whole string is kept.
                str = str.Substring(str.IndexOf('?') + 1);
                Logger.Log(LoggingLevel.Debug, "Data: " + str);
                // Splitting on both '&' and '=' flattens the query into key, value, key, value.
                // Each piece is URL-decoded only after the split, so an encoded '&' or '=' inside
                // a value does not break the pairs. Example: callerTrxId=A1&result=APPROVED gives
                // [callerTrxId, A1, result, APPROVED].
                var allParts = Array.ConvertAll(str.Split(new[] { '&', '=' }), Uri.Decode);
                // Starts at NotAvailable so that a missing paymentType can be detected;
                // QueryAndJsonToResponse relies on this to fall back to other sources.
                var response = new TransactionResponse()
                {
                    AmountBreakdown = new AmountBreakdown(),
                    TransactionType = TransactionType.NotAvailable
                };

                // Keys match case-insensitively and the value is read from the next slot. A key
                // that is the last piece, as in "...&result", reads past the end and fails as
                // DeviceVerificationFailure. A repeated key overwrites the earlier one, except for
                // the message keys.
                for (var i = 0; i < allParts.Length; i++)
                {
                    var rowValue = allParts[i].ToLower();
                    if (rowValue.Equals("callertrxid"))
                    {
                        response.TransactionId = allParts[i + 1];
                    }
                    else if (rowValue.Equals("paymenttype"))
                    {
                        // The value is uppercased and matched by substring: PAYMENT gives
                        // Purchase, REFUND gives Refund and REVERSAL gives Void.
                        response.TransactionType = GetTransactionTypeFromLineValue(allParts[i + 1].ToUpper());
                    }
                    else if (rowValue.Equals("result"))
                    {
                        response.AuthorizationStatus = GetAuthorizationStatus(allParts[i + 1]);
                    }
                    else if (rowValue.Equals("message"))
                    {
                        // message and optMessage are appended to EftMessage in the order they
                        // appear, with no separator; message=Approved&optMessage=Thanks gives
                        // "ApprovedThanks".
                        response.EftMessage += allParts[i + 1];
                    }
                    else if (rowValue.Equals("optmessage"))
                    {
                        response.EftMessage += allParts[i + 1];
                    }
                }
                return response;
            }
            catch (EngineException ex)
            {
                Logger.Log(LoggingLevel.Error, "Could not ProcessQuery: " + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Could not ProcessQuery: " + ex.Message);
                throw new EFTException(EFTException.EFTErrorCode.DeviceVerificationFailure, "Could not process the response from SytaRen query", ex);
            }
        }

        /// <summary>
        /// Creates the base builder for all query types
        /// </summary>
        /// <returns>The builder.</returns>
        Uri.Builder GetBaseBuilder(AmountBreakdown amountBreakdown, string transactionId, string applicationName, string schema)
        {
            try
            {
                // This second URI holds only the caller's schema and is passed as a string in the
                // uri parameter.
                var uri = new Uri.Builder();
                uri.Scheme(schema);


                // The amount is sent in hundredths as a whole number, and the cast drops any
                // remaining fraction: a TotalAmount of 12.50 becomes 1250.
                int totalAmount = (int)(amountBreakdown.TotalAmount * 100);
                var data = new Uri.Builder();
                // callerTrxId carries the engine's transaction id, and ProcessQuery looks for the
                // same key in the reply. confirmOperation and receiptByEcr are fixed at false and
                // true for every request.
                data.Scheme("pax").Authority("payment").AppendQueryParameter("callerPackage", applicationName)
                        .AppendQueryParameter("amount", totalAmount.ToString()).AppendQueryParameter("callerTrxId", transactionId)
                        .AppendQueryParameter("confirmOperation", "false").AppendQueryParameter("receiptByEcr", "true")
                        .AppendQueryParameter("uri", uri.Build().ToString());


                Logger.Log(LoggingLevel.Trace, "[Builder] " + data.ToString());
                return data;
            }
            catch (EngineException ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create the base builder" + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create the base builder" + ex.Message);
                throw new EFTException(EFTException.EFTErrorCode.InvalidParameter, "Failed to create the base builder", ex);
            }
        }

        Uri.Builder GetServiceBuilder(string applicationName, string schema)
        {
            try
            {
                var uri = new Uri.Builder();
                uri.Scheme(schema);

                var data = new Uri.Builder();
                data.Scheme("pax").Authority("service").AppendQueryParameter("callerPackage", applicationName)
                        .AppendQueryParameter("uri", uri.Build().ToString());
                return data;
            }
            catch (EngineException ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create the service builder" + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Failed to create the service builder" + ex.Message);
                throw new EFTException(EFTException.EFTErrorCode.InvalidParameter, "Failed to create the base builder", ex);
            }
        }

        /// <summary>
        /// Checks in a fixed order and throws on the first failure: AmountBreakdown, then
        /// TransactionId, then the application id and schema. Passing these checks lets
        /// GetBaseBuilder read TotalAmount without its own null check. The amount's value is not
        /// checked, so a zero total passes.
        /// </summary>
        void ValidateData(BaseRequest request, string applicationId, string schema)
        {
            if (request.AmountBreakdown == null)
            {
                Logger.Log(LoggingLevel.Error, "Invalid data:AmountBreakdown can't be null");
                throw new EFTArgumentException(EFTException.EFTErrorCode.BadParameterValue, ParamName.AmountBreakdown, "AmountBreakdown can't be null");
            }
            else if (string.IsNullOrEmpty(request.TransactionId))
            {
                Logger.Log(LoggingLevel.Error, "Invalid data: TransactionId can't be null or empty");
                throw new EFTArgumentException(EFTException.EFTErrorCode.BadParameterValue, ParamName.TransactionId, "TransactionId can't be null or empty");
            }
            ValidateData(applicationId, schema);

        }

        /// <summary>
        /// Empty strings are rejected like null, but whitespace-only values pass.
        /// </summary>
        void ValidateData(string applicationId, string schema)
        {
            if (string.IsNullOrEmpty(applicationId))
            {
                Logger.Log(LoggingLevel.Error, "Invalid data: ApplicationId can't be null or empty");
                throw new EFTArgumentException(EFTException.EFTErrorCode.BadParameterValue, ParamName.ApplicationId, "ApplicationId can't be null or empty");
            }
            else if (string.IsNullOrEmpty(schema))
            {
                Logger.Log(LoggingLevel.Error, "Invalid data: Schema can't be null or empty");
                throw new EFTArgumentException(EFTException.EFTErrorCode.BadParameterValue, ParamName.Schema, "Schema can't be null or empty");

            }
        }

        /// <summary>
        /// Goes trough the json and query at adds data to the response
        /// </summary>
        /// <param name="finalResponse">Final response.</param>
        /// <param name="json">Json.</param>
        void QueryAndJsonToResponse(ref TransactionResponse finalResponse, JsonPurchaseResponse json)
        {
            // ProcessResponse already checks for null; this guard leaves the response unchanged if
            // the method is called with no JSON.
            if (json == null)
            {
                return;
            }
            // Divides by 100, reversing the hundredths used when the request was built.
            finalResponse.AmountBreakdown.TotalAmount = json.amount / 100;
            // Both ids come from the JSON callerTrxId and replace the id taken from the query.
            finalResponse.TransactionId = json.callerTrxId;
            finalResponse.EFTTransactionId = json.callerTrxId;
            finalResponse.MaskedCardNumber = json.maskedPan;
            // The operation text replaces any message collected from the query and is reused below
            // as a source for the transaction type.
            finalResponse.EftMessage = json.operation;
            // Only an exact "MasterCard" label gives MasterCard; any other label, or none, is
            // reported as VISA.
            finalResponse.TenderType = GetTenderType(json.applicationLabel);
            finalResponse.AuthorizationStatus = GetAuthorizationStatus(json.result);

            // authorizationCode is checked only when result mapped to Unknown (NOT_DEFINED or an
            // unrecognised value); HOSTOK then gives Success and anything else
            // DevicesUnexpectedInput. Any recognised result, DECLINED and CANCELLED included, sets
            // ResultCode.Success.
            if (finalResponse.AuthorizationStatus.Equals(AuthorizationStatus.Unknown))
            {
                finalResponse.ResultCode = GetResultCode(json.authorizationCode);
            }
            else
            {
                finalResponse.ResultCode = ResultCode.Success;
            }
            finalResponse.VerificationMethod = GetVerificationMethod(json.cardInputType);
            // Both receipts come from the same text; they differ only in the CUSTOMER/MERCHANT
            // wording and the extra lines added to the customer copy.
            finalResponse.CustomerReceipt = CreateReceipt(json.receipt, Receipt.ReceiptType.Customer);
            finalResponse.MerchantReceipt = CreateReceipt(json.receipt, Receipt.ReceiptType.Merchant);

            // The type is filled in order: paymentType from the query, then the JSON operation
            // text, then the first customer receipt line that names a type. For example, operation
            // "REVERSAL" gives Void without reading the receipt.
            if (finalResponse.TransactionType.Equals(TransactionType.NotAvailable) || finalResponse == null)
            {
                finalResponse.TransactionType = GetTransactionTypeFromLineValue(json.operation);
            }

            // Scans from the top and stops at the first line that maps to a type; if none does,
            // the type stays NotAvailable.
            if (finalResponse.TransactionType.Equals(TransactionType.NotAvailable) && finalResponse.CustomerReceipt != null)
            {
                foreach (var line in finalResponse.CustomerReceipt.Lines)
                {
                    var transType = GetTransactionTypeFromLineValue(line.Line);
                    if (!transType.Equals(TransactionType.NotAvailable))
                    {
                        finalResponse.TransactionType = transType;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the JSON receipt on '\n' and gives each line a size and weight; a null receipt
        /// gives an empty Receipt of the requested type. The checks form an else-if chain, so a
        /// line gets at most one of: bold for a transaction word, bold for AMOUNT or TRANSACTION
        /// DECLINED, Medium size when long, or the CUSTOMER-to-MERCHANT swap.
        /// </summary>
        Receipt CreateReceipt(string jsonReceipt, Receipt.ReceiptType type)
        {
            var receipt = new Receipt(type);
            if (jsonReceipt != null)
            {
                var lines = jsonReceipt.Split('\n');

                foreach (var s in lines)
                {
                    var line = s;
                    // A line longer than this drops from Large to Medium only when no keyword rule
                    // matched first; a 30-character line containing PURCHASE stays Large and bold.
                    var charLimit = 25;
                    var textSize = TextSize.Large;
                    var textWeight = TextWeight.Normal;

                    if (s.Contains("PURCHASE") || s.Contains("VOID") || s.Contains("REFUND") || s.Contains("REVERSE"))
                    {
                        textWeight = TextWeight.Bold;
                    }
                    else if (s.Contains("AMOUNT") || s.Contains("TRANSACTION DECLINED"))
                    {
                        textWeight = TextWeight.Bold;
                    }
                    else if (s.Length > charLimit)
                    {
                        textSize = TextSize.Medium;
                    }
                    else if (s.Contains("CUSTOMER COPY") && type.Equals(Receipt.ReceiptType.Merchant))
                    {
                        // The swap happens only on the merchant copy, and only for a line of at
                        // most 25 characters that no keyword matched: "--- CUSTOMER COPY ---" (21
                        // characters) becomes "--- MERCHANT COPY ---".
                        line = s.Replace("CUSTOMER", "MERCHANT");
                    }

                    // On the customer copy, each line containing AMOUNT is followed by a blank
                    // line and a normal-weight "--- CUSTOMER COPY ---" marker, all in the amount
                    // line's size. "AMOUNT 12.50" therefore yields three lines: the bold amount, a
                    // line holding only a newline, then the marker.
                    if (type.Equals(Receipt.ReceiptType.Customer) && s.Contains("AMOUNT"))
                    {
                        var extraWeight = TextWeight.Normal;
                        var extraLine = "--- CUSTOMER COPY ---";

                        receipt.Lines.Add(new ReceiptLine()
                        {
                            Line = line,
                            TextSize = textSize,
                            TextWeight = textWeight
                        });
                        receipt.Lines.Add(new ReceiptLine()
                        {
                            Line = string.Empty + "\n",
                            TextSize = textSize,
                            TextWeight = textWeight
                        });
                        receipt.Lines.Add(new ReceiptLine()
                        {
                            Line = extraLine,
                            TextSize = textSize,
                            TextWeight = extraWeight
                        });
                    }
                    else
                    {
                        receipt.Lines.Add(new ReceiptLine()
                        {
                            Line = line,
                            TextSize = textSize,
                            TextWeight = textWeight
                        });
                    }
                }
            }
            return receipt;
        }

        string ReceiptLineParser(string[] splitString, int lineLength, int multiply)
        {
            var line = string.Empty;
            var spaces = string.Empty;
            var amountOfChars = 0;

            var lineParts = new List<string>();
            foreach (var part in splitString)
            {
                if (part.Trim().Length > 0)
                {
                    lineParts.Add(part);
                    amountOfChars += part.Length;
                }
            }

            var extraSpaces = lineLength - amountOfChars;

            if (extraSpaces > 5 && splitString.Length <= 2)
            {
                multiply++;
            }

            if (lineParts.Count == 1)
            {
                line = lineParts[0];
            }

            else if (lineParts.Count == 2)
            {
                line = lineParts[0] + spaces.PadLeft(extraSpaces * multiply) + lineParts[1];
            }

            else if (lineParts.Count == 3)
            {
                if (extraSpaces <= 3)
                {
                    extraSpaces = 1;
                }
                else
                {
                    extraSpaces = extraSpaces - 3;
                }

                if (lineParts[0].Contains("AMOUNT"))
                {
                    line = lineParts[0] + " " + lineParts[1] + spaces.PadLeft(extraSpaces * multiply) + lineParts[2];
                }
                else
                {
                    line = lineParts[0] + spaces.PadLeft(extraSpaces * multiply) + lineParts[1] + " " + lineParts[2];
                }
            }
            else if (lineParts.Count == 4)
            {
                if (extraSpaces <= 3)
                {
                    extraSpaces = 1;
                }
                else
                {
                    extraSpaces = extraSpaces - 3;
                }

                line = lineParts[0] + " " + lineParts[1] + spaces.PadLeft(extraSpaces*multiply) + lineParts[2] + " " + lineParts[3];
            }
            else
            {
                foreach (var l in lineParts)
                {
                    line += l + " ";
                }
            }

            return line;
        }


        /// <summary>
        /// Gives the paymentType word for the URI. Any type other than these three throws
        /// EFTArgumentException with ParamName.RequestType, which the calling builder rethrows or
        /// wraps.
        /// </summary>
        string TransactionTypeToString(TransactionType type)
        {
            switch(type)
            {
                case TransactionType.Purchase:
                    return "PAYMENT";
                case TransactionType.Refund:
                    return "REFUND";
                case TransactionType.Void:
                    return "REVERSAL";
                default:
                    Logger.Log(LoggingLevel.Error, "ArgumentException: TransactionType \"" + type.ToString() + "\" is not supported in SytaRen.droid");
                    throw new EFTArgumentException(EFTException.EFTErrorCode.BadParameterValue, ParamName.RequestType, "TransactionType \"" + type.ToString() + "\" is not supported in SytaRen.droid");
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "Mastercard" or "MASTERCARD" also falls
        /// to VISA.
        /// </summary>
        TenderType GetTenderType(string applicationLabel)
        {
            if (applicationLabel == "MasterCard")
            {
                return TenderType.MasterCard;
            }
            else
            {
                return TenderType.VISA;
            }

        }

        /// <summary>
        /// Matches the payment app's result words exactly and case-sensitively; lowercase
        /// "approved", null or any other value gives Unknown, just as NOT_DEFINED does.
        /// </summary>
        AuthorizationStatus GetAuthorizationStatus(string resultCode)
        {
            switch (resultCode)
            {
                case "DECLINED":
                    return AuthorizationStatus.Failed;
                case "APPROVED":
                    return AuthorizationStatus.Success;
                case "CANCELLED":
                    return AuthorizationStatus.Cancelled;
                case "NOT_DEFINED":
                    return AuthorizationStatus.Unknown;
                default:
                    return AuthorizationStatus.Unknown;
            }
        }

        /// <summary>
        /// The comparison is exact, so only HOSTOK counts as Success.
        /// </summary>
        ResultCode GetResultCode(string authorizationCode)
        {
            if (authorizationCode == "HOSTOK")
            {
                return ResultCode.Success;
            }
            else
            {
                return ResultCode.DevicesUnexpectedInput;
            }
        }

        /// <summary>
        /// The comparison is exact, so "icc" or null give NotAvailable.
        /// </summary>
        EFTVerificationMethod GetVerificationMethod(string inputType)
        {
            if (inputType == "ICC")
            {
                return EFTVerificationMethod.ChipCard;
            }
            else
            {
                return EFTVerificationMethod.NotAvailable;
            }

        }

        /// <summary>
        /// Uppercases the text, then tests substrings in a fixed order, so the first group that
        /// matches wins: a line containing both PURCHASE and REFUND gives Purchase, and
        /// "PREPAYMENT" also gives Purchase. A null value throws, and every caller in this class
        /// wraps that exception.
        /// </summary>
        TransactionType GetTransactionTypeFromLineValue(string lineValue)
        {
            lineValue = lineValue.ToUpper();
            if (lineValue.Contains("PAYMENT") || lineValue.Contains("PURCHASE"))
            {
                return TransactionType.Purchase;
            }
            else if (lineValue.Contains("REFUND"))
            {
                return TransactionType.Refund;
            }
            else if (lineValue.Contains("REVERSAL") || lineValue.ToUpper().Contains("VOID"))
            {
                return TransactionType.Void;
            }
            return TransactionType.NotAvailable;
        }

        /// <summary>
        /// Re-parses the query and returns null, without opening any file, when the status is
        /// Cancelled or Unknown. Otherwise it reads the content URI named by the extendedUri extra
        /// through the ContentResolver and deserializes it.
        /// </summary>
        JsonPurchaseResponse GetJson(Intent intent, Context context)
        {
            var json = string.Empty;
            try
            {
                var responseQuery = ProcessQuery(intent);
                if(responseQuery.AuthorizationStatus == AuthorizationStatus.Cancelled || responseQuery.AuthorizationStatus == AuthorizationStatus.Unknown)
                {
                    return null;
                }

                // If the extra or the Extras bundle is missing, the catch below handles the
                // failure; the extra's string form is parsed back into a Uri before opening.
                var resultFileValue = intent.Extras.GetParcelable("extendedUri");
                var uri = Uri.Parse(resultFileValue.ToString());
                // Opened read-only, and the using block closes the ParcelFileDescriptor once the
                // bytes are copied.
                using (var pfd = context.ContentResolver.OpenFileDescriptor(uri, "r"))
                {
                    var fd = new Java.IO.FileInputStream(pfd.FileDescriptor);
                    var size = fd.Available();
                    // Available() is only an estimate, so the buffer is at least 4096 bytes and
                    // the loop reads until Read reports no more data instead of trusting that
                    // size.
                    var buffer = new byte[Math.Max(size, 4096)];
                    var content = new System.IO.MemoryStream();
                    int read;
                    while ((read = fd.Read(buffer)) > 0)
                        content.Write(buffer, 0, read);
                    json = System.Text.Encoding.Default.GetString(content.ToArray());
                }

                // An empty file is an error, not a cancellation, unlike the null returned above
                // for Cancelled or Unknown results.
                if (!string.IsNullOrEmpty(json))
                {
                    Logger.Log(LoggingLevel.Debug, json);
                    return ParseJson(json); 
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Content from PAX is empty");
                    throw new EFTException(EFTException.EFTErrorCode.DeviceVerificationFailure, "Content from PAX is empty");
                }
            }
            catch (Exception ex)
            {
                // This catch also receives the empty-content and parse errors thrown above and any
                // error from ProcessQuery, and rewraps them all as GeneralFailure with the first
                // exception inside.
                Logger.Log(LoggingLevel.Error, "Could not read file from Pax");
                throw new EFTException(EFTException.EFTErrorCode.GeneralFailure, "Could not read file from Pax", ex);
            }
        }
        /// <summary>
        /// A malformed document throws DeviceVerificationFailure, which GetJson rewraps. A document
        /// that is just null deserializes to null, and ProcessResponse then reports Cancelled.
        /// </summary>
        JsonPurchaseResponse ParseJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<JsonPurchaseResponse>(json);
            }
            catch (Exception ex)
            {
                Logger.Log(LoggingLevel.Error, "Could not parse json from PAX");
                throw new EFTException(EFTException.EFTErrorCode.DeviceVerificationFailure, "Could not parse json from PAX", ex);
            }
        }

       
    }
}
