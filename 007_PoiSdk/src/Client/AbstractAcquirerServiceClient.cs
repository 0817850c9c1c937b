/*
 * Provides the public entry points of the acquirer client. Each one validates its entry with a
 * specification, hands off to a subclass implementation, and may pass the report to a callback.
 * Subclasses send requests through ExecuteRequest. ExecuteRequest picks a relative URI from the
 * request type, posts the XML over HttpClient, and deserializes the reply. The reply becomes
 * either the expected response type or a rejection. When an authorization fails at the HTTP level,
 * a background task tries up to three times to cancel it by the initiator key. The exception is
 * then thrown again to the caller.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using Communication.Sdk.Exceptions;
using Communication.Sdk.HttpCommunication;
using Communication.Sdk.Serialization;
using Poi.Sdk.Authorization;
using Poi.Sdk.Authorization.Entry;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Cancellation;
using Poi.Sdk.Cancellation.Entry;
using Poi.Sdk.Cancellation.Report;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Completion;
using Poi.Sdk.Completion.Entry;
using Poi.Sdk.Completion.Report;
using Poi.Sdk.Common;
using Poi.Sdk.Rejection;
using Poi.Sdk.Specification;
using Poi.Sdk.TransactionStatus;
using Poi.Sdk.TransactionStatus.Entry;
using Poi.Sdk.TransactionStatus.Report;
using System.Threading.Tasks;
using Poi.Sdk.Cancellation.Tag;

namespace Poi.Sdk.Client
{
    internal abstract class AbstractAcquirerServiceClient : IAcquirerServiceClient
    {
        /// <summary>
        /// Upper bound on the attempts made by the background cancel loop in StartAutoCancel.
        /// </summary>
        private const short TimesToTryToAutoCancel = 3;

        public IHttpClient HttpClient { get; set; }
        
        public AbstractAcquirerServiceClient() { }
        
        internal AbstractAcquirerServiceClient(IHttpClient httpClient)
        {
            this.HttpClient = httpClient;
        }

        public IAuthorizationReport Authorize(AuthorizationEntry entry, Action<IReportBase> callbackWebResponse=null)
        {
            var specification = new AuthorizationSpecification();

            // The return value of IsSatisfiedBy is not checked. An invalid entry is stopped here
            // only if the specification throws.
            specification.IsSatisfiedBy(entry);
            
            try
            {
                var authReport = AuthorizeImpl(entry);

                if (callbackWebResponse != null)
                {
                    callbackWebResponse.Invoke(authReport);
                }

                return authReport;
            }
            catch (HttpRequestException HttpReqEx)
            {
                // Starts the cancel in the background without waiting for it. The caller gets the
                // HTTP exception while cancellation attempts may still be running. A failure
                // inside AuthorizeImpl other than HttpRequestException starts no cancel.
                StartAutoCancel(entry, "4021");
                throw HttpReqEx;
            }
        }

        protected abstract IAuthorizationReport AuthorizeImpl(AuthorizationEntry entry);


        /// <summary>
        /// Unlike Authorize, an HTTP failure here starts no automatic cancel. Exceptions go
        /// straight to the caller.
        /// </summary>
        public ICancellationReport Cancel(CancellationEntry entry, Action<IReportBase> callbackWebResponse=null)
        {
            var specification = new CancellationSpecification();
            specification.IsSatisfiedBy(entry);

            var cancellationReport = CancelImpl(entry);

            if (callbackWebResponse != null)
            {
                callbackWebResponse.Invoke(cancellationReport);
            }

            return cancellationReport;
        }
        
        protected abstract ICancellationReport CancelImpl(CancellationEntry entry);

        public ICaptureReport CaptureTransaction(CaptureEntry entry, Action<IReportBase> callbackWebResponse=null)
        {
            var specification = new CaptureSpecification();
            specification.IsSatisfiedBy(entry);

            var captureReport = CaptureTransactionImpl(entry);

            if (callbackWebResponse != null)
            {
                callbackWebResponse.Invoke(captureReport);
            }

            return captureReport;
        }
        
        protected abstract ICaptureReport CaptureTransactionImpl(CaptureEntry entry);

        public ITransactionReport CheckTransactionStatus(TransactionStatusReportEntry entry)
        {
            var specification = new TransactionStatusReportSpecification();
            specification.IsSatisfiedBy(entry);

            return CheckTransactionStatusImpl(entry);
        }
        
        protected abstract ITransactionReport CheckTransactionStatusImpl(TransactionStatusReportEntry entry);

        public Collection<ITransactionReport> CheckManyTransactionsStatus(TransactionStatusReportEntry entry)
        {
            var specification = new TransactionStatusReportSpecification();
            specification.IsSatisfiedBy(entry);

            return CheckManyTransactionsStatusImpl(entry);
        }

        protected abstract Collection<ITransactionReport> CheckManyTransactionsStatusImpl(
            TransactionStatusReportEntry entry);

        /// <summary>
        /// TRequest only constrains the call site. The request travels as a generic object, and
        /// TResponse picks the type the reply is deserialized into.
        /// </summary>
        protected AbstractResponse ExecuteRequest<TRequest, TResponse>(TRequest request) where TRequest : IRequest
            where TResponse : AbstractResponse
        {
            var responsePayload = Post(request);
            return Get<TResponse>(responsePayload);
        }

        /// <summary>
        /// Encodes the reply as UTF-8 bytes and tries to read it as T. If that parse fails, it
        /// reads the reply as a rejection document. Any exception along the way is wrapped in an
        /// InvalidSerializationException, with the raw server text in the inner exception's
        /// message.
        /// </summary>
        public AbstractResponse TryDeserializeResponse<T>(string serializedResponse) where T : AbstractResponse
        {
            try
            {
                byte[] encodedResponse = Encoding.UTF8.GetBytes(serializedResponse);

                XmlBasicSerializer xmlBasicSerializer = new XmlBasicSerializer();
                
                if (xmlBasicSerializer.TryParse<T>(encodedResponse, out T response))
                    return response;
                else
                    return xmlBasicSerializer.Deserialize<Rejection.Rejection>(encodedResponse);
            }
            catch (Exception ex)
            {
                var exception =
                    new Exception(string.Format("received server message: \r\n {0}", serializedResponse), ex);
                throw new InvalidSerializationException(
                    "Failed reading the host response message, see the inner exception to access the returned message",
                    exception);
            }
        }

        private string Post<T>(T request)
        {
            var requestUri = GetUri(request);
            return HttpClient.PostAsXml(request, requestUri);
        }

        private AbstractResponse Get<T>(string serializedResponse) where T : AbstractResponse
        {
            return TryDeserializeResponse<T>(serializedResponse);
        }

        /// <summary>
        /// Maps the request's runtime type to a relative endpoint name. Both cancellation variants
        /// map to "Cancellation". An unknown type yields null, which is passed to PostAsXml
        /// unchanged.
        /// </summary>
        private string GetUri<T>(T request)
        {
            if (request is AuthorisationRequest)
                return "Authorize";
            if (request is AbstractCancellationRequest)
                return "Cancellation";
            if (request is CapturenRequest)
                return "CompletionAdvice";
            if (request is TransactionStatusReportRequest)
                return "TransactionStatusReport";
            return null;
        }

        /// <summary>
        /// The loop stops at the first successful cancel or after TimesToTryToAutoCancel attempts.
        /// With the constant at 3, three failures end it. Attempts follow one another without
        /// delay.
        /// </summary>
        private void StartAutoCancel(AuthorizationEntry authEntry, string reasonCode = "4001"){
            Task task = new Task(
            () =>{
                bool cancellationReport = false;
                short tryAttemptNum = 0;
                do
                {
                    cancellationReport = TryAutoCancel(authEntry, reasonCode);
                    tryAttemptNum++;
                } while (!cancellationReport && tryAttemptNum < TimesToTryToAutoCancel);
            });

            task.Start();
        }

        /// <summary>
        /// Any failure counts as false, so the retry loop never throws. A null report from Cancel
        /// raises NullReferenceException on WasSuccessful and also ends as false.
        /// </summary>
        private bool TryAutoCancel(AuthorizationEntry authEntry, string reasonCode = "4001")
        {
            try
            {
                // The entry has no AcquirerTransactionKey set, so the cancellation is sent as the
                // initiator-key request. Only the listed fields carry over from the authorization;
                // card, terminal and transaction type stay at their defaults.
                var cancelEntry = new CancellationEntry
                {
                    Amount = authEntry.Amount,
                    CaptureTransaction = true,
                    InitiatorTransactionKey = authEntry.InitiatorTransactionKey,
                    SaleAffiliationKey = authEntry.SaleAffiliationKey,
                    Splits = authEntry.Splits,
                    ReasonCode = reasonCode,
                    CompanyName = authEntry.CompanyName,
                    SerialNumber = authEntry.SerialNumber
                };

                return Cancel(cancelEntry).WasSuccessful;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
