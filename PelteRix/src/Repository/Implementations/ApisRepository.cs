/*
 * Wraps the app's HTTP calls to its API service. Each public method builds a configured client
 * through CreateHttpClient, sends the request, reads the body as a string and turns it into a
 * typed result with the injected XML helper or Newtonsoft.Json. Most methods throw
 * ServiceAuthenticationException for 401/403 and HttpRequestExceptionEx for other failure codes,
 * while CheckServerState, CheckRemoteFileExist and PostXmlAsync report failure through their
 * return value instead. GetAsync, PostAsync and CheckServerState send through the shared Polly
 * retry policy; the other senders make a single attempt. Some responses arrive as tab-separated
 * text and are rewritten into small XML documents before deserializing.
 */
using PelteRix.Utils.Contracts;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;
using PelteRix.Exceptions;
using System.Text;
using PelteRix.DS;
using PelteRix.Repository.Contracts;
using Xamarin.Forms;
using PelteRix.Models;
using System.Threading;
using Polly;
using Polly.Retry;
using System;

using System.Net.Http.Headers;
using Newtonsoft.Json;
using static PelteRix.Utils.Enums.Enumerators;
using PelteRix.DependencyServices;

namespace PelteRix.Repository.Implementations
{
    public class ApisRepository : IApisRepository
    {
        private readonly IXmlUtils _xmlUtils;
        private readonly ISQLliteRepository _sQLliteRepository;
        /// <summary>
        /// Retries only when the send throws a WebException; a response with a failure status is
        /// returned, not thrown, so it is never retried. Polly numbers attempts from 1, so the five
        /// waits are 2, 4, 8, 16 and 32 seconds, about 62 seconds in all before the last exception
        /// propagates. The one policy instance is shared by every call on this repository.
        /// </summary>
        readonly AsyncRetryPolicy _customPollyRetryPolicy = Policy.Handle<WebException>(ex => true)
                                                                 .WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

        public ApisRepository(IXmlUtils xmlUtils, ISQLliteRepository sQLliteRepository)
        {
            _xmlUtils = xmlUtils;
            _sQLliteRepository = sQLliteRepository;
        }

