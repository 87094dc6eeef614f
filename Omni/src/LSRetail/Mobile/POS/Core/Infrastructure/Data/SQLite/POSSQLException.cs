/*
 * Defines the status codes and the exception the local database code throws to say which operation
 * failed.
 */
using System;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite
{
    public enum SQLStatusCode
    {
        ErrorGetItem,
        ErrorNotFound,
        ErrorServiceType,
        ErrorTransactionSave,
        ItemOnOrderFileNotPresent,
        ItemOnOrderLineNotFound,
        RecordExists,
        RecordNotFound,
        TransactionNotFound,
        TransactionNotSaved
    }

    /// <summary>A failure of the local database, with what it was doing.</summary>
    public class POSSQLException : Exception
    {
        /// <summary>
        /// The inner exception, when given, keeps the underlying database error.
        /// </summary>
        public POSSQLException(SQLStatusCode statusCode, string message, Exception innerException = null)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public SQLStatusCode StatusCode { get; }
    }
}
