/*
 * Implements the acquirer client over HTTP. Each operation builds the matching request from its
 * entry and runs it through the base class's ExecuteRequest. It then wraps the request and the
 * deserialized reply in a report, or returns null when no reply object came back. Cancellation
 * picks its request form from the keys in the entry. Status queries can expand one reply into a
 * report per transaction.
 */
using System;
using System.Collections.ObjectModel;
using Communication.Sdk.HttpCommunication;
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
using Poi.Sdk.TransactionStatus;
using Poi.Sdk.TransactionStatus.Entry;
using Poi.Sdk.TransactionStatus.Report;

namespace Poi.Sdk.Client
{
    internal sealed class AcquirerServiceClient : AbstractAcquirerServiceClient
    {
        /// <summary>
        /// Leaves HttpClient null, so HttpClient must be assigned before any request is sent.
        /// </summary>
        public AcquirerServiceClient() : base() { }
        
        /// <summary>
        /// A malformed poiUri makes the Uri constructor throw before any client exists.
        /// </summary>
        public AcquirerServiceClient(string poiUri)
        {
            HttpClient = new BasicHttpClient(new Uri(poiUri));
        }

        internal AcquirerServiceClient(IHttpClient httpClient) : base(httpClient) { }

        protected override IAuthorizationReport AuthorizeImpl(AuthorizationEntry entry)
        {
            var request = new AuthorisationRequest(entry);
            
            AbstractResponse response = ExecuteRequest<AuthorisationRequest, AuthorisationResponse>(request);
            
            if (response != null)
                return new AuthorizationReport(request, response, entry.Card);
            else
                return null;
        }

        /// <summary>
        /// A non-empty acquirer key selects the ATK request. Otherwise the ITK request uses the
        /// initiator key, which also happens when both keys are empty. The report keeps the entry's
        /// card for later receipt printing.
        /// </summary>
        protected override ICancellationReport CancelImpl(CancellationEntry entry)
        {
            AbstractCancellationRequest request = null;
            
            if (!string.IsNullOrEmpty(entry.AcquirerTransactionKey))
                request = new CancellationAtkRequest(entry);
            else
                request = new CancellationItkRequest(entry);
            
            // The request is typed as the abstract base so that either variant goes through the
            // same call. GetUri sends both to the cancellation endpoint.
            var response = ExecuteRequest<AbstractCancellationRequest, CancellationResponse>(request);

            if (response != null)
                return new CancellationReport(request, response, entry.Card);
            else {
                return null;
            }
        }

        protected override ICaptureReport CaptureTransactionImpl(CaptureEntry entry)
        {
            var request = new CapturenRequest(entry);

            var response = ExecuteRequest<CapturenRequest, CaptureResponse>(request);
            
            if (response != null)
                return new CaptureReport(request, response);
            else
                return null;
        }

        protected override ITransactionReport CheckTransactionStatusImpl(TransactionStatusReportEntry entry)
        {
            var request = new TransactionStatusReportRequest(entry);
            var response =
                ExecuteRequest<TransactionStatusReportRequest, TransactionStatusReportResponse>(request);

            // A single-report query always uses transaction index 0.
            if (response != null)
                return new TransactionStatusReport(request, response, 0);
            else {
            return null;
            }
        }
        
        /// <summary>
        /// Returns null when there is no reply. It returns an empty collection when the reply's
        /// transaction list is empty. Otherwise it builds one report per transaction, each sharing
        /// the same request and response and differing only by index; for example, three
        /// transactions give reports at indexes 0, 1 and 2.
        /// </summary>
        protected override Collection<ITransactionReport> CheckManyTransactionsStatusImpl(TransactionStatusReportEntry entry)
        {
            var request = new TransactionStatusReportRequest(entry);
            
            var response =
                ExecuteRequest<TransactionStatusReportRequest, TransactionStatusReportResponse>(request);

            var cancellationReportCollection = new Collection<ITransactionReport>();
            if (response != null) {
              // A rejection reply has no transaction data and gives one report with the rejection.
              if (response.TransactionData == null)
                  cancellationReportCollection.Add(new TransactionStatusReport(request, response, 0));
              else
                  for (int i = 0; i < response.TransactionData.TransactionStsRptResponse.Transactions.Count; i++)
                  {
                      cancellationReportCollection.Add(new TransactionStatusReport(request, response, i));
                  }
                return cancellationReportCollection;
            } else {
            return null;
            }
        }
    }
}
