using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Common.Tag;
using System.Collections.Generic;

namespace Poi.Sdk.Authorization.Entry
{
    /// <summary>
    /// Terminal-side transaction data used to build a report when no acquirer response exists.
    /// </summary>
    public sealed class AuthorizationEntry
    {
        private AccountType accountType;

        public string SaleAffiliationKey { get; set; }

        public string InitiatorTransactionKey { get; set; }

        public string SystemName { get; set; }

        public AccountType TransactionType
        {
            get => accountType;
            set => accountType = value;
        }

        /// <summary>
        /// Passed through as the report Amount when there is no successful response, so it is
        /// already in currency units, not minor units.
        /// </summary>
        public decimal Amount { get; set; }

        public bool CaptureTransaction { get; set; }

        public string Ksn { get; set; }

        /// <summary>
        /// May be null; the report then exposes no installment.
        /// </summary>
        public Installment Installment { get; set; }

        public List<SplitPayments> Splits { get; set; }

        /// <summary>
        /// Becomes the report card, which must be set for receipts and NeedsCaptureTransactions.
        /// </summary>
        public ICard Card { get; set; }

        public CardSecurityInformation CardEncryption { get; set; }

        /// <summary>
        /// Pegará o valor do um mesmo campo lido no Terminal por outra classe no projeto: POI.SDK.TERMINAL
        /// </summary>
        public string TerminalManufacturer { get; set; }

        /// <summary>
        /// Pegará o valor do um mesmo campo lido no Terminal por outra classe no projeto: POI.SDK.TERMINAL
        /// </summary>
        public string TerminalModel { get; set; }

        public string CompanyName { get; set; }

        public string ShortNamePartner { get; set; }

        public string VersionNumber { get; set; }

        public string SerialNumber { get; set; }

        public string ModuleAcquirerVersion { get; set; }

    }
}
