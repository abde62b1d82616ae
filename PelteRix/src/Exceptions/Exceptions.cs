/*
 * Two exception types: one adds the HTTP status code to an HttpRequestException, the other carries
 * a content string.
 */
using System;
using System.Net;
using System.Net.Http;
using Polly;

namespace PelteRix.Exceptions {
    public class HttpRequestExceptionEx : HttpRequestException {
        public HttpStatusCode HttpCode { get; }

        /// <summary>
        /// The shorter overloads chain to the three-argument constructor with nulls, so HttpCode is
        /// always set.
        /// </summary>
        public HttpRequestExceptionEx(HttpStatusCode code) : this(code, null, null) { }

        public HttpRequestExceptionEx(HttpStatusCode code, string message) : this(code, message, null) { }

        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner) : base(message, inner) {
            HttpCode = code;
        }
    }

	public class ServiceAuthenticationException : Exception {
		public string Content { get; set; }

		public ServiceAuthenticationException(string content) {
			Content = content;
		}
	}
}
