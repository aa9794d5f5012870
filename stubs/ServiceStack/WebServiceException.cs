// Stand-in for ServiceStack's WebServiceException (ServiceStack.Client is not served here): see README.md.
using System;

namespace ServiceStack
{
    /// <summary>The server answered with a status other than 2xx.</summary>
    public class WebServiceException : Exception
    {
        public int StatusCode { get; }

        /// <summary>The answer's ResponseStatus.Message.</summary>
        public string ErrorMessage { get; }

        public WebServiceException(int statusCode, string statusDescription, string errorMessage)
            : base(string.IsNullOrEmpty(errorMessage) ? statusDescription : errorMessage)
        {
            StatusCode = statusCode;
            ErrorMessage = errorMessage;
        }
    }
}
