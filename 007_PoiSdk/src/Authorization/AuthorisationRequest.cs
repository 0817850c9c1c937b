/*
 * Builds an acceptor authorisation request document from an AuthorizationEntry, serialized under
 * the Document root in the AcceptorAuthorisationRequestV02.1 namespace. The entry constructor
 * stores the entry and runs BuildRequest. BuildRequest chains private steps that each return this,
 * and every step reads the shared Entry and writes into the shared Data tree. The header and
 * environment steps create the objects the later steps write into, so they must run first.
 * Optional parts such as the security code, tracks, online PIN block and splits are left null or
 * empty, so they drop out of the XML.
 */
using System;
using System.Xml.Serialization;
using Poi.Sdk.Authorization.Entry;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Tms.Sdk.Common.Tags.TypeCodes;

namespace Poi.Sdk.Authorization
{
    /// <summary>
    /// Class that builds the message
    /// </summary>
    [XmlRoot(
        ElementName = "Document",
        Namespace = "urn:AcceptorAuthorisationRequestV02.1",
        IsNullable = false)]
    public sealed class AuthorisationRequest : Tms.Sdk.Common.Base.AbstractSerializableIso20022, IRequest
    {
        /// <summary>
        /// Root
        /// </summary>
        [XmlElement(ElementName = "AccptrAuthstnReq")]
        public AcceptorAuthorisationRequestData Data { get; set; }

        /// <summary>
        /// Source values for every builder step. Only the entry constructor sets it, and it is kept
        /// out of the serialized XML.
        /// </summary>
        [XmlIgnore]
        private AuthorizationEntry Entry { get; set; }

        /// <summary>
        /// Leaves Data and Entry unset, as XmlSerializer needs when creating instances.
        /// BuildRequest needs Entry, so building works only through the entry constructor.
        /// </summary>
        public AuthorisationRequest() { }

        /// <summary>
        /// Stores the entry first, because every step of BuildRequest reads it.
        /// </summary>
        public AuthorisationRequest(AuthorizationEntry entry)
        {
            Entry = entry;

            BuildRequest();
        }

        /// <summary>
        /// The order matters. CreateHeader allocates Data, and CreateEnviroment allocates
        /// AuthorisationRequest and EnvironmentData, which the card and cardholder steps then fill.
        /// Calling this again discards the earlier tree, because CreateHeader assigns a new Data.
        /// </summary>
        public void BuildRequest() =>
            CreateHeader()
                .CreateEnviroment()
                .CreateCard()
                .CreateCardHolder()
                .CreateContext()
                .CreateTransaction()
                .CreateSplit();

        /// <summary>
        /// Starts a fresh tree, with the fixed authorisation-request function and protocol version.
        /// The partner module version and short name become the initiating party.
        /// </summary>
        private AuthorisationRequest CreateHeader()
        {
            Data = new AcceptorAuthorisationRequestData();

            Data.Header = new TransactionStatus.Tag.HeaderTransaction();
            Data.Header.MessageFunction = MessageFunctionCode.AuthorisationRequest;
            Data.Header.ProtocolVersion = "2.0";
            // Local clock time with no offset. It is a separate DateTime.Now call from the
            // transaction timestamp, so the two values can differ slightly.
            Data.Header.CreationDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Data.Header.InitiatingParty = new GenericIdentification();
            Data.Header.InitiatingParty.Identification = Entry.ModuleAcquirerVersion;
            Data.Header.InitiatingParty.ShortName = Entry.ShortNamePartner;

            return this;
        }

