/*
 * Sends blocking HTTP POST, GET and PUT requests relative to ServiceBaseAddress, turning objects
 * into request bodies and response text back into objects. Each typed method calls a string
 * overload, which builds a StreamContent holding JSON, XML or form-encoded data, sets its content
 * type and passes it to Post or Put; GetAsJson calls Get directly. Post, Get and Put first refuse
 * a base host that resolves into a private or link-local range. They then create a fresh
 * HttpClient for the call, apply headers, bearer token and timeout, block on the result and wrap
 * any failure in HttpStatusCodeException. GetPostResponse then parses the returned text with the
 * chosen serializer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Communication.Sdk.Exceptions;
using Communication.Sdk.Serialization;
using Talvobex.CrossPlatform;
using NetTools;

namespace Communication.Sdk.HttpCommunication
{
    public sealed class BasicHttpClient : IHttpClient
    {
        /// <summary>
        /// Read on every request, so a change made through the internal setter affects only later
        /// calls.
        /// </summary>
        public Uri ServiceBaseAddress { get; internal set; }

        public BasicHttpClient(Uri serviceBaseAddress)
        {
            ServiceBaseAddress = serviceBaseAddress;
        }

        /// <summary>
        /// Returns the response body as text. Errors raised before the try block reach the caller
        /// unwrapped: the internal-address ArgumentException and any DNS lookup failure. Anything
        /// thrown inside the try becomes an HttpStatusCodeException with the original error as its
        /// inner exception.
        /// </summary>
        public string Post(HttpContent httpContent, string resourceUri, TimeSpan? timeOut, IDictionary<string, string> headers = null, string accessToken = null)
        {
            var result = string.Empty;
            HttpResponseMessage webResponse;

            // Stays OK unless a non-OK response arrives, so a timeout or a connection error is
            // reported with OK as its status.
            var statusCode = HttpStatusCode.OK;

            if (IsInternalIp(ServiceBaseAddress.Host))
                throw new ArgumentException("The destination URL points to an internal IP address.");

            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = ServiceBaseAddress;

                    // TryAddWithoutValidation skips value checks and returns false instead of
                    // throwing when a header cannot be added, so such an entry is dropped without
                    // notice. Post applies these entries before the token and Get applies them
                    // after it, which matters only when headers also holds an Authorization entry.
                    if (headers != null)
                        foreach (KeyValuePair<string, string> pair in headers)
                            httpClient.DefaultRequestHeaders.TryAddWithoutValidation(pair.Key, pair.Value);

                    if (!string.IsNullOrEmpty(accessToken))
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                    // With no timeOut, HttpClient's default of 100 seconds applies.
                    if (timeOut != null)
                        httpClient.Timeout = timeOut.Value;

                    // Blocks on the task. Errors from it arrive wrapped in an AggregateException,
                    // which becomes the inner exception in the catch below.
                    webResponse = httpClient.PostAsync(resourceUri, httpContent).Result;

                    // Any status other than 200 is logged and recorded, including 201 or 204,
                    // which still pass EnsureSuccessStatusCode and return their body normally.
                    if (webResponse.StatusCode != HttpStatusCode.OK)
                    {
                        result = $"StatusCode Contoso Server: {webResponse.StatusCode}";
                        CrossPlatformController.Logger.Debug(result);

                        statusCode = webResponse.StatusCode;
                    }

                    // Throws HttpRequestException for a status outside 200-299. Example: a 404
                    // sets statusCode to NotFound above, and the catch rethrows it as
                    // HttpStatusCodeException with StatusCode NotFound and the logged text in its
                    // message.
                    webResponse.EnsureSuccessStatusCode();
                }
            }
            catch (Exception e)
            {
                throw new HttpStatusCodeException(statusCode, $"Exception doing {ServiceBaseAddress}" +
                                    $" - {resourceUri} request: {result}.", e);
            }

            // Read after the client is disposed; this works because PostAsync by default buffers
            // the whole body before it completes.
            return webResponse.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Same flow as Post but without a body. The token is set before the header entries, and
        /// the status check runs after the HttpClient is disposed.
        /// </summary>
        public string Get(string resourceUri, TimeSpan? timeOut, IDictionary<string, string> headers = null, string accessToken = null)
        {
            HttpResponseMessage webResponse;

            var statusCode = HttpStatusCode.OK;

            var result = string.Empty;

            if (IsInternalIp(ServiceBaseAddress.Host))
                throw new ArgumentException("A URL de destino aponta para um endereço IP interno.");

            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = ServiceBaseAddress;

                    if (!string.IsNullOrEmpty(accessToken))
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                    if (headers != null)
                        foreach (KeyValuePair<string, string> pair in headers)
                            httpClient.DefaultRequestHeaders.TryAddWithoutValidation(pair.Key, pair.Value);

                    if (timeOut != null)
                        httpClient.Timeout = timeOut.Value;

                    webResponse = httpClient.GetAsync(resourceUri).Result;
                }

                if (webResponse.StatusCode != HttpStatusCode.OK)
                {
                    result = $"StatusCode Contoso Server: {webResponse.StatusCode}";
                    CrossPlatformController.Logger.Debug(result);

                    statusCode = webResponse.StatusCode;
                }

                webResponse.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                throw new HttpStatusCodeException(statusCode, $"Exception doing {ServiceBaseAddress}" +
                                    $" - {resourceUri} request: {result}.", e);
            }

            return webResponse.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Same flow as Post using PUT; on any 2xx status the body is returned as text.
        /// </summary>
        public string Put(HttpContent httpContent, string resourceUri, TimeSpan? timeOut, IDictionary<string, string> headers = null, string accessToken = null)
        {
            var result = string.Empty;
            HttpResponseMessage webResponse;

            var statusCode = HttpStatusCode.OK;

            if (IsInternalIp(ServiceBaseAddress.Host))
                throw new ArgumentException("A URL de destino aponta para um endereço IP interno.");

            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = ServiceBaseAddress;

                    if (headers != null)
                        foreach (KeyValuePair<string, string> pair in headers)
                            httpClient.DefaultRequestHeaders.TryAddWithoutValidation(pair.Key, pair.Value);

                    if (!string.IsNullOrEmpty(accessToken))
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                    if (timeOut != null)
                        httpClient.Timeout = timeOut.Value;

                    webResponse = httpClient.PutAsync(resourceUri, httpContent).Result;

                    if (webResponse.StatusCode != HttpStatusCode.OK)
                    {
                        result = $"StatusCode Contoso Server: {webResponse.StatusCode}";
                        CrossPlatformController.Logger.Debug(result);

                        statusCode = webResponse.StatusCode;
                    }

                    webResponse.EnsureSuccessStatusCode();
                }
            }
            catch (Exception e)
            {
                throw new HttpStatusCodeException(statusCode, $"Exception doing {ServiceBaseAddress}" +
                                    $" - {resourceUri} request: {result}.", e);
            }

            return webResponse.Content.ReadAsStringAsync().Result;
        }


        /// <summary>
        /// Shared by the typed GET, POST and PUT methods. The text is re-encoded as UTF-8 bytes for
        /// the serializer. TryParse swallows the real error, so on failure an
        /// InvalidOperationException is thrown whose inner exception's message holds the raw
        /// response text.
        /// </summary>
        internal TResponse GetPostResponse<TResponse, TSerializer>(string serializedContent)
            where TSerializer : IBasicSerializer, new()
        {
            var receivedMessageAsBytes = Encoding.UTF8.GetBytes(serializedContent);
            TResponse response;
            var serializer = new TSerializer();
            // An empty body, such as one from a 204 response, fails to parse and takes the
            // throwing path below.
            var deserializationResult = serializer.TryParse(receivedMessageAsBytes, out response);
            if (deserializationResult)
            {
                return response;
            }

            var serverResponseException = new Exception($"received server message: \r\n {serializedContent}");
            throw new InvalidOperationException("Failed deserializing the returned message, see the inner exception to access that.", serverResponseException);
        }

        /// <summary>
        /// A literal IP is checked directly. A host name is resolved through DNS, which blocks and
        /// can throw, and the host is refused when any one of its addresses is internal.
        /// </summary>
        private bool IsInternalIp(string host)
        {
            if (IPAddress.TryParse(host, out IPAddress ipAddress))
                return IsInternalIp(ipAddress);

            foreach (IPAddress a in Dns.GetHostAddresses(host))
            {
                if (IsInternalIp(a))
                    return true;
            }

            return false;
        }

        private bool IsInternalIp(IPAddress ipAddress)
        {
            // The private IPv4 blocks, IPv4 link-local, and the IPv6 unique-local and link-local
            // blocks; an IPv4 address written as IPv6 is checked as IPv4. Loopback is not refused.
            if (ipAddress.IsIPv4MappedToIPv6)
                ipAddress = ipAddress.MapToIPv4();
            var internalRanges = new[] { "10.0.0.0/8",
                                         "172.16.0.0/12",
                                         "192.168.0.0/16",
                                         "169.254.0.0/16",
                                         "fc00::/7",
                                         "fe80::/10" };

            foreach (var i in internalRanges)
            {
                var range = IPAddressRange.Parse(i);
                if (range.Contains(ipAddress))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sends no bearer token, and the reply is parsed as JSON even though the request is
        /// form-encoded.
        /// </summary>
        public TResponse PostAsForm<TResponse, TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null)
        {
            var serializedResponse = PostAsForm(request, resourceUri, timeOut, headers);
            return GetPostResponse<TResponse, JsonBasicSerializer>(serializedResponse);
        }

        public string PostAsForm<TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut, IDictionary<string, string> headers)
        {
            var content = CreateHttpContentAsForm(request);
            // StreamContent has no content type of its own, so it is set here; without it the
            // server would receive an untyped body.
            content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

            var serializedResponse = Post(content, resourceUri, timeOut, headers);
            return serializedResponse;
        }

        /// <summary>
        /// Reads the public properties of the declared type TRequest, not of the runtime object, so
        /// members that exist only on a subclass are not sent.
        /// </summary>
        private StreamContent CreateHttpContentAsForm<TRequest>(TRequest request)
        {
            var formValues = new Dictionary<string, string>();

            var properties = typeof(TRequest).GetProperties();
            foreach (var p in properties)
            {
                var attributes = p.GetCustomAttributes(true);
                foreach (var a in attributes)
                {
                    var dataMemberAttribute = a as DataMemberAttribute;
                    if (dataMemberAttribute != null)
                    {
                        // Only properties with a DataMember attribute are sent; an attribute
                        // without a Name sends the property's name.
                        var key = dataMemberAttribute.Name ?? p.Name;
                        var value = p.GetValue(request);
                        // Each value must be a string or null. Any other property type throws
                        // InvalidCastException, and two properties sharing a key make Add throw
                        // ArgumentException.
                        formValues.Add(key, (string)value);
                    }
                }
            }

            // The encoded form is read back as a stream and wrapped in StreamContent, which drops
            // FormUrlEncodedContent's own content type; PostAsForm sets it again.
            var streamContent = new StreamContent(new FormUrlEncodedContent(formValues).ReadAsStreamAsync().Result);
            return streamContent;
        }
        //---------------------------

        public TResponse PostAsJson<TResponse, TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null)
        {
            var serializedResponse = PostAsJson(request, resourceUri, timeOut, headers, accessToken);
            return GetPostResponse<TResponse, JsonBasicSerializer>(serializedResponse);
        }

        public string PostAsJson<TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null)
        {
            var httpContent = CreateHttpContentAsJson(request);
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var serializedResponse = Post(httpContent, resourceUri, timeOut, headers, accessToken);
            return serializedResponse;
        }

        /// <summary>
        /// The only typed GET; its response text goes through the same parsing as POST replies.
        /// </summary>
        public TResponse GetAsJson<TResponse>(string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null)
        {
            var serializedResponse = Get(resourceUri, timeOut, headers, accessToken);
            return GetPostResponse<TResponse, JsonBasicSerializer>(serializedResponse);
        }

        public TResponse PutAsJson<TResponse, TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null)
        {
            var serializedResponse = PutAsJson(request, resourceUri, timeOut, headers, accessToken);
            return GetPostResponse<TResponse, JsonBasicSerializer>(serializedResponse);
        }

        public string PutAsJson<TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null)
        {
            var httpContent = CreateHttpContentAsJson(request);
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var serializedResponse = Put(httpContent, resourceUri, timeOut, headers, accessToken);
            return serializedResponse;
        }

        private StreamContent CreateHttpContentAsJson<T>(T request)
        {
            var serialized = new JsonBasicSerializer().Serialize(request);
            // Serialize leaves the stream positioned after the JSON; without this rewind,
            // StreamContent would send an empty body.
            serialized.Position = 0;

            var streamContent = new StreamContent(serialized);
            return streamContent;
        }
        //---------------------------

        public TResponse PostAsXml<TResponse, TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null)
        {
            // Both the request and the reply go through XmlBasicSerializer, and no bearer token is
            // sent.
            var serializedResponse = PostAsXml(request, resourceUri, timeOut, headers);
            return GetPostResponse<TResponse, XmlBasicSerializer>(serializedResponse);
        }

        public string PostAsXml<TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null)
        {
            var httpContent = CreateHttpContentAsXml(request);
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

            var serializedResponse = Post(httpContent, resourceUri, timeOut, headers);
            return serializedResponse;
        }

        /// <summary>
        /// A null request throws NullReferenceException inside XmlBasicSerializer.Serialize, before
        /// any request is made.
        /// </summary>
        private static StreamContent CreateHttpContentAsXml<T>(T request)
        {
            var serialized = new XmlBasicSerializer().Serialize(request);
            serialized.Position = 0;

            var streamContent = new StreamContent(serialized);
            return streamContent;
        }
    }
}
