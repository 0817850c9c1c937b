/*
 * Defines the XML body of a transaction status report request. It has a header naming the
 * initiating party and a list of transactions. Each transaction lists the report types wanted and
 * identifies the original transaction by its two ids.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Common.Tag;

namespace Poi.Sdk.TransactionStatus.Tag
{
    public sealed class AccptrTxStsRptRq
    {
        [XmlElement("Hdr")]
        public HeaderTransaction HeaderTransaction { get; set; }

        [XmlElement("TxStsRpt")]
        public TxStsRpt TxStsRpt { get; set; }
    }

    /// <summary>
    /// Adds the initiating party to the common header fields it inherits.
    /// </summary>
    public sealed class HeaderTransaction : Header
    {
        [XmlElement("InitgPty")]
        public GenericIdentification InitiatingParty { get; set; }
    }

    public sealed class TxStsRpt
    {
        [XmlElement("Tx")]
        public Collection<TransactionSts> TransactionCollection { get; set; }
    }

    public sealed class TransactionSts
    {
        /// <summary>
        /// Each report type in the list is written as its own TxRpt element.
        /// </summary>
        [XmlElement("TxRpt")]
        public Collection<TransactionStatus.TypeCode.TransactionReportType> TxRpt { get; set; }

        [XmlElement("OrgnlTx")]
        public OrgnlTx OrgnlTx { get; set; }
    }

    public sealed class OrgnlTx
    {
        /// <summary>
        /// The request builder sets one of these two ids and leaves the other as an empty string.
        /// </summary>
        [XmlElement("RcptTxId")]
        public string RcptTxId { get; set; }

        [XmlElement("InitrTxId")]
        public string InitrTxId { get; set; }
    }
}
