using System;

namespace LSRetail.Omni.Domain.DataModel.Base
{
    public enum StatusCode { Error, ServerConfigurationError, NotFound }

    /// <summary>An error reported by the back-office server, with its status code.</summary>
    public class LSOmniException : Exception
    {
        public StatusCode StatusCode { get; set; }

        public LSOmniException(StatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }
    }
}
