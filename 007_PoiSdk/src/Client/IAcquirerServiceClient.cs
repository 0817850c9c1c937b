/*
 * Declares the acquirer operations: authorise, cancel, capture, and status queries. Each returns a
 * report typed for its operation. The authorise, cancel and capture calls take an optional
 * Action<IReportBase> callback that defaults to null. One TransactionStatusReportEntry type feeds
 * both the single and the collection status query. Through IServiceClient, implementers also
 * expose the settable HttpClient.
 */
using Communication.Sdk.HttpCommunication;
using Poi.Sdk.Authorization.Entry;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Cancellation.Entry;
using Poi.Sdk.Cancellation.Report;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Completion.Entry;
using Poi.Sdk.Completion.Report;
using Poi.Sdk.TransactionStatus.Entry;
using Poi.Sdk.TransactionStatus.Report;
using System;
using System.Collections.ObjectModel;

namespace Poi.Sdk.Client
{
    public interface IAcquirerServiceClient : IServiceClient
    {
        IAuthorizationReport Authorize(AuthorizationEntry entry, Action<IReportBase> callbackWebResponse = null);

        ICancellationReport Cancel(CancellationEntry entry, Action<IReportBase> callbackWebResponse = null);

        ITransactionReport CheckTransactionStatus(TransactionStatusReportEntry entry);

        Collection<ITransactionReport> CheckManyTransactionsStatus(TransactionStatusReportEntry entry);

        ICaptureReport CaptureTransaction(CaptureEntry entry, Action<IReportBase> callbackWebResponse = null);

        /// <summary>
        /// The return type is AbstractResponse, not T, so callers must cast the result to the type
        /// they asked for.
        /// </summary>
        AbstractResponse TryDeserializeResponse<T>(string serializedResponse) where T : AbstractResponse;
    }
}
