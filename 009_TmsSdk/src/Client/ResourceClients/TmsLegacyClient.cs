/*
 * Sends terminal-management requests to the server as XML over HTTP and turns the replies into
 * report objects. Each public method builds a request and posts it through the shared HttpClient
 * to the one "Report" resource. The reply is then parsed as the expected response type, with a
 * Rejection as the fallback when that parse fails. Activation calls also attach an Authorization
 * header from HMACAuthentication, whose signed URI is that same "Report" address. Both download
 * methods first fetch the management plan, so each costs two round trips, and they embed the plan
 * report in the download request.
 */
namespace Tms.Sdk.Client.ResourceClients
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Communication.Sdk.HttpCommunication;
    using Communication.Sdk.Serialization;
    using Activation;
    using Activation.Entry;
    using Activation.Report;
    using Download;
    using Download.Report;
    using ManagementPlan;
    using ManagementPlan.Report;
    using Common;
    using Common.Base;
    using Common.Security;
    using Common.Tags;
    using interfaces;

    /// <inheritdoc cref="ITmsLegacyClient"/>
    internal sealed class TmsLegacyClient : ITmsLegacyClient
    {
        const string ActivationResourceUri = "Report";

        /// <summary>
        /// Set only by the constructors that take a URI or an IHttpClient; the parameterless
        /// constructor leaves it unset, so request methods need an instance built by one of the
        /// other two.
        /// </summary>
        IHttpClient HttpClient { get; }

        /// <summary>
        /// Only for test propose
        /// </summary>
        public string SerializedResponse { get; set; }

        /// <summary>
        /// CTOR for test proposes only
        /// </summary>
        internal TmsLegacyClient(){}

        /// <summary>
        /// Client constructor
        /// </summary>
        public TmsLegacyClient(string tmsUri)
        {
            // new Uri throws on a null, malformed or relative string; whether this base ends in a
            // slash later decides how "Report" is appended to it.
            HttpClient = new BasicHttpClient(new Uri(tmsUri));
        }

        internal TmsLegacyClient(IHttpClient httpClient)
        {
            HttpClient = httpClient;
        }

        /// <inheritdoc cref="ITmsLegacyClient.Activate(ActivationEntry,DateTime?)"/>
        public IActivationReport Activate(ActivationEntry entry, DateTime? serverDateTime)
        {
            var request = new ActivationRequest(entry);
            // The null-conditional lets a null entry reach the header builder with a null
            // identifier, which TerminalData accepts; unlike the string overload, no
            // affiliation-code header is added.
            var headers = GetAuthorizationHeader(entry?.ZenvaNia, request, serverDateTime);
            var response = ExecuteRequest<ActivationResponse>(request, headers);

            // Only null is filtered here, so a Rejection produced by deserialization is also
            // handed to the report constructor.
            return response != null ? new ActivationReport(request, response) : null;
        }

        /// <inheritdoc cref="ITmsLegacyClient.Activate(string,DateTime?)"/>
        public IActivationReport Activate(string zenvaNia, DateTime? serverDateTime)
        {
            var request = new ActivationRequest(zenvaNia);
            var headers = GetAuthorizationHeader(zenvaNia, request, serverDateTime);
            // Added after the Authorization value is computed, so this header is not covered by
            // the signature.
            headers.Add("X-TMS-Terminal-AffiliationCode", zenvaNia);
            var response = ExecuteRequest<ActivationResponse>(request, headers);

            return response != null ? new ActivationReport(request, response) : null;
        }
        
        /// <inheritdoc cref="ITmsLegacyClient.DownloadTables(string)"/>
        public IEmvTableDownloadReport DownloadTables(string sak)
        {
            // First round trip; its report, null when the reply is not a ManagementPlanResponse,
            // goes into the download request.
            var managementPlanReport = ManagementPlan(sak);
            var request = new DownloadRequest(sak, Download.TypeCodes.DownloadType.EmvTables, managementPlanReport);
            var response = ExecuteRequest<DownloadResponse>(request);

            return response != null ? new EmvTableDownloadReport(request, response) : null;
        }

        /// <inheritdoc cref="ITmsLegacyClient.DownloadCardBrands"/>
        public ICardBrandDownloadReport DownloadCardBrands(string sak)
        {
            var managementPlanReport = ManagementPlan(sak);
            var request = new DownloadRequest(sak, Download.TypeCodes.DownloadType.CardBrandTables, managementPlanReport);
            var response = ExecuteRequest<DownloadResponse>(request);

            return response != null ? new CardBrandDownloadReport(request, response) : null;
        }

        /// <inheritdoc cref="ITmsLegacyClient.ManagementPlan"/>
        public IManagementPlanReport ManagementPlan(string sak)
        {
            var request = new ManagementPlanRequest(sak);
            // The as cast turns a Rejection, or any other non-ManagementPlanResponse reply, into
            // null, so this method returns null in that case.
            var response = ExecuteRequest<ManagementPlanResponse>(request) as ManagementPlanResponse;
            
            return response != null ? new ManagementPlanReport(request, response) : null;
        }

        #region Private methods

        Dictionary<string, string> GetAuthorizationHeader(string zenvaNia, ActivationRequest request, DateTime? serverDateTime)
        {
            // Each call gets a fresh 32-hex-digit GUID as serial number plus the fixed model
            // "Micro Pos", which feed the nonce.
            var hmacAuthentication = new HMACAuthentication(new TerminalData(zenvaNia, Guid.NewGuid().ToString("N"), "Micro Pos"));
            // The signed body comes from Serialized and is encoded as UTF-8 below.
            var content = new XmlBasicSerializer().Serialized(request);

            hmacAuthentication.Method = "POST";
            hmacAuthentication.Uri = GetActivationUri();
            hmacAuthentication.Content = Encoding.UTF8.GetBytes(content);
            // Produces the date, a literal T, the time and the local zone offset, such as -03:00;
            // a null serverDateTime leaves Timestamp null, which shows up as empty text in the
            // signature and header.
            hmacAuthentication.Timestamp = serverDateTime?.ToString(Header.DateTimePattern + "zzz");

            var authorization = hmacAuthentication.GenerateHash();

            return new Dictionary<string, string>
            {
                { "Authorization", authorization }
            };
        }

        static string Serialize<T>(T request)
        {
            var stream = new XmlBasicSerializer().Serialize(request);
            // Rewinds so ReadToEnd starts at the beginning whatever position serialization left.
            stream.Position = 0;

            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Execute the request and parse into content list.
        /// </summary>
        /// <param name="request"> XML serialized request </param>
        AbstractResponse ExecuteRequest<T>(AbstractRequest request, IDictionary<string, string> headers = null)
            where T : AbstractResponse
        {
            // Returns AbstractResponse, so callers receive either the parsed T or a Rejection.
            var serializedResponse = Post(request, headers);

            return Get<T>(serializedResponse);
        }

        internal AbstractResponse TryDeserializeResponse<T>(string serializedResponse) where T : AbstractResponse
        {
            try
            {
                // A null reply makes GetBytes throw ArgumentNullException, which the catch below
                // wraps like any parse failure.
                var inputMessageByteArray = Encoding.UTF8.GetBytes(serializedResponse);
                var serializer = new XmlBasicSerializer();

                if (serializer.TryParse(inputMessageByteArray, out T response))
                {
                    return response;
                }

                // If the reply is not a rejection either, the exception lands in the catch.
                return serializer.Deserialize<Rejection>(inputMessageByteArray);

            }
            catch (Exception e)
            {
                // The raw server text goes into this exception's message, and the original error
                // stays as its inner exception.
                var innerException = new Exception($"received server message: \r\n {serializedResponse}", e);

                throw new Communication.Sdk.Exceptions.InvalidSerializationException("Failed reading the host response message, see the inner exception to access the returned message", innerException);
            }
        }

        Uri GetActivationUri()
        {
            // Standard Uri resolution: a base ending in .../tms/ yields .../tms/Report, while
            // .../tms without a trailing slash yields .../Report.
            return new Uri(HttpClient.ServiceBaseAddress, ActivationResourceUri);
        }

        /// <summary>
        /// Post the content to the resource server.
        /// </summary>
        /// <param name="request"> string serialized xml </param>
        /// <param name="headers"> The http headers </param>
        string Post(AbstractRequest request, IDictionary<string, string> headers = null)
        {
            // Every request type goes to the same "Report" resource, with a null timeout passed
            // through.
            return HttpClient.PostAsXml(request, ActivationResourceUri, default(TimeSpan?), headers);
        }

        /// <summary>
        /// Convert the serialized message content to list successfully.
        /// </summary>
        /// <param name="serializedResponse"> XML serialized request </param>
        AbstractResponse Get<T>(string serializedResponse)
            where T : AbstractResponse
        {
            return TryDeserializeResponse<T>(serializedResponse);
        }

        #endregion
    }
}
