/*
 * Describes one transaction's status as IReport plus keys, timestamps, amounts and per-operation
 * statuses. Dates and amounts are nullable, so an absent value is null rather than zero. Each
 * status is an OperationStatusEnum, where Undefined is the default.
 */
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Common.Report;
using Poi.Sdk.TransactionStatus.TypeCode;
using System;
using System.Collections.ObjectModel;

namespace Poi.Sdk.TransactionStatus.Report
{
    public interface ITransactionReport : IReport
    {
        string AcquirerTransactionKey { get; }

        string InitiatorTransactionKey { get; }

        DateTime? AcquirerDateTime { get; }

        DateTime? LocalDateTime { get; }

        DateTime? FirstCaptureDateTime { get; }

        DateTime? FirstCancellationDateTime { get; }

        decimal? TotalOriginalAmount { get; }

        decimal? TotalAuthorisationAmount { get; }

        decimal? TotalCaptureAmount { get; }

        decimal? TotalCancellationAmount { get; }

        OperationStatusEnum AuthorisationStatus { get; }

        OperationStatusEnum CaptureStatus { get; }

        OperationStatusEnum CancellationStatus { get; }

        /// <summary>
        /// This currency is an int, whereas the Currency const holds the string "986".
        /// </summary>
        int Currency { get; }

        AccountType AccountType { get; }

        string MerchantShortName { get; }

        string MerchantCategoryCode { get; }

        int InstallmentCount { get; }

        /// <summary>
        /// History is the only settable member here; it holds earlier IReport entries.
        /// </summary>
        Collection<IReport> History { get; set; }
    }
}
