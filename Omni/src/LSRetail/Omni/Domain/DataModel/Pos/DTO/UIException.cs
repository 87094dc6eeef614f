/*
 * Declares the error codes the screens show, and an exception that carries one of these codes.
 */
using System;

namespace LSRetail.Omni.Domain.DataModel.Pos.DTO
{
    public enum UIErrorMsgCode
    {
        ItemNotFound,
        ItemBlocked,
        NoInternetConnection,
        POSIsOffline,
        LinkToItemNavFailed,
        LinkToItemSizeNavFailed,
        LinkToItemColorNavFailed,
        LinkToItemStyleNavFailed,
        CentralTransactionNotFound,
        MobileUserCreationFailed,
        MobileUserRetrieveFailed,
        InvalidBarcode,
        ReturnTransactionNotFound,
        SaveToNavisionFailed
    }

    /// <summary>An error the screens show by its code.</summary>
    public class UIException : Exception
    {
        public UIErrorMsgCode ErrorMsgCode { get; set; }

        /// <summary>
        /// Without a message, the code's enum name becomes the exception message, e.g.
        /// "ItemNotFound".
        /// </summary>
        public UIException(UIErrorMsgCode errorMsgCode) : base(errorMsgCode.ToString())
        {
            ErrorMsgCode = errorMsgCode;
        }

        /// <summary>
        /// The message here is free text, while ErrorMsgCode still holds the code by which the
        /// error is shown.
        /// </summary>
        public UIException(UIErrorMsgCode errorMsgCode, string message) : base(message)
        {
            ErrorMsgCode = errorMsgCode;
        }
    }
}