        /// <summary>
        /// hasJsonResponse picks JSON over XML deserialization, and responseFormat changes the body
        /// only when it is TSV_LOTSTATUS.
        /// </summary>
        public async Task<T> GetAsync<T>(string uri, string authToken = "", bool hasJsonResponse = false, ResponseFormat responseFormat = ResponseFormat.Default)
        {
            try
            {
                var httpClient = CreateHttpClient(authToken);
                string serializedResult = string.Empty;
                var response = await _customPollyRetryPolicy.ExecuteAsync(async () =>
                               {
                                   return await httpClient.GetAsync(uri);
                               });
                 
                if (response.IsSuccessStatusCode)
                {
                    serializedResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    // An empty success body is replaced by a fixed status text before it reaches
                    // either deserializer.
                    if (serializedResult == string.Empty)
                    { 
                        serializedResult = "Status: 200";
                    }

                    // Converts the tab-separated lot-status listing into XML. Example: the body
                    // "LOTSTATUS\tSTATE\r\n'L1'\tOpen\r\n" splits into three lines; the header is
                    // dropped because it contains LOTSTATUS, the empty tail is dropped, and
                    // "'L1'\tOpen" becomes <LotStatus Key='L1' Value='Open'></LotStatus>, with
                    // everything wrapped in <LotStatuses>.
                    if (responseFormat == ResponseFormat.TSV_LOTSTATUS)
                    { 
                        StringBuilder text = new StringBuilder();
                        var array = serializedResult.Split('\n');
                        foreach (string line in array)
                        {
                            // Each kept line must contain a tab, otherwise reading field [1]
                            // throws IndexOutOfRangeException; fields after the second are
                            // ignored.
                            if (line != string.Empty && !line.Contains("LOTSTATUS"))
                            {
                                // Removing \r handles CRLF line endings, and stripping single
                                // quotes keeps a value from closing the single-quoted attribute
                                // early.
                                var cleanLine = line.Replace("\r", "");
                                var key = cleanLine.Split('\t')[0].Replace("'", "");
                                var value = cleanLine.Split('\t')[1].Replace("'", "");
                                text.Append("<LotStatus Key='{0}' Value='{1}'></LotStatus>".Replace("{0}", key).Replace("{1}", value));
                            }
                        }
                        serializedResult = "<LotStatuses>{0}</LotStatuses>".Replace("{0}", text.ToString());
                    }

                    if (hasJsonResponse)
                    {
                        return JsonConvert.DeserializeObject<T>(serializedResult);
                    }
                    else
                    {
                        return _xmlUtils.DeserializeXml<T>(serializedResult);
                    }
                }
                else
                {
                    // 401 and 403 map to ServiceAuthenticationException; every other failure code
                    // maps to HttpRequestExceptionEx, which carries the status code.
                    if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new ServiceAuthenticationException(serializedResult);
                    }
                    else
                    {
                        throw new HttpRequestExceptionEx(response.StatusCode, serializedResult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Serializes data with the XML helper and posts it as string content through the retry
        /// policy. isTagEncoding matters only when isTagCommission is true.
        /// </summary>
        public async Task<T> PostAsync<TData, T>(string uri, TData data, string authToken = "", bool isTagCommission = false, bool isTagEncoding = false)
        {
            try
            {
                var httpClient = CreateHttpClient(authToken);
                var content = new StringContent(_xmlUtils.SerializeXml(data));

                string xmlResult = string.Empty;
                var response = await _customPollyRetryPolicy.ExecuteAsync(async () =>
                {
                    return await httpClient.PostAsync(uri, content);
                });
                if (response.IsSuccessStatusCode)
                {
                    xmlResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    // A body of exactly "Hello World!" yields default(T) without deserializing.
                    if (xmlResult == "Hello World!")
                    {
                        return default;
                    }

                    // A commission reply that is not an encoding reply is tab-separated, and only
                    // its second field is kept as the Status of a CommissionResponseMessage; e.g.
                    // "0\tSUCCESS" becomes
                    // <CommissionResponseMessage><Status>SUCCESS</Status></CommissionResponseMessage>.
                    // A body without a tab makes indexing [1] throw.
                    if (isTagCommission)
                    {
                        if (!isTagEncoding)
                        {
                            var xmlRe = xmlResult.Split('\t');
                            var results = "<CommissionResponseMessage><Status>{0}</Status></CommissionResponseMessage>".Replace("{0}", xmlRe[1]);
                            return _xmlUtils.DeserializeXml<T>(results);
                        }
                        else
                        {
                            return _xmlUtils.DeserializeXml<T>(xmlResult);
                        }
                    }
                    else
                    {
                        return _xmlUtils.DeserializeXml<T>(xmlResult);
                    }
                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new ServiceAuthenticationException(xmlResult);
                    }
                    else
                    {
                        throw new HttpRequestExceptionEx(response.StatusCode, xmlResult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends data verbatim as UTF-8 application/xml in one attempt, without the retry policy,
        /// and deserializes the reply as XML.
        /// </summary>
        public async Task<T> PutAsync<T>(string uri, string data, string authToken = "")
        {
            try
            {
                var httpClient = CreateHttpClient(authToken);
                var content = new StringContent(data, Encoding.UTF8, "application/xml");

                string xmlResult = string.Empty;
                var response = await httpClient.PutAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    xmlResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return _xmlUtils.DeserializeXml<T>(xmlResult);
                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new ServiceAuthenticationException(xmlResult);
                    }
                    else
                    {
                        throw new HttpRequestExceptionEx(response.StatusCode, xmlResult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends a DELETE and completes once a response arrives; the response itself is not read.
        /// </summary>
        public async Task DeleteAsync(string uri, string authToken = "")
        {
            var httpClient = CreateHttpClient(authToken);
            await httpClient.DeleteAsync(uri);
        }

        /// <summary>
        /// Health probe that returns true only for a success status. Any exception, including a
        /// WebException left after all retries, gives false, so if every attempt throws a
        /// WebException the call waits about a minute before returning false.
        /// </summary>
        public async Task<bool> CheckServerState (string uri)
        {
            try
            {
                var httpClient = CreateHttpClient();
                var response = await _customPollyRetryPolicy.ExecuteAsync(async () =>
                {
                    return await httpClient.GetAsync(uri);
                });
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false; 
            }
            
        }

        /// <summary>
        /// Uses a fresh HttpClient instead of CreateHttpClient, so no base address, token, API key
        /// or app headers are sent and resourceUri must be absolute. A relative URI makes the send
        /// throw, and like any other exception it is reported as NotFound; otherwise the HEAD
        /// response's own status code is returned, e.g. 200 when the resource exists.
        /// </summary>
        public async Task<HttpStatusCode> CheckRemoteFileExist(string resourceUri)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*"));

                var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Head, resourceUri));
                return response.StatusCode;

            }
            catch
            {
                return HttpStatusCode.NotFound;
            }
        }

        #region helper methods

        /// <summary>
        /// Builds the client that every request method uses, starting from the platform
        /// IHTTPClientService. isTextData switches the Accept header from application/xml to
        /// application/text, which SendAsync relies on. App.API_REQUEST_TIMEOUT is in milliseconds
        /// and is applied only when positive, so zero or a negative value keeps the client's
        /// existing timeout.
        /// </summary>
        private HttpClient CreateHttpClient(string authToken = "", bool isTextData = false)
        {
          var httpClient =  DependencyService.Get<IHTTPClientService>().GetHttpClient();

            if (App.API_REQUEST_TIMEOUT > 0)
            {
                httpClient.Timeout = TimeSpan.FromMilliseconds(App.API_REQUEST_TIMEOUT);
            }
            
            // A null App.API_BASE_URL falls back to a fixed default address; a value that isn't an
            // absolute URI makes the Uri constructor throw.
            httpClient.BaseAddress = new Uri(App.API_BASE_URL == null ? "https://api.service.example" : App.API_BASE_URL);
            if (!isTextData)
            {
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
            }
            else
            {
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/text"));
            }
            // The bearer header and X-API-KEY are added only when their values are non-empty.
            if (!string.IsNullOrEmpty(authToken))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
                
            }

            if (!string.IsNullOrEmpty(App.API_KEY)) 
            {
                httpClient.DefaultRequestHeaders.TryAddWithoutValidation("X-API-KEY", App.API_KEY);
            }

            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("X-APP-NAME", $"pelterix-mobile");
            // The version header joins the version and build numbers; e.g. version 2.1 and build
            // 45 give "v2.1b45".
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("X-APP-VERSION", "v" + DependencyService.Get<IAppVersionProvider>().GetVersionNumber()+"b"+ DependencyService.Get<IAppVersionProvider>().GetBuildNumber());

            return httpClient;
        }

        /// <summary>
        /// Sends data as UTF-8 application/text with any HTTP method, in one attempt without
        /// retries. Only HttpRequestException and its subclasses are turned into default(T); other
        /// exception types propagate to the caller.
        /// </summary>
        public async Task<T> SendAsync<T>(string uri, string data, HttpMethod method, string authToken = "", bool isTagCommission = false)
        {
            try
            {
                var httpClient = CreateHttpClient(authToken, true);
                

                string stringResponse = string.Empty;
                var requestMessage = new HttpRequestMessage(method, uri);
                requestMessage.Content = new StringContent(data, Encoding.UTF8, "application/text");

                var response = await httpClient.SendAsync(requestMessage);
                if (response.IsSuccessStatusCode)
                {
                    stringResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    
                    // The commission reply is tab-separated, and only the second field is kept as
                    // the Status of a CommissionResponseMessage; a body without a tab makes
                    // indexing [1] throw.
                    if (isTagCommission)
                    {
                        var xmlRe = stringResponse.Split('\t');
                        var results = "<CommissionResponseMessage><Status>{0}</Status></CommissionResponseMessage>".Replace("{0}", xmlRe[1]);
                        return _xmlUtils.DeserializeXml<T>(results);
                    }
                    else 
                    {
                        return _xmlUtils.DeserializeXml<T>(stringResponse);
                    }
                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new ServiceAuthenticationException(stringResponse);
                    }
                    else
                    {
                        throw new HttpRequestExceptionEx(response.StatusCode, stringResponse);
                    }
                }
            }
            catch (HttpRequestException ex) 
            {
                return default;
            }
        }

        /// <summary>
        /// Handles the response exactly as PostAsync does, but sends a single attempt through
        /// SendAsync with an explicit UTF-8 application/xml body.
        /// </summary>
        public async Task<T> PostInventoryResetAsync<TData, T>(string uri, TData data, string authToken = "", bool isTagCommission = false, bool isTagEncoding = false)
        {
            try
            {
                var httpClient = CreateHttpClient(authToken);
                var content = _xmlUtils.SerializeXml<TData>(data);
                // XmlSerializer writing to a StringWriter declares encoding="utf-16" in the XML
                // header, so the text is rewritten to say utf-8 to match the UTF-8 bytes actually
                // sent. The replace touches every occurrence of "utf-16" in the document, not only
                // the declaration.
                content = content.Replace("utf-16", "utf-8");
                string xmlResult = string.Empty;
                var requestMessage = new HttpRequestMessage(HttpMethod.Post, uri);
                requestMessage.Content = new StringContent(content, Encoding.UTF8, "application/xml");
                var response = await httpClient.SendAsync(requestMessage);
                if (response.IsSuccessStatusCode)
                {
                    xmlResult = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    if (xmlResult == "Hello World!")
                    {
                        return default;
                    }

                    if (isTagCommission)
                    {
                        if (!isTagEncoding)
                        {
                            var xmlRe = xmlResult.Split('\t');
                            var results = "<CommissionResponseMessage><Status>{0}</Status></CommissionResponseMessage>".Replace("{0}", xmlRe[1]);
                            return _xmlUtils.DeserializeXml<T>(results);
                        }
                        else
                        {
                            return _xmlUtils.DeserializeXml<T>(xmlResult);
                        }
                    }
                    else
                    {
                        return _xmlUtils.DeserializeXml<T>(xmlResult);
                    }
                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new ServiceAuthenticationException(xmlResult);
                    }
                    else
                    {
                        throw new HttpRequestExceptionEx(response.StatusCode, xmlResult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Makes a JSON round trip without a token. The Accept list set by CreateHttpClient is
        /// cleared and replaced with application/json, and the body is serialized with JsonConvert.
        /// Any failure status, 401 and 403 included, throws HttpRequestExceptionEx with the code
        /// and reason phrase.
        /// </summary>
        public async Task<T> PostJsonAsync<TData, T>(string uri, TData body)
        {
            try
            {
                var httpClient = CreateHttpClient();
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var jsonString = JsonConvert.SerializeObject(body);

                var requestMessage = new HttpRequestMessage(HttpMethod.Post, uri);
                requestMessage.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

                var response = await httpClient.SendAsync(requestMessage);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResponse = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(jsonResponse);
                }
                else
                {
                    throw new HttpRequestExceptionEx(response.StatusCode, $"Server returned code: {response.StatusCode}, Error: {response.ReasonPhrase}");
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Reports the outcome in HttpServiceResult instead of throwing. A success gives Ok with
        /// the deserialized response, a failure status gives Error with the code and reason, and
        /// cancellation or a socket error gives Timeout. Anything else gives Error with the
        /// exception type and message, including failures while building the client or serializing.
        /// </summary>
        public async Task<HttpServiceResult<T>> PostXmlAsync<TData, T>(string uri, TData body, TimeSpan timeout)
        {
            try
            {
                var httpClient = CreateHttpClient();
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
                var xmlString = _xmlUtils.SerializeXml<TData>(body);
                xmlString = xmlString.Replace("utf-16", "utf-8");
                var requestMessage = new HttpRequestMessage(HttpMethod.Post, uri);
                requestMessage.Content = new StringContent(xmlString, Encoding.UTF8, "application/xml");
                // The token source cancels the send once timeout elapses, independent of the
                // client's own Timeout. Either route surfaces as TaskCanceledException and is
                // reported as Timeout, and leaving the using block disposes the source and its
                // timer.
                using (CancellationTokenSource cts = new CancellationTokenSource(timeout))
                {
                    try
                    {
                        var response = await httpClient.SendAsync(requestMessage, cts.Token);
                        if (response.IsSuccessStatusCode)
                        {
                            var xmlResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            return new HttpServiceResult<T> { ServiceResultStatus = HttpServiceResultStatus.Ok, HttpStatusCode = response.StatusCode, Response = _xmlUtils.DeserializeXml<T>(xmlResponse) };
                        }
                        else
                        {
                            return new HttpServiceResult<T> { ServiceResultStatus = HttpServiceResultStatus.Error, HttpStatusCode = response.StatusCode, ServiceResponseMessage = $"Server returned code: {response.StatusCode}, Error: {response.ReasonPhrase}" };
                        }
                    }
                    catch (TaskCanceledException error)
                    {
                        return new HttpServiceResult<T> { ServiceResultStatus = HttpServiceResultStatus.Timeout, ServiceResponseMessage = "The request was canceled after waiting for the timeout duration." };
                    }
                    catch (Exception error)
                    {
                        if (error.GetType().Name.Equals("SocketException")) // This will happen for example if there is no connection
                        {
                            return new HttpServiceResult<T> { ServiceResultStatus = HttpServiceResultStatus.Timeout, ServiceResponseMessage = "The request was canceled after waiting for the timeout duration." };
                        }
                        else
                        {
                            // Exceptions other than a socket error are rethrown to the outer
                            // catch, which turns them into an Error result.
                            throw;
                        }

                    }
                }
            }
            catch (Exception error)
            {
                string errorMessage = $"An error occurred submitting the HTTP request: {error.GetType().Name}, {error.Message}";
                return new HttpServiceResult<T> { ServiceResultStatus = HttpServiceResultStatus.Error, ServiceResponseMessage = errorMessage };
            }
        }

        /// <summary>
        /// GET counterpart of PostJsonAsync: it sets a JSON Accept header, sends no token, and any
        /// failure status throws HttpRequestExceptionEx with the code and reason phrase.
        /// </summary>
        public async Task<T> GetJsonAsync<T>(string uri)
        {
            try
            {
                var httpClient = CreateHttpClient();
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var requestMessage = new HttpRequestMessage(HttpMethod.Get, uri);
                var response = await httpClient.SendAsync(requestMessage);
                if (response.IsSuccessStatusCode)
                {
                    var jsonResponse = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(jsonResponse);
                }
                else
                {
                    throw new HttpRequestExceptionEx(response.StatusCode, $"Server returned code: {response.StatusCode}, Error: {response.ReasonPhrase}");
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
    }
}
