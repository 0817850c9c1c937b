/*
 * Builds the XML body of an acceptor cancellation request from a CancellationEntry. The entry
 * constructor stores the entry and calls BuildRequest, which chains four private steps that each
 * return this: header, environment, transaction, then splits. That order is required, because
 * CreateHeader allocates Data and Data.CancellationRequest, which every later step dereferences.
 * Entry is only read during the build; the Data tree is what gets serialized.
 */
using Poi.Sdk.Cancellation.Entry;
using Poi.Sdk.Cancellation.Tag;
using System;
using System.Xml.Serialization;
using Tms.Sdk.Common.Base;

namespace Poi.Sdk.Common.Base
{
    public abstract class AbstractCancellationRequest : AbstractSerializableIso20022, IRequest
    {
        /// <summary>
        /// Stays null until BuildRequest runs, and each BuildRequest call replaces it with a
        /// freshly built tree.
        /// </summary>
        [XmlElement("AccptrCxlReq")]
        public AcceptorCancellationRequestData Data { get; set; }
        [XmlIgnore]
        public CancellationEntry Entry { get; set; }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. Built this way, Entry must be
        /// set before BuildRequest is called, or the environment step throws a
        /// NullReferenceException.
        /// </summary>
        public AbstractCancellationRequest() { }

        public AbstractCancellationRequest(CancellationEntry entry)
        {
            Entry = entry;
            BuildRequest();
        }

        public void BuildRequest()
        {
            CreateHeader()
                .CreateEnviroment()
                .CreateTransaction()
                .CreateSplit();
        }

        private AbstractCancellationRequest CreateSplit()
        {
            // The Split element is added only for a non-empty list; with null or zero splits,
            // Split stays null and is left out of the XML.
            if (Entry.Splits != null && Entry.Splits.Count > 0)
            {
                Data.CancellationRequest.Split = new Tag.SplitData();
                // The entry's list instance is shared, not copied, so later edits to Entry.Splits
                // show up in the serialized request.
                Data.CancellationRequest.Split.Splits = Entry.Splits;
            }
            return this;
        }

        /// <summary>
        /// First step of the chain: it allocates Data and stamps a creation time in local clock
        /// time, with seconds precision and no UTC offset.
        /// </summary>
        private AbstractCancellationRequest CreateHeader()
        {
            Data = new AcceptorCancellationRequestData();
            Data.CancellationRequest = new CancellationRequestData();
            Data.Header = new Tag.Header();
            Data.Header.MessageFunction = Tag.MessageFunctionCode.CancellationRequest;

            // ProtocolVersion attribute
            Data.Header.ProtocolVersion = "2.0";

            // CreationDateTime attribute
            Data.Header.CreationDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            return this;
        }
        private AbstractCancellationRequest CreateEnviroment()
        {
            Data.CancellationRequest.Environment = new Authorization.Tag.Environment();
            Data.CancellationRequest.Environment.Merchant = new Authorization.Tag.MerchantData();
            Data.CancellationRequest.Environment.Merchant.Identification = new Authorization.Tag.GenericIdentification();
            Data.CancellationRequest.Environment.Merchant.Identification.Identification = Entry.SaleAffiliationKey;
            // ShortName keeps at most 22 characters: a 30-character name keeps its first 22, and a
            // 10-character name is kept whole. A null CompanyName throws here.
            Data.CancellationRequest.Environment.Merchant.Identification.ShortName = Entry.CompanyName.Substring(0, Entry.CompanyName.Length > 22 ? 22 : Entry.CompanyName.Length);
            Data.CancellationRequest.Environment.Poi = new Tag.PointOfInteraction();
            Data.CancellationRequest.Environment.Poi.Identification = new Authorization.Tag.GenericIdentification();
            Data.CancellationRequest.Environment.Poi.Identification.Identification = "001";
            // Joined with a pipe: SystemName "Shop" and partner "P1" give "Shop|P1". A null part
            // is joined as empty text, so a null partner leaves "Shop|".
            Data.CancellationRequest.Environment.Poi.SystemName = string.Join("|", Entry.SystemName, Entry.ShortNamePartner);
            Data.CancellationRequest.Environment.Poi.Capabilities = new Tag.CapabilitiesData();
            Data.CancellationRequest.Environment.Poi.Capabilities.PrintLineWidth = "39";
            Data.CancellationRequest.Environment.Poi.PoiComponent = new Tms.Sdk.Common.Tags.PoiComponent();
            Data.CancellationRequest.Environment.Poi.PoiComponent.StandardCompliance = new Tms.Sdk.Common.Tags.StandardCompliance();
            Data.CancellationRequest.Environment.Poi.PoiComponent.StandardCompliance.Identification = Tms.Sdk.Common.Tags.TypeCodes.IdentificationCaptureCode.None;
            Data.CancellationRequest.Environment.Poi.PoiComponent.Type = Tms.Sdk.Common.Tags.TypeCodes.PoiComponentTypeCode.Terminal;
            Data.CancellationRequest.Environment.Poi.PoiComponent.Identification = new Tms.Sdk.Common.Tags.PoiComponentIdentification();
            Data.CancellationRequest.Environment.Poi.PoiComponent.Identification.Model = Entry.TerminalModel;
            Data.CancellationRequest.Environment.Poi.PoiComponent.Identification.ProviderIdentification = Entry.TerminalManufacturer;
            // The serial number is cut to its first 32 characters, the same way the merchant short
            // name is cut above.
            Data.CancellationRequest.Environment.Poi.PoiComponent.Identification.SerialNumber = Entry.SerialNumber.Substring(0, Entry.SerialNumber.Length > 32 ? 32 : Entry.SerialNumber.Length);
            Data.CancellationRequest.Environment.Poi.PoiComponent.Status = new Tms.Sdk.Common.Tags.StatusData();
            Data.CancellationRequest.Environment.Poi.PoiComponent.Status.VersionNumber = Entry.VersionNumber;
            return this;
        }
        private AbstractCancellationRequest CreateTransaction()
        {
            Data.CancellationRequest.Transaction = new Tag.Transaction();
            Data.CancellationRequest.Transaction.TransactionCapture = Entry.CaptureTransaction;
            Data.CancellationRequest.Transaction.TransactionIdentification = new Authorization.Tag.TransactionIdentificationData();
            // This is read from the clock separately from the header's creation time, so the two
            // values can differ when the build crosses a second boundary.
            Data.CancellationRequest.Transaction.TransactionIdentification.TransactionDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // Only allocated here; this build fills none of its fields.
            Data.CancellationRequest.Transaction.OriginalTransaction = new Cancellation.Tag.OriginalTransaction();
            Data.CancellationRequest.Transaction.TransactionDetails = new Tag.TransactionDetails();
            Data.CancellationRequest.Transaction.TransactionDetails.Currency = "986";
            // Amount is scaled by 100 and written without trailing zeros: 12.34 gives "1234" and
            // 12.3 gives "1230". A third decimal survives as a fraction, so 12.345 gives "1234.5".
            Data.CancellationRequest.Transaction.TransactionDetails.TotalAmount = (Entry.Amount * 100).ToString("0.##");
            Data.CancellationRequest.Transaction.TransactionDetails.ReasonCode = Entry.ReasonCode;
            Data.CancellationRequest.Transaction.TransactionDetails.AccountType = Entry.TransactionType;
            return this;
        }
    }
}
