/*
 * Builds the XML transaction status report request from an entry of lookup keys, and declares the
 * matching response document type. The entry constructor calls BuildRequest, which first makes a
 * fresh header with message function, protocol version and creation time. It then adds one
 * transaction per key, asking for both the operations and summary reports. The root attributes
 * give each document its element name and ISO namespace.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Serialization;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Tag;
using Poi.Sdk.TransactionStatus.Tag;
using Poi.Sdk.TransactionStatus.Entry;
using Tms.Sdk.Common.Base;
using AbstractResponse = Poi.Sdk.Common.Base.AbstractResponse;

namespace Poi.Sdk.TransactionStatus
{
    /// <summary>
    /// The serializer writes the root as Document in the request namespace.
    /// </summary>
    [XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorTransactionStatusReportRequestV02.1", IsNullable = false)]
    public sealed class TransactionStatusReportRequest : AbstractSerializableIso20022, IRequest
    {
        [XmlElement("AccptrTxStsRptRq")]
        public AccptrTxStsRptRq Data { get; set; }

        /// <summary>
        /// The entry only feeds BuildRequest and is never written to the XML.
        /// </summary>
        [XmlIgnore]
        public TransactionStatusReportEntry Entry { get; set; }

        /// <summary>
        /// A public parameterless constructor is what XmlSerializer needs to create the type. Data
        /// stays null until BuildRequest runs.
        /// </summary>
        public TransactionStatusReportRequest()
        {
        }

        public TransactionStatusReportRequest(TransactionStatusReportEntry entry)
        {
            Entry = entry;
            BuildRequest();
        }

        /// <summary>
        /// Entry must be set first. CreateHeader has to run first because it creates Data, so each
        /// call replaces the whole body, never adds to it.
        /// </summary>
        public void BuildRequest()
        {
            CreateHeader();

            Data.TxStsRpt = new TxStsRpt();
            Data.TxStsRpt.TransactionCollection = new Collection<TransactionSts>();

            // Acquirer keys take priority: the initiator keys are used only when the acquirer key
            // list is empty or unset. Each key gets its own transaction.
            foreach (var transactionSts in Entry.AcquirerTransactionKey?.Count > 0 ? CreateTransactionATK() : CreateTransactionITK())
                Data.TxStsRpt.TransactionCollection.Add(transactionSts);
        }

        private void CreateHeader()
        {
            Data = new AccptrTxStsRptRq();
            Data.HeaderTransaction = new HeaderTransaction();
            Data.HeaderTransaction.MessageFunction = MessageFunctionCode.TransactionStatusReportRequest;
            Data.HeaderTransaction.ProtocolVersion = "2.0";
            // The creation time is local, with no UTC offset, and formatted culture-invariant.
            Data.HeaderTransaction.CreationDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A lazy iterator: its loop runs only as BuildRequest enumerates it. For keys ["A","B"] it
        /// yields two transactions, with RcptTxId "A" and "B" and InitrTxId empty.
        /// </summary>
        private IEnumerable<TransactionSts> CreateTransactionATK()
        {
            foreach (var rcptTxId in Entry.AcquirerTransactionKey)
            {
                var transactionSts = new TransactionSts();
                transactionSts.TxRpt = new Collection<TransactionStatus.TypeCode.TransactionReportType>();
                transactionSts.TxRpt.Add(TransactionStatus.TypeCode.TransactionReportType.OPRS);
                transactionSts.TxRpt.Add(TransactionStatus.TypeCode.TransactionReportType.SUMM);
                transactionSts.OrgnlTx = new OrgnlTx();
                transactionSts.OrgnlTx.RcptTxId = rcptTxId;
                // An empty string rather than null, so the serializer still writes the element,
                // empty.
                transactionSts.OrgnlTx.InitrTxId = string.Empty;
                yield return transactionSts;
            }
        }

        /// <summary>
        /// Runs only when the acquirer key list is empty or null. The initiator key list must then
        /// be non-null, or the loop throws.
        /// </summary>
        private IEnumerable<TransactionSts> CreateTransactionITK()
        {
            foreach (var InitrTxId in Entry.InitiatorTransactionKey)
            {
                var transactionSts = new TransactionSts();
                transactionSts.TxRpt = new Collection<TransactionStatus.TypeCode.TransactionReportType>();
                transactionSts.TxRpt.Add(TransactionStatus.TypeCode.TransactionReportType.OPRS);
                transactionSts.TxRpt.Add(TransactionStatus.TypeCode.TransactionReportType.SUMM);
                transactionSts.OrgnlTx = new OrgnlTx();
                transactionSts.OrgnlTx.RcptTxId = string.Empty;
                transactionSts.OrgnlTx.InitrTxId = InitrTxId;
                yield return transactionSts;
            }
        }
    }

    /// <summary>
    /// Every response member comes from AbstractResponse. This type supplies only the response root
    /// name and namespace.
    /// </summary>
    [XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorTransactionStatusReportResponseV02.1", IsNullable = false)]
    public sealed class TransactionStatusReportResponse : AbstractResponse
    {
        public TransactionStatusReportResponse() { }
    }
}
