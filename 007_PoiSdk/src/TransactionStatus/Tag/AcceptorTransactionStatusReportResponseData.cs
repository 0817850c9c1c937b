/*
 * Defines the XML shape of a transaction status report response: a header and a list of
 * transactions. Each transaction holds a summary and its operations, which are one authorization
 * plus lists of captures and cancellations. The XmlElement names map short ISO element tags onto
 * readable property names.
 */
using Communication.Sdk;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Poi.Sdk.TransactionStatus.Tag
{
    public sealed class AcceptorTransactionStatusReportResponseData
    {
        [XmlElement("Hdr")]
        public HeaderTransaction Header { get; set; }

        [XmlElement("TxStsRptRspn")]
        public TransactionStsRptResponse TransactionStsRptResponse { get; set; }
    }

    public sealed class TransactionStsRptResponse
    {
        /// <summary>
        /// A collection marked XmlElement has no wrapper element. Each repeated Tx element becomes
        /// one item, in document order.
        /// </summary>
        [XmlElement("Tx")]
        public Collection<TransactionResponse> Transactions { get; set; }
    }

    public sealed class TransactionResponse
    {
        [XmlElement("Summry")]
        public Summary Summary { get; set; }

        [XmlElement("Oprs")]
        public Operations Operations { get; set; }
    }

    public sealed class InstallmentTransaction
    {
        /// <summary>
        /// This property has no XmlElement attribute, so its element name is the property name
        /// itself.
        /// </summary>
        public int TtlNbOfPmts { get; set; }
    }

    public sealed class Operations
    {
        [XmlElement("Authstn")]
        public Authorization Authorization { get; set; }

        /// <summary>
        /// Each repeated AuthstnCaptr element adds one capture, and each Cxl element below adds one
        /// cancellation.
        /// </summary>
        [XmlElement("AuthstnCaptr")]
        public Collection<Capture> AuthorizationCaptureCollection { get; set; }

        [XmlElement("Cxl")]
        public Collection<Cancellation> Cancellations { get; set; }
    }
}