        /// <summary>
        /// Creates the request body and its environment, then the merchant and POI parts that later
        /// steps rely on.
        /// </summary>
        private AuthorisationRequest CreateEnviroment()
        {
            Data.AuthorisationRequest = new AuthorisationRequestData();
            Data.AuthorisationRequest.EnvironmentData = new Tag.Environment();

            Data.AuthorisationRequest.EnvironmentData.Merchant = new MerchantData();
            Data.AuthorisationRequest.EnvironmentData.Merchant.Identification = new GenericIdentification();
            Data.AuthorisationRequest.EnvironmentData.Merchant.Identification.Identification = Entry.SaleAffiliationKey;

            // Keeps at most the first 22 characters: a 30-character name yields its first 22, and
            // a 10-character name is kept whole. CompanyName must be non-null.
            Data.AuthorisationRequest.EnvironmentData.Merchant.Identification.ShortName =
                Entry.CompanyName.Substring(0, Entry.CompanyName.Length > 22 ? 22 : Entry.CompanyName.Length);

            Data.AuthorisationRequest.EnvironmentData.Poi = new PointOfInteraction();
            // Joins both names with a pipe, so "A" and "B" give "A|B". string.Join writes a null
            // part as empty.
            Data.AuthorisationRequest.EnvironmentData.Poi.SystemName = string.Join("|",
                Entry.SystemName, Entry.ShortNamePartner);
            Data.AuthorisationRequest.EnvironmentData.Poi.Capabilities = new CapabilitiesData();
            Data.AuthorisationRequest.EnvironmentData.Poi.Capabilities.PrintLineWidth = "39";

            Data.AuthorisationRequest.EnvironmentData.Poi.PoiComponent =
                new Tms.Sdk.Common.Tags.PoiComponent();
            Data.AuthorisationRequest.EnvironmentData.Poi.PoiComponent.Type =
                PoiComponentTypeCode.PaymentApplication;
            Data.AuthorisationRequest.EnvironmentData.Poi.PoiComponent.Identification =
                new Tms.Sdk.Common.Tags.PoiComponentIdentification();
            Data.AuthorisationRequest.EnvironmentData.Poi.PoiComponent.Identification.Model =
                Entry.TerminalModel;
            Data.AuthorisationRequest.EnvironmentData.Poi.PoiComponent.Identification.ProviderIdentification =
                Entry.TerminalManufacturer;
            // The same cap as the merchant name, but at 32 characters. SerialNumber must be
            // non-null.
            Data.AuthorisationRequest.EnvironmentData.Poi.PoiComponent.Identification.SerialNumber =
                Entry.SerialNumber.Substring(0, Entry.SerialNumber.Length > 32 ? 32 : Entry.SerialNumber.Length);
            Data.AuthorisationRequest.EnvironmentData.Poi.PoiComponent.Status =
                new Tms.Sdk.Common.Tags.StatusData();
            Data.AuthorisationRequest.EnvironmentData.Poi.PoiComponent.Status.VersionNumber =
                Entry.VersionNumber;

            return this;
        }

        private AuthorisationRequest CreateCard()
        {
            Data.AuthorisationRequest.EnvironmentData.Card = new CardData();

            Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData = new PlainCardDataData();
            // A zero sequence number is sent as "00". Any other value goes through ToString
            // without padding, so 1 becomes "1".
            Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.CardSequenceNumber =
                Entry.Card.PrimaryAccountNumberSequenceNumber != 0
                ? Entry.Card.PrimaryAccountNumberSequenceNumber.ToString()
                : "00";
            Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.PAN =
                Entry.CardEncryption.PrimaryAccountNumber;
            // Only the four-digit year and two-digit month, joined by a dash. The day and time are
            // dropped.
            Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.ExpiryDate =
                Entry.Card.ExpirationDate.ToString("yyyy-MM");

            // A null or empty security code leaves CardSecurityCode null, so no CardSctyCd element
            // is written.
            if (!string.IsNullOrEmpty(Entry.CardEncryption.SecurityCode))
            {
                Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.CardSecurityCode = new CardSecurityCode();
                Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.CardSecurityCode.CSCValue =
                    Entry.CardEncryption.SecurityCode;
            }

            // The list is always created. If no track is added below, it stays empty, and because
            // it uses XmlElement, no TrckData element is written.
            Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.TrackData = new System.Collections.Generic.List<TrackDataData>();

            // Each track is added only when it has non-whitespace content, in order 1, 2, 3, and
            // tagged with its number.
            if (!string.IsNullOrWhiteSpace(Entry.CardEncryption.Track1))
                Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.TrackData.Add(
                    new TrackDataData
                    {
                        TrackNumber = 1,
                        TrackValue = Entry.CardEncryption.Track1
                    });

            if (!string.IsNullOrWhiteSpace(Entry.CardEncryption.Track2))
                Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.TrackData.Add(
                    new TrackDataData
                    {
                        TrackNumber = 2,
                        TrackValue = Entry.CardEncryption.Track2
                    });

            if (!string.IsNullOrWhiteSpace(Entry.CardEncryption.Track3))
                Data.AuthorisationRequest.EnvironmentData.Card.PlainCardData.TrackData.Add(
                    new TrackDataData
                    {
                        TrackNumber = 3,
                        TrackValue = Entry.CardEncryption.Track3
                    });

            return this;
        }

