/*
 * Carries the HTTP status of a failed request so that callers can filter on it, for example
 * treating 404 as not found.
 */
using System;
using System.Net;

namespace FenroRio.Services
{
    public class ServiceException : Exception
    {
        public ServiceException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
