/*
 * Base class for the screen models. It holds the Android context and an optional refresh listener,
 * and offers helpers for broadcasts, a busy indicator, toasts and OK-only alert dialogs. Its main
 * job is error handling. HandleUIException and HandleUIExceptionAsync unwrap an AggregateException
 * and write the message and stack trace to the app log. They then start a fire-and-forget save to
 * the local log database through LogError, map the exception to a localized string with
 * GetExceptionErrorMessage and its two code-table helpers, and show that string unless alerts are
 * suppressed. Subclasses call these handlers from their catch blocks and can use the returned
 * text.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using Android.Support.V7.App;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Domain.DataModel.Pos.DTO;
using LSRetail.Omni.Domain.DataModel.Pos.Payments.Exception;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using LSRetail.Omni.Domain.Services.Pos.Log;
using Presentation.Activities.Base;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Exception = System.Exception;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Log;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.EFT;

namespace Presentation.Models
{
    public class BaseModel
    {
        /// <summary>
        /// Created on the first LogError call and reused after that, so models that never log an
        /// error never build a LogService.
        /// </summary>
        private LogService logService;

        /// <summary>
        /// When false, both exception handlers skip the alert but still log the error and return
        /// the message text.
        /// </summary>
        private readonly bool showErrors;

        protected readonly Context Context;
        /// <summary>
        /// Optional; it stays null when the model was built without a listener.
        /// </summary>
        protected readonly IRefreshListener RefreshListener;

        /// <summary>
        /// With the defaults there is no refresh listener and errors are shown as dialogs.
        /// </summary>
        public BaseModel(Context context, IRefreshListener refreshListener = null, bool showErrors = true)
        {
            Context = context;
            RefreshListener = refreshListener;

            this.showErrors = showErrors;
        }

        protected void SendBroadcast(string action)
        {
            BroadcastUtils.SendBroadcast(Context, action);
        }

        /// <summary>
        /// Forwards show/hide to the listener and does nothing when no listener was given, so
        /// callers need no null check.
        /// </summary>
        protected void ShowIndicator(bool show)
        {
            if (RefreshListener != null)
            {
                RefreshListener.ShowIndicator(show);
            }
        }

        public void ShowToast(int messageId)
        {
            Toast.MakeText(Context, messageId, ToastLength.Short).Show();
        }

        public void ShowToast(string message)
        {
            Toast.MakeText(Context, message, ToastLength.Short).Show();
        }

        /// <summary>
        /// Shows an OK-only alert, but only when Context is a PosActivity; otherwise it returns
        /// without showing anything and onPositiveClicked never runs. The builder is created inside
        /// RunOnUiThread, so this can be called from a background continuation.
        /// </summary>
        public void ShowDialog(int messageId, Action onPositiveClicked = null)
        {
            if (Context is PosActivity)
            {
                (Context as PosActivity).RunOnUiThread(() =>
                {
                    var builder = new AlertDialog.Builder(Context);

                    builder.SetMessage(messageId);
                    // The callback is optional and fires only when OK is tapped.
                    builder.SetPositiveButton(Resource.String.alert_ok, (sender, args) =>
                    {
                        if (onPositiveClicked != null)
                            onPositiveClicked();
                    });
                    builder.Show();
                });
            }
        }

        /// <summary>
        /// Same behaviour for literal text; HandleUIException shows its alerts through this
        /// overload.
        /// </summary>
        public void ShowDialog(string message, Action onPositiveClicked = null)
        {
            if (Context is PosActivity)
            {
                (Context as PosActivity).RunOnUiThread(() =>
                {
                    var builder = new AlertDialog.Builder(Context);

                    builder.SetMessage(message);
                    builder.SetPositiveButton(Resource.String.alert_ok, (sender, args) =>
                    {
                        if (onPositiveClicked != null)
                            onPositiveClicked();
                    });
                    builder.Show();
                });
            }
        }

        /// <summary>
        /// Unlike ShowDialog, there is no PosActivity check and no RunOnUiThread. The method
        /// finishes when the Task returned by AsyncDialog.Show finishes, so callers can await it
        /// before they continue.
        /// </summary>
        public async Task ShowDialogAsync(int messageId)
        {
            AsyncDialog dialog = new AsyncDialog(Context);
            dialog.SetMessage(messageId);
            dialog.SetPositiveButton(Resource.String.alert_ok);

            await dialog.Show();
        }

        public async Task ShowDialogAsync(string message)
        {
            AsyncDialog dialog = new AsyncDialog(Context);
            dialog.SetMessage(message);
            dialog.SetPositiveButton(Resource.String.alert_ok);

            await dialog.Show();
        }

        /// <summary>
        /// Unwraps one level, and only for AggregateException, by returning its InnerException (the
        /// first inner exception). For example, a Task failure wrapping a POSSQLException yields
        /// the POSSQLException. An AggregateException nested inside another stays wrapped, and any
        /// other type is returned unchanged.
        /// </summary>
        protected Exception GetInnerException(Exception exception)
        {
            if (exception is AggregateException)
            {
                return exception.InnerException;
            }
            return exception;
        }

        /// <summary>
        /// Returns the message whether or not it is shown. A non-null userMessage replaces the
        /// mapped text and skips GetExceptionErrorMessage completely, including its step that marks
        /// the server connection as down. onPositiveClicked runs only if the dialog is actually
        /// shown: displayAlert and showErrors are true and Context is a PosActivity.
        /// </summary>
        public string HandleUIException(Exception ex, bool displayAlert = true, string userMessage = null, Action onPositiveClicked = null)
        {
            ex = GetInnerException(ex);

            LogUtils.Log(ex.Message);
            LogUtils.Log(ex.StackTrace);

            string errorMessage = "";
            if (userMessage != null)
                errorMessage = userMessage;
            else
                errorMessage = GetExceptionErrorMessage(Context, ex);

            // LogError is async void, so this call returns at once; the database write goes on in
            // the background and its failures are swallowed.
            LogError(ex);
            if (displayAlert && showErrors)
                ShowDialog(errorMessage, onPositiveClicked);

            return errorMessage;
        }

        /// <summary>
        /// Async variant with no userMessage or callback. It awaits ShowDialogAsync, so the
        /// returned task completes only after the dialog's task completes, and it does not need a
        /// PosActivity context.
        /// </summary>
        public async Task<string> HandleUIExceptionAsync(Exception ex, bool displayAlert = true)
        {
            ex = GetInnerException(ex);

            LogUtils.Log(ex.Message);
            LogUtils.Log(ex.StackTrace);

            string msg = "";
            msg = GetExceptionErrorMessage(Context, ex);

            LogError(ex);
            if (displayAlert && showErrors)
                await ShowDialogAsync(msg);

            return msg;
        }

        /// <summary>
        /// async void: callers cannot await the save or observe its errors. The stored text is the
        /// optional prefix, a newline, then the exception message. For example, message "Saving"
        /// and exception text "Timeout" give "Saving\nTimeout", while an empty message stores only
        /// "Timeout". The record is saved as an Application log at Debug level with the stack
        /// trace.
        /// </summary>
        public async void LogError(Exception exception, string message = "")
        {
            if (logService == null)
            {
                // This creation step is outside the try block, so only failures from building the
                // message and saving it are swallowed.
                logService = new LogService(new LogRepository());
            }

            try
            {
                string eMessage = string.Empty;
                if (!string.IsNullOrEmpty(message))
                {
                    eMessage += message + Environment.NewLine;
                }
                eMessage += exception.Message;

                //Log to database as low priority
                await logService.SaveAsync(new LSRetail.Omni.Domain.DataModel.Pos.Log.Log()
                {
                    LogType = LSRetail.Omni.Domain.DataModel.Pos.Log.LogType.Application,
                    LogLevel = LSRetail.Omni.Domain.DataModel.Pos.Log.LogLevel.Debug,
                    Message = eMessage,
                    Stacktrace = exception.StackTrace
                });
            }
            catch (Exception)
            {
                //Ignore this as it is not that important fail 
            }
        }

        /// <summary>
        /// The type checks run from top to bottom and the first match decides the message. Any
        /// other type, and any unlisted code inside the EA and EFT switches, falls back to
        /// ex_generic. For example, a UIException with ItemBlocked becomes ex_ui_item_blocked
        /// through GetUIErrorMessage.
        /// </summary>
        private static string GetExceptionErrorMessage(Context context, Exception ex)
        {
            if (ex is UndertenderingNotAllowedException)
            {
                return context.Resources.GetString(Resource.String.ex_undertendering_not_allowed);
            }
            if (ex is OvertenderingNotAllowedException)
            {
                return context.Resources.GetString(Resource.String.ex_overtendering_not_allowed);
            }
            if (ex is OvertenderingExceedsAllowedLimitException)
            {
                return context.Resources.GetString(Resource.String.ex_overtendering_exceeds_allowed_limit);
            }
            if (ex is SuspendedTransactionNotFoundException)
            {
                return context.Resources.GetString(Resource.String.ex_suspended_transaction_not_found);
            }
            if (ex is UIException)
            {
                var specEx = (UIException)ex;

                return GetUIErrorMessage(context, specEx.ErrorMsgCode);
            }
            // The status code is turned into text by GetSQLStatusCodeMessage.
            if (ex is POSSQLException)
            {
                var specEx = (POSSQLException)ex;

                return GetSQLStatusCodeMessage(context, specEx.StatusCode);
            }
            if (ex is LSOmniException)
            {
                // Side effect: for ServerConfigurationError this marks the network manager as
                // disconnected, with ServerConnection as the source, before it returns the
                // retail-server settings message. Every other LSOmniException status gives the
                // generic text.
                if (((LSOmniException)ex).StatusCode == StatusCode.ServerConfigurationError)
                {
                    AppData.NetworkManagerGetCurrent(context).SetConnectionStatus(false, NetworkChangeSource.ServerConnection);
                    return context.Resources.GetString(Resource.String.ex_central_settings_retail_server);
                }

                return context.Resources.GetString(Resource.String.ex_generic);
            }
            if (ex is EAException)
            {
                var exception = ex as EAException;
                switch (exception.ErrorCode)
                {
                    // Both connection failures share the device-not-connected message.
                    case EAException.EAErrorCode.ErrorConnectingToDevice:
                    case EAException.EAErrorCode.DeviceNotConnected:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_device_not_connected);
                        }
                    case EAException.EAErrorCode.AssociationCancelled:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_association_cancelled);
                        }
                    case EAException.EAErrorCode.AssociationError:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_association_error);
                        }
                    // An invalid payment type and a failed payment response share one message.
                    case EAException.EAErrorCode.InvalidPaymentTypeWhileCreatingDevice:
                    case EAException.EAErrorCode.FailedPaymentResponse:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_invalid_payment_type);
                        }
                    case EAException.EAErrorCode.InvalidFailedResponse:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_invalid_failed_response);
                        }
                    case EAException.EAErrorCode.IncorrectPINError:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_incorrect_pin_error);
                        }
                    case EAException.EAErrorCode.InvalidOperation:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_invalid_operation);
                        }
                    case EAException.EAErrorCode.TransactionDenied:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_transaction_denied);
                        }
                    case EAException.EAErrorCode.OperationNotMatchingDeviceProtocol:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_invalid_device_protocol);
                        }
                    case EAException.EAErrorCode.DeviceRejectedRequest:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_device_rejected_request);
                        }
                    case EAException.EAErrorCode.InconsistentResponseFromPaymentTypeDriverInvolved:
                        {
                            return context.Resources.GetString(Resource.String.ex_eft_inconsistent_response);
                        }
                    default:
                        {
                            return context.Resources.GetString(Resource.String.ex_generic);
                        }
                }
            }

            // EFTException codes are mapped to messages in the same way, with ex_generic for
            // unlisted codes.
            if (ex is EFTException)
            {
                var exception = ex as EFTException;
                switch (exception.ErrorCode)
                {
                    case EFTException.EFTErrorCode.CommunicatingWithEnquirer:
                        return context.Resources.GetString(Resource.String.ex_eft_communication_error);
                    case EFTException.EFTErrorCode.DevicePaymentFailed:
                        return context.Resources.GetString(Resource.String.ex_eft_device_payment_failed);
                    case EFTException.EFTErrorCode.ApplicationPaymentFailed:
                        return context.Resources.GetString(Resource.String.ex_eft_application_payment_failed);
                    case EFTException.EFTErrorCode.PaymentCancelled:
                        return context.Resources.GetString(Resource.String.ex_eft_payment_cancelled_by_user);
                    case EFTException.EFTErrorCode.PinBlockRequested:
                        return context.Resources.GetString(Resource.String.ex_eft_pin_block_requested);                    
                    case EFTException.EFTErrorCode.SignatureMismatch:
                        return context.Resources.GetString(Resource.String.ex_eft_signature_mismatch);
                    default:
                        return context.Resources.GetString(Resource.String.ex_generic);
                }
            }

            return context.Resources.GetString(Resource.String.ex_generic);                
        }

        /// <summary>
        /// Maps a UIErrorMsgCode to a resource string. NoInternetConnection and any unlisted code
        /// map to the generic text rather than a dedicated string.
        /// </summary>
        private static string GetUIErrorMessage(Context context, UIErrorMsgCode errorCode)
        {
            var retVal = string.Empty;

            switch (errorCode)
            {
                case UIErrorMsgCode.ItemNotFound:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_item_not_found);
                    break;
                case UIErrorMsgCode.ItemBlocked:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_item_blocked);
                    break;
                case UIErrorMsgCode.NoInternetConnection:
                    retVal = context.Resources.GetString(Resource.String.ex_generic);
                    break;
                case UIErrorMsgCode.POSIsOffline:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_pos_is_offline);
                    break;
                case UIErrorMsgCode.LinkToItemNavFailed:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_link_to_item_nav_failed);
                    break;
                case UIErrorMsgCode.LinkToItemSizeNavFailed:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_link_to_item_size_nav_failed);
                    break;
                case UIErrorMsgCode.LinkToItemColorNavFailed:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_link_to_item_color_nav_failed);
                    break;
                case UIErrorMsgCode.LinkToItemStyleNavFailed:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_link_to_item_style_nav_failed);
                    break;
                case UIErrorMsgCode.CentralTransactionNotFound:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_central_transaction_not_found);
                    break;
                case UIErrorMsgCode.MobileUserCreationFailed:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_mobile_user_creation_failed);
                    break;
                case UIErrorMsgCode.MobileUserRetrieveFailed:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_mobile_user_retrieve_failed);
                    break;
                case UIErrorMsgCode.InvalidBarcode:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_invalid_barcode);
                    break;
                case UIErrorMsgCode.ReturnTransactionNotFound:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_return_transaction_not_found);
                    break;
                case UIErrorMsgCode.SaveToNavisionFailed:
                    retVal = context.Resources.GetString(Resource.String.ex_ui_save_to_nav_failed);
                    break;
                default:
                    retVal = context.Resources.GetString(Resource.String.ex_generic);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Maps a SQLStatusCode to a resource string. ErrorTransactionSave, TransactionNotSaved and
        /// unlisted codes map to the generic text, and RecordExists maps to the
        /// trade_chequeId_exists string.
        /// </summary>
        private static string GetSQLStatusCodeMessage(Context context, SQLStatusCode statusCode)
        {
            var retVal = string.Empty;
            switch (statusCode)
            {
                case SQLStatusCode.ErrorGetItem:
                    retVal = context.Resources.GetString(Resource.String.sqlex_error_get_item);
                    break;
                case SQLStatusCode.ErrorNotFound:
                    retVal = context.Resources.GetString(Resource.String.item_not_found);
                    break;
                case SQLStatusCode.ErrorServiceType:
                    retVal = context.Resources.GetString(Resource.String.service_type_error);
                    break;
                case SQLStatusCode.ErrorTransactionSave:
                    retVal = context.Resources.GetString(Resource.String.ex_generic);
                    break;
                case SQLStatusCode.ItemOnOrderFileNotPresent:
                    retVal = context.Resources.GetString(Resource.String.sqlex_item_on_order_not_present);
                    break;
                case SQLStatusCode.ItemOnOrderLineNotFound:
                    retVal = context.Resources.GetString(Resource.String.item_on_order_not_present);
                    break;
                case SQLStatusCode.RecordExists:
                    retVal = context.Resources.GetString(Resource.String.trade_chequeId_exists);
                    break;
                case SQLStatusCode.RecordNotFound:
                    retVal = context.Resources.GetString(Resource.String.sqlex_record_not_found);
                    break;
                case SQLStatusCode.TransactionNotFound:
                    retVal = context.Resources.GetString(Resource.String.sqlex_error_sales_transaction_not_found);
                    break;
                case SQLStatusCode.TransactionNotSaved:
                    retVal = context.Resources.GetString(Resource.String.ex_generic);
                    break;
                default:
                    retVal = context.Resources.GetString(Resource.String.ex_generic);
                    break;
            }
            return retVal;
        }

    }
}