        private AuthorisationRequest CreateCardHolder()
        {
            Data.AuthorisationRequest.EnvironmentData.Cardholder = new Cardholder();
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication = new AuthenticationData();

            Data.AuthorisationRequest.EnvironmentData.Cardholder.Name = Entry.Card.CardholderName;

            // Offline PIN applies only when both the KSN and the encrypted PIN are blank.
            // Returning here leaves CardholderOnlinePin null, so no PIN block is serialized; if
            // either value is present, the online path runs.
            if (string.IsNullOrWhiteSpace(Entry.Ksn) && string.IsNullOrWhiteSpace(Entry.CardEncryption.EncryptedPin))
            {
                Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.AuthenticationMethod = AuthenticationMethodCode.OfflinePin;
                return this;
            }

            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.AuthenticationMethod = AuthenticationMethodCode.OnlinePin;

            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin = new CardholderOnlinePinData();
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock = new EncryptedPINBlockData();
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.ContentType = ContentType.EncryptedData;
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.EnvelopedData = new EnvelopedDataData();
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.EnvelopedData.Recipient = new RecipientData();
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.EnvelopedData.Recipient.KEK = new KekData();
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.EnvelopedData.Recipient.KEK.KekIdentification = new KEKIdentificationData();
            // Entry.Ksn needs at least 20 characters, matching KekData.KSN_REQUIRED_LENGTH.
            // Characters 0–9 become the derivation identification and 10–19 the encrypted key. A
            // shorter KSN makes Substring throw ArgumentOutOfRangeException.
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.EnvelopedData.Recipient.KEK.KekIdentification.DerivationIdentification = Entry.Ksn.Substring(0, 10);
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.EnvelopedData.Recipient.KEK.EncryptedKey = Entry.Ksn.Substring(10, 10);

            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.EnvelopedData.EncryptedContent = new EncryptedContentData();
            Data.AuthorisationRequest.EnvironmentData.Cardholder.Authentication.CardholderOnlinePin.EncryptedPinBlock.EnvelopedData.EncryptedContent.EncryptedData = Entry.CardEncryption.EncryptedPin;

            return this;
        }

        private AuthorisationRequest CreateContext()
        {
            Data.AuthorisationRequest.Context = new ContextData();
            Data.AuthorisationRequest.Context.PaymentContext = new PaymentContextData();

            Data.AuthorisationRequest.Context.PaymentContext.CardDataEntryMode =
                Entry.Card.ReadingMode;

            Data.AuthorisationRequest.Context.PaymentContext.FallbackIndicator =
                Entry.Card.IsFallback;

            return this;
        }

        /// <summary>
        /// Adds the split block only for a non-null, non-empty list. Otherwise Split stays null and
        /// is omitted from the XML.
        /// </summary>
        private AuthorisationRequest CreateSplit()
        {
            if (Entry.Splits != null && Entry.Splits.Count > 0)
            {
                Data.AuthorisationRequest.Split = new SplitData();
                Data.AuthorisationRequest.Split.Splits = Entry.Splits;
            }

            return this;
        }


        private AuthorisationRequest CreateTransaction()
        {
            Data.AuthorisationRequest.Transaction = new Common.Tag.Transaction();
            Data.AuthorisationRequest.Transaction.InitiatorTransactionIdentification =
                Entry.InitiatorTransactionKey;

            // A card that needs a separate capture transaction always sends capture false. Only in
            // the other case does the entry's CaptureTransaction flag decide.
            if (Entry.Card.NeedsCaptureTransaction)
                Data.AuthorisationRequest.Transaction.TransactionCapture = false;
            else
                Data.AuthorisationRequest.Transaction.TransactionCapture =
                    Entry.CaptureTransaction;

            Data.AuthorisationRequest.Transaction.TransactionIdentification = new TransactionIdentificationData();
            Data.AuthorisationRequest.Transaction.TransactionIdentification.TransactionDateTime =
                DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // An empty string is still written, as an empty TxRef element, rather than being
            // omitted.
            Data.AuthorisationRequest.Transaction.TransactionIdentification.TransactionReference =
                string.Empty;

            Data.AuthorisationRequest.Transaction.TransactionDetails = new TransactionDetails();
            // A fixed currency code, the same for every request regardless of the entry.
            Data.AuthorisationRequest.Transaction.TransactionDetails.Currency = "986";
            // Converts to minor units by multiplying by 100 and keeping at most two decimals, with
            // no grouping. For example, 12.34 gives "1234", 0.5 gives "50" and 12.345 gives
            // "1234.5". The decimal separator follows the current culture.
            Data.AuthorisationRequest.Transaction.TransactionDetails.TotalAmount = (Entry.Amount * 100).ToString("0.##");
            Data.AuthorisationRequest.Transaction.TransactionDetails.AccountType = Entry.TransactionType;

            // Debit transactions and entries without an installment get a new plan of type None
            // with zero payments. A non-debit entry with an installment sends the entry's own
            // Installment object.
            if (Entry.Installment == null || Entry.TransactionType == AccountType.Debit)
            {
                Data.AuthorisationRequest.Transaction.TransactionDetails.Installment = new Installment();
                Data.AuthorisationRequest.Transaction.TransactionDetails.Installment.Type = InstallmentType.None;
                Data.AuthorisationRequest.Transaction.TransactionDetails.Installment.TotalNumberOfPayments = 0;
            }
            else
                Data.AuthorisationRequest.Transaction.TransactionDetails.Installment = Entry.Installment;

            // Chip data from CardEncryption is passed through unchanged.
            Data.AuthorisationRequest.Transaction.TransactionDetails.ICCRelatedData =
                Entry.CardEncryption.EmvData;

            return this;
        }
    }
}
