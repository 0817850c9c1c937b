/*
 * Builds the outgoing completion advice message from a capture entry. The entry constructor stores
 * the entry and runs BuildRequest, which chains three builders through the instance each returns.
 * The header step creates Data, the environment step adds the advice with the merchant key, and
 * the transaction step fills the original transaction keys, amount and chip data. Entry stays out
 * of the serialized XML, while Data becomes the AccptrCmpltnAdvc element.
 */
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Report;
using Poi.Sdk.Common.Tag;
using Poi.Sdk.Completion.Entry;
using Poi.Sdk.Completion.Tag;
using Poi.Sdk.TransactionStatus.Tag;
using System.Xml.Serialization;
using Tms.Sdk.Common.Base;

namespace Poi.Sdk.Completion
{
    [XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorCompletionAdviceV02.1", IsNullable = false)]
    public sealed class CapturenRequest : AbstractSerializableIso20022, IRequest
    {
        /// <summary>
        /// Null until BuildRequest runs, and replaced by a new object on each call, so earlier
        /// edits to it are lost.
        /// </summary>
        [XmlElement("AccptrCmpltnAdvc")]
        public AcceptorCompletionAdviceData Data { get; set; }

        /// <summary>
        /// Source values for the builders. XmlIgnore keeps it out of the serialized document, and
        /// BuildRequest reads it without a null check.
        /// </summary>
        [XmlIgnore]
        public CaptureEntry Entry { get; set; }


        /// <summary>
        /// Leaves Data and Entry null, because the XML serializer needs a public parameterless
        /// constructor.
        /// </summary>
        public CapturenRequest() { }

        public CapturenRequest(CaptureEntry entry)
        {
            Entry = entry;
            BuildRequest();
        }

        /// <summary>
        /// The order is required: each later step writes into objects the step before it creates,
        /// so reordering the calls throws a NullReferenceException.
        /// </summary>
        public void BuildRequest()
        {
            CreateHeader()
            .CreateEnviroment()
            .CreateTransaction();
        }

        private CapturenRequest CreateHeader()
        {

            Data = new AcceptorCompletionAdviceData();
            Data.Header = new HeaderTransaction();
            Data.Header.MessageFunction = MessageFunctionCode.CompletionAdvice;
            Data.Header.ProtocolVersion = "2.0";
            // Local time to whole seconds, with no zone offset.
            Data.Header.CreationDateTime = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Data.Header.InitiatingParty = new GenericIdentification();
            Data.Header.InitiatingParty.Identification = Entry.ModuleAcquirerVersion;
            Data.Header.InitiatingParty.ShortName = Entry.ShortNamePartner;

            return this;
        }

        private CapturenRequest CreateEnviroment()
        {
            Data.CompletionAdvice = new CompletionAdvice();
            Data.CompletionAdvice.Environment = new Authorization.Tag.Environment();
            Data.CompletionAdvice.Environment.Merchant = new MerchantData();
            Data.CompletionAdvice.Environment.Merchant.Identification = new GenericIdentification();
            Data.CompletionAdvice.Environment.Merchant.Identification.Identification = Entry.SaleAffiliationKey;
            return this;
        }

        private CapturenRequest CreateTransaction()
        {
            Data.CompletionAdvice.Transaction = new Common.Tag.Transaction();
            // Both keys are copied as given; CaptureSpecification requires only one of them, so
            // the other may be null here.
            Data.CompletionAdvice.Transaction.OriginalTransaction = new Cancellation.Tag.OriginalTransaction();
            Data.CompletionAdvice.Transaction.OriginalTransaction.InitiatorTransactionIdentification = Entry.InitiatorTransactionKey;
            Data.CompletionAdvice.Transaction.OriginalTransaction.RecipientTransactionIdentification = Entry.AcquirerTransactionKey;

            Data.CompletionAdvice.Transaction.TransactionDetails = new TransactionDetails();
            Data.CompletionAdvice.Transaction.TransactionDetails.Currency = "986";
            // Amount is sent as a whole number of minor units, so 10.50 becomes "1050".
            Data.CompletionAdvice.Transaction.TransactionDetails.TotalAmount = (Entry.Amount * 100).ToString("0", System.Globalization.CultureInfo.InvariantCulture);
            Data.CompletionAdvice.Transaction.TransactionDetails.ICCRelatedData = Entry.EmvData;

            Data.CompletionAdvice.Transaction.TransactionIdentification = new TransactionIdentificationData();
            // Stamped separately from the header time, so the two can differ by the time between
            // the calls.
            Data.CompletionAdvice.Transaction.TransactionIdentification.TransactionDateTime = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            return this;
        }
    }
}
