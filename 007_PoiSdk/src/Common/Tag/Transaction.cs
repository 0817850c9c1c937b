/*
 * XML shape of a transaction, written with XmlSerializer. Each XxxSpecified property follows the
 * serializer's pattern for deciding whether its element is written. Strings are left out when null
 * or empty, objects when null, the nullable capture flag when it has no value, and the response
 * code when it equals its enum's default. IssuerTransactionIdentification has no such switch, so
 * as a string it is left out only when null.
 */
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Cancellation.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Common.Tag
{
    public sealed class Transaction
    {
        [XmlElement(ElementName = "IssrTxId")]
        public string IssuerTransactionIdentification { get; set; }

        [XmlElement(ElementName = "InitrTxId")]
        public string InitiatorTransactionIdentification { get; set; }

        /// <summary>
        /// Nullable so that leaving it unset omits TxCaptr instead of writing false.
        /// </summary>
        [XmlElement(ElementName = "TxCaptr")]
        public bool? TransactionCapture { get; set; }

        [XmlElement(ElementName = "TxId")]
        public TransactionIdentificationData TransactionIdentification { get; set; }

        [XmlElement(ElementName = "RcptTxId")]
        public string RecipientTransactionIdentification { get; set; }

        [XmlElement(ElementName = "OrgnlTx")]
        public OriginalTransaction OriginalTransaction { get; set; }

        [XmlElement(ElementName = "TxDtls")]
        public TransactionDetails TransactionDetails { get; set; }

        [XmlElement(ElementName = "Rspn")]
        public ResponseCode Response { get; set; }

        #region Specified
        [XmlIgnore]
        public bool InitiatorTransactionIdentificationSpecified { get { return !string.IsNullOrEmpty(InitiatorTransactionIdentification); } }

        [XmlIgnore]
        public bool TransactionCaptureSpecified { get { return TransactionCapture.HasValue; } }

        [XmlIgnore]
        public bool TransactionIdentificationSpecified { get { return TransactionIdentification != null; } }

        [XmlIgnore]
        public bool RecipientTransactionIdentificationSpecified { get { return !string.IsNullOrEmpty(RecipientTransactionIdentification); } }

        [XmlIgnore]
        public bool OriginalTransactionSpecified { get { return OriginalTransaction != null; } }

        [XmlIgnore]
        public bool TransactionDetailsSpecified { get { return TransactionDetails != null; } }

        /// <summary>
        /// A response code equal to the enum's zero value is never written.
        /// </summary>
        [XmlIgnore]
        public bool ResponseSpecified { get { return Response != default(ResponseCode); } }
        #endregion

    }
}
