/*
 * Generic envelope that pairs a service outcome status and an HTTP status code with a message and
 * a typed response payload.
 */
using System.Net;

namespace PelteRix.Models
{
    public class HttpServiceResult<T>
    {
        public HttpServiceResultStatus ServiceResultStatus { get; set; }
        public HttpStatusCode HttpStatusCode { get; set; }
        public string ServiceResponseMessage { get; set; } = string.Empty;
        public T Response { get; set; }
    }
}
