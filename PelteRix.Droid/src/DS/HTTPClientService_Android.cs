/*
 * Supplies HttpClient objects whose Android handler accepts any TLS server certificate and any
 * host name, registered with the Xamarin.Forms DependencyService as IHTTPClientService.
 * GetHttpClient and GetInsecureHandler each build a new handler, so callers share no handler or
 * connection state.
 */
using System;
using System.Net.Http;
using Android.Content;
using Android.Net;
using PelteRix.DS;
using PelteRix.Droid.DS;
using Xamarin.Android.Net;
using Xamarin.Forms;
using Javax.Net.Ssl;

[assembly: Xamarin.Forms.Dependency(typeof(HTTPClientService_Android))]

namespace PelteRix.Droid.DS
{
    /// <summary>
    /// To Support ignorance of unsecured https
    /// </summary>
    public class HTTPClientService_Android : IHTTPClientService
    {
        internal class IgnoreSSLClientHandler : AndroidClientHandler
        {
            protected override SSLSocketFactory ConfigureCustomSSLSocketFactory(HttpsURLConnection connection)
            {
                // GetInsecure takes a handshake timeout in milliseconds, so 150000 is 150 seconds;
                // the null argument means this factory keeps no SSL session cache.
                return SSLCertificateSocketFactory.GetInsecure(150000, null);
            }

            protected override IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection)
            {
                return new IgnoreSSLHostnameVerifier();
            }
        }

        internal class IgnoreSSLHostnameVerifier : Java.Lang.Object, IHostnameVerifier
        {
            public bool Verify(string hostname, Javax.Net.Ssl.ISSLSession session)
            {
                // Returning true for every host name accepts a certificate whatever name it was
                // issued for.
                return true;
            }
        }

        public HttpClientHandler GetInsecureHandler()
        {
            // Only the handler is returned, so the caller wraps it in its own HttpClient and owns
            // its disposal.
            return new IgnoreSSLClientHandler();
        }

        public HttpClient GetHttpClient()
        {
            return new HttpClient(new IgnoreSSLClientHandler());
        }
    }

}
