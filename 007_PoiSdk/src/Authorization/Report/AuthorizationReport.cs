/*
 * Wraps one card authorisation outcome as read-only values and formats paper and email receipts
 * from them. A report is built either from an ISO 20022 request and response pair, or from an
 * AuthorizationEntry alone when no response exists. Getters read the request or response when
 * present and otherwise fall back to the entry or a default. Both constructors fix DateTime once
 * from the response. CreateReceipt copies card, transaction and merchant data into a PaperReceipt,
 * then renders the client and merchant copies through the overridden print methods, which extend
 * the base template text.
 */
using Poi.Sdk.Authorization.Entry;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Rejection;
using Receipt.Sdk.Model;
using Receipt.Sdk.Services;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using PoiReport.Sdk.Domain.Events;
using Tms.Sdk.interfaces;
using Action = Poi.Sdk.Authorization.Tag.Action;
using ActionTypeCode = Poi.Sdk.Authorization.TypeCode.ActionTypeCode;
using UserInterfaceCode = Poi.Sdk.Authorization.TypeCode.UserInterfaceCode;

namespace Poi.Sdk.Authorization.Report
{
    public sealed class AuthorizationReport : ReportBase, IAuthorizationReport, IAuthorizationStatusReport,
        IAuthorizationEmvReport
    {
        /// <summary>
        /// Set only through SetErrorCardDecision and null until then.
        /// </summary>
        private Error _errorPaymentCard;
        
        private IActivationReport _merchant;

        private string _responseCode;
        private string _responseReason;

        private AuthorisationRequest Request { get; set; }
        private AbstractResponse Response { get; set; }
        private AuthorizationEntry TransactionEntry { get; set; }

        /// <summary>
        /// Approval needs a response, no rejection block and an Approved authorisation result, so
        /// PartialApproved or a missing result counts as unsuccessful. The Response null check must
        /// run first because GetResponseToAuthorization dereferences Response directly.
        /// </summary>
        public bool WasSuccessful => (Response != null && Response.RejectionData == null) && (GetResponseToAuthorization()?.Response == TypeCode.ResponseCode.Approved);

        /// <summary>
        /// Walks from AuthorisationData down to the authorisation result null-safely, so any
        /// missing level yields null; callers must make sure Response itself is not null.
        /// </summary>
        private ResponseToAuthorisationData GetResponseToAuthorization() => Response.AuthorisationData?.AuthorisationResponse?.TransactionResponse?.AuthorisationResult?.ResponseToAuthorisation;

        /// <summary>
        /// Read only for non-rejected responses; a report built from an entry has no Response and
        /// returns null.
        /// </summary>
        public string AcquirerTransactionKey =>
            (Response != null && Response.RejectionData == null)
                ? Response.AuthorisationData.AuthorisationResponse.Transaction.RecipientTransactionIdentification
                : null;

        /// <summary>
        ///  Used for print/store on POS システム. Tipically this field is named 'RRN' or 'NSU' on others POS Softwares.
        /// </summary>
        public string RetrievalReferenceNumber => (Response != null && Response.RejectionData == null)
            ? Response.AuthorisationData.AuthorisationResponse.Transaction.IssuerTransactionIdentification
            : null;

        /// <summary>
        /// The request wins when present; an entry-built report has no Request and uses the entry's
        /// key instead.
        /// </summary>
        public string InitiatorTransactionKey => Request?.Data.AuthorisationRequest.Transaction.InitiatorTransactionIdentification ?? TransactionEntry?.InitiatorTransactionKey;

        public decimal Amount
        {
            get
            {
                // The response total is a string in hundredths: "1500" parses to 1500 and returns
                // 15.00. A failed parse or an unapproved result falls back to the entry amount,
                // and to zero when there is no entry either.
                if (WasSuccessful && decimal.TryParse(Response.AuthorisationData.AuthorisationResponse.Transaction.TransactionDetails.TotalAmount, out var amount))
                    return amount / 100;
                return TransactionEntry?.Amount ?? decimal.Zero;
            }
        }

        /// <summary>
        /// Fixed in the constructor by GetDateTime; null when the response carried no
        /// AuthorisationData, which includes every entry-built report.
        /// </summary>
        public DateTime? DateTime { get; private set; }

        /// <summary>
        /// Same fallback as InitiatorTransactionKey: request first, then entry, otherwise null.
        /// </summary>
        public Installment Installment => Request?.Data.AuthorisationRequest.Transaction.TransactionDetails.Installment ?? TransactionEntry?.Installment;

        public ICard Card { get; private set; }

        /// <summary>
        /// Request first, then entry, and Undefined when neither exists.
        /// </summary>
        public AccountType TransactionType =>
            Request?.Data.AuthorisationRequest.Transaction.TransactionDetails.AccountType ??
            TransactionEntry?.TransactionType ?? AccountType.Undefined;

        /// <summary>
        /// Read only from the response; Prepaid here makes CreateReceipt mark the receipt as
        /// prepaid.
        /// </summary>
        public AccountFunctionSourceType AccountFunctionSource => Response?.AuthorisationData?.AuthorisationResponse?.Transaction?.TransactionDetails?.AccountFunctionSourceType ?? AccountFunctionSourceType.Undefined;

        public IPaperReceipt Receipt { get; private set; }

        /// <summary>
        /// True whenever no response XML is available, which covers every report built from an
        /// entry.
        /// </summary>
        public bool TryAutoCancelPerformed => XmlResponse == null;

        /// <summary>
        /// Retorna o valor do saldo disponível.
        /// </summary>
        public decimal? AvailableBalance
        {
            get
            {
                // A balance is reported only for approved authorisations.
                if (!WasSuccessful)
                    return null;

                var response = Response as AuthorisationResponse;

                // The balance amount is in hundredths like TotalAmount, so 2550 becomes 25.50.
                if (response.AuthorisationData.AuthorisationResponse.TransactionResponse.AvailableBalance != null)
                    return response.AuthorisationData.AuthorisationResponse.TransactionResponse.AvailableBalance.Amount / 100;

                return null;
            }
        }

        /// <summary>
        /// For an unsuccessful response the code is the reject reason's XML enum value, or else the
        /// description of the authorisation response code. Otherwise the stored code is used:
        /// "G999" by default for an entry-built report, and null for an approved report built from
        /// a response, whose constructor never sets it.
        /// </summary>
        public string ResponseCode
            =>
                !WasSuccessful && Response != null
                    ? Response.RejectionData != null
                            ? Response.RejectionData.Reject.RejectReason.GetXmlEnumValue()
                            : Response.AuthorisationData != null
                                ? Response.AuthorisationData.AuthorisationResponse.TransactionResponse.AuthorisationResult.ResponseToAuthorisation.Response.GetDescription()
                                : null
                    : _responseCode;

        /// <summary>
        /// Mirrors ResponseCode: the reject's additional information first, then the authorisation
        /// response reason, and otherwise the stored reason, which is "Unspecified error" by
        /// default for entry-built reports.
        /// </summary>
        public string ResponseReason
            =>
                !WasSuccessful && Response != null
                    ? Response.RejectionData != null
                        ? Response.RejectionData.Reject?.AdditionalInformation
                        : 
                        (Response.AuthorisationData != null && GetResponseToAuthorization() != null) ?
                        GetResponseToAuthorization().ResponseReason
                        : null
                    : _responseReason;


        /// <summary>
        /// Retorna a mensagem Iso20022 de request em formato raw-xml
        /// </summary>
        public string XmlRequest => Request?.GetAsIso20022RawXml();

        /// <summary>
        /// Retorna a mensage Iso20022 de response em formato raw-xml
        /// </summary>
        public string XmlResponse => Response?.GetAsIso20022RawXml();

        /// <summary>
        /// Retorna a tag iccRelatedData tipo B.
        ///
        /// Contains the ICC data (EMV tags, encoded) that is returned
        /// by the acquirer to the issuer for an ICC authorisation request.
        /// The content of the Request and Confirmation will be encoded in
        /// the same way. The format of the encoding is specific to a
        /// particular acquirer-issuer-network.
        /// </summary>
        public string EmvDataToInject => Response?.AuthorisationData?.AuthorisationResponse?.Transaction?.TransactionDetails?.ICCRelatedData;

        /// <summary>
        /// Maps AuthorizationStatus to a two-character code; for example, Approved gives "00". Any
        /// other status, such as Undefined when there is no response, maps to null.
        /// </summary>
        public string AuthorizationReponseCode
        {
            get
            {
                switch (AuthorizationStatus)
                {
                    case TypeCode.ResponseCode.Approved:
                        return "00";
                    case TypeCode.ResponseCode.PartialApproved:
                        return "10";
                    case TypeCode.ResponseCode.Declined:
                        return "05";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Retorna o AuthorisationCode para informar ao PinPad por meio do SetCommandAuthorisationResponse
        /// </summary>
        public string AuthorisationCode => Response?.AuthorisationData?.AuthorisationResponse?.TransactionResponse?.AuthorisationResult?.AuthorisationCode;

        /// <summary>
        /// Obtém a bandeira
        /// </summary>
        public string BrandName => Response?.AuthorisationData?.AuthorisationResponse?.Environment?.Card?.CardBrand ?? Card?.BrandName;

        public ResponseCode AuthorizationStatus
        {
            get
            {
                if (Response != null)
                {
                    // A rejection, or a response without an authorisation result, is treated as a
                    // technical error and then reported as Declined below; any other result,
                    // partial approval included, is reported as it came.
                    var status = Response.RejectionData == null
                        ? GetResponseToAuthorization()?.Response ?? TypeCode.ResponseCode.TechnicalError
                        : TypeCode.ResponseCode.TechnicalError;

                    if (status == TypeCode.ResponseCode.Undefined || status == TypeCode.ResponseCode.TechnicalError)
                        return TypeCode.ResponseCode.Declined;

                    return status;
                }

                // With no response there is no outcome at all, and AuthorizationReponseCode then
                // yields null.
                return TypeCode.ResponseCode.Undefined;
            }
        }

        public string MessageDisplay
        {
            get
            {
                var messageDisplay = string.Empty;
                // Scans every action and keeps the content of the last DisplayMessage aimed at the
                // merchant display; the result is an empty string when nothing matches or there is
                // no response.
                Response?.AuthorisationData?.AuthorisationResponse?.TransactionResponse?.Action.ForEach(x => {
                    if (x.ActionType == ActionTypeCode.DisplayMessage && x.MessageToPresent.MessageDestination == UserInterfaceCode.MerchantDisplay)
                        messageDisplay = x.MessageToPresent.MessageContent;
                });
                return messageDisplay;

            }
        }

        /// <summary>
        /// Delegates to the card, so Card must be set.
        /// </summary>
        public bool NeedsCaptureTransactions => Card.NeedsCaptureTransaction;

        public string Enconding { get; set; }

        /// <summary>
        /// Used for a completed exchange. Response must be assigned before SetCommonProperties
        /// because GetDateTime reads it.
        /// </summary>
        internal AuthorizationReport(AuthorisationRequest request, AbstractResponse response, ICard card)
        {
            Request = request;
            Response = response;
            Card = card;
    
            SetCommonProperties();
        }
        
        /// <summary>
        /// Used when no response exists. The default code and reason are what ResponseCode and
        /// ResponseReason return, because Response stays null. The entry must not be null, since
        /// its Card is read.
        /// </summary>
        public AuthorizationReport(AuthorizationEntry transaction, string responseCode = "G999", string responseReason = "Unspecified error")
        {
            TransactionEntry = transaction;
            Card = transaction.Card;
            _responseCode = responseCode;
            _responseReason = responseReason;
   
            SetCommonProperties();
        }
  
        /// <summary>
        /// Needs a non-null merchant whose address text is not empty. DateTime.Value throws
        /// InvalidOperationException when DateTime is null, so this works only for reports whose
        /// response carried AuthorisationData.
        /// </summary>
        public void SendAuthorizationReceipt(IActivationReport merchant, string email)
        {
            if (merchant == null)
                throw new ArgumentNullException("Merchant is null.");

            if (string.IsNullOrEmpty(merchant.Address.ToString()))
                throw new ArgumentNullException("Merchant address is null or empty.");

            var service = ReceiptFactory.Build(ReceiptType.Email, email);

            var bodyParameters = new FinancialOperationParameters
            {
                ClientName = Card.CardholderName,
                CardBrand = BrandName,
                ClientMaskedCardNumber = Card.MaskedPrimaryAccountNumber,

                CompanyName = merchant.CompanyName,
                CompanyAddress = merchant.Address.ToString(),
                CompanyTaxDocumentNumber = merchant.IdentityCode,

                DisplayAidArqc = true,
                DisplayCompanyInformation = true,

                TransactionAid = Card.ApplicationId,
                TransactionAmount = Amount,
                TransactionArqc = Card.ApplicationCryptogram,
                TransactionDateTime = DateTime.Value,
                TransactionStoneId = AcquirerTransactionKey
            };

            // The body parameters are attached before Send so the email carries them.
            service.AddBodyParameters(bodyParameters);
            service.Send();
        }

        public long NetworkConnOnItfTime { get; }

        /// <summary>
        /// Runs once per constructor, and DateTime is never recomputed afterwards.
        /// </summary>
        private void SetCommonProperties()
        {
            DateTime = GetDateTime();
        }

        /// <summary>
        /// Cria recibo
        /// </summary>
        public void CreateReceipt(string zenvaNia, string merchantAddress, string merchantCity, string merchantZipCode, string merchantDocument, string merchantName, string CneHex = null)
        {
            // Order matters: card, transaction and message data must be on the receipt before
            // PrintClientVia and PrintMerchantVia read it, and Receipt is replaced only once both
            // copies are rendered.
            var receipt = new PaperReceipt();
            receipt.SetMerchant(zenvaNia, merchantAddress, merchantCity, merchantZipCode, merchantDocument, merchantName);
            // A null CneHex leaves CNE unset, so a ticket merchant copy can print an empty CNE
            // value.
            receipt.SetCne(CneHex);
            receipt.SetCard(Card, BrandName);
            // Amount here already applies the response-or-entry fallback and the division by 100.
            receipt.SetInitialTransactionData(InitiatorTransactionKey, Amount, Installment, TransactionType);
            // The prepaid flag is true only when the response names Prepaid as the account
            // function source.
            receipt.SetConclusionTransactionData(AcquirerTransactionKey, AvailableBalance, AuthorisationCode, RetrievalReferenceNumber, DateTime, AccountFunctionSource == AccountFunctionSourceType.Prepaid);

            var actions = Response?.AuthorisationData?.AuthorisationResponse?.TransactionResponse?.Action;
            if (actions != null)
            {
                // Same last-one-wins rule as MessageDisplay; a reply without actions has none.
                foreach (var action in actions.ToArray())
                {
                    if (action.ActionType == ActionTypeCode.DisplayMessage && action.MessageToPresent.MessageDestination == UserInterfaceCode.MerchantDisplay)
                        receipt.MessageDisplay = action.MessageToPresent.MessageContent;
                }
            }

            receipt.ClientVia = PrintClientVia(receipt);
            receipt.MerchantVia = PrintMerchantVia(receipt);

            Receipt = receipt;
        }

        protected override string PrintMerchantVia(IPaperReceipt receipt)
        {
            // Starts from the base merchant template and replaces its [[PRODUCTLABEL]] placeholder
            // with the product label padded to 31 characters, or removes the placeholder when
            // there is no label.
            var output = base.PrintMerchantVia(receipt);
            var productLabel = GetProductLabel(receipt);
            if (!string.IsNullOrEmpty(productLabel))
                output = output.Replace("[[PRODUCTLABEL]]", PadBoth(productLabel ?? "", 31));
            else
                output = output.Replace("[[PRODUCTLABEL]]", string.Empty);

            var builder = new StringBuilder(output);

            // The AC and AID lines appear only when the card supplied those values.
            if (!string.IsNullOrEmpty(receipt.Arqc))
                builder.AppendLine("AC:" + receipt.Arqc);

            if (!string.IsNullOrEmpty(receipt.Aid))
                builder.AppendLine("AID:" + receipt.Aid);
            
            // Tickets read by magnetic stripe or contactless print only the RRN, while tickets
            // read any other way also print the CNE on the same line. Non-ticket cards get
            // neither.
            if (receipt.IsTicket && (receipt.CardReadingType == CardReadingMode.MagneticStripe || receipt.CardReadingType == CardReadingMode.Contactless))
                builder.AppendLine("RRN:" + receipt.RetrievalReferenceNumber);
            else if(receipt.IsTicket)
                builder.AppendLine("CNE:" + receipt.CNE + "     " + "RRN:" + receipt.RetrievalReferenceNumber);

            // ProductBrandCard is non-null here, because IsTicket can only be true after SetCard
            // evaluated card.ProductBrand.ToUpper() without throwing.
            if (receipt.IsTicket)
                builder.AppendLine("VENDA VOUCHER:" + receipt.ProductBrandCard.Trim() + " - APROVADO");

            // The "C" format uses the current culture's currency symbol and decimal places.
            builder.AppendLine("TOTAL:              " + receipt.Amount.ToString("C"));
            builder.AppendLine(PadBoth("-", 31, '-'));
            // CardholderName must not be null, since it is upper-cased unconditionally.
            builder.AppendLine(PadBoth(receipt.CardholderName.ToUpper().Trim(), 31));

            // A magnetic stripe read without a PIN adds the signature acknowledgement text,
            // wrapped to 31 columns.
            if (receipt.CardReadingType == CardReadingMode.MagneticStripe && !receipt.CardNeedsPassword)
                builder.AppendLine(BreakLine("Reconheço e pagarei a dívida aqui representada".ToUpper(), 31, true));

            var descriptionTransaction = GetFormatDiscriptionTransaction(receipt);
            if (!string.IsNullOrEmpty(descriptionTransaction))
                builder.AppendLine(descriptionTransaction);

            return builder.ToString();
        }

        protected override string PrintClientVia(IPaperReceipt receipt)
        {
            // Unlike the merchant copy, this copy has no AC, AID, CNE, cardholder or signature
            // lines, but it shows the available balance when the response supplied one.
            var output = base.PrintClientVia(receipt);
            var productLabel = GetProductLabel(receipt);
            if (!string.IsNullOrEmpty(productLabel))
                output = output.Replace("[[PRODUCTLABEL]]", PadBoth(productLabel ?? "", 31));
            else
                output = output.Replace("[[PRODUCTLABEL]]", string.Empty);

            var builder = new StringBuilder(output);

            if (receipt.IsTicket)
                builder.AppendLine("RRN:" + receipt.RetrievalReferenceNumber);

            if (receipt.IsTicket)
                builder.AppendLine("VENDA VOUCHER:" + receipt.ProductBrandCard.Trim() + " - APROVADO");

            builder.AppendLine("TOTAL:              " + receipt.Amount.ToString("C"));

            if (receipt.AvailableBalance.HasValue)
                builder.AppendLine("SALDO DISPONÍVEL: " + receipt.AvailableBalance.Value.ToString("C"));

            var descriptionTransaction = GetFormatDiscriptionTransaction(receipt);
            if (!string.IsNullOrEmpty(descriptionTransaction))
                builder.AppendLine(descriptionTransaction);

            return builder.ToString();
        }

        private string GetFormatDiscriptionTransaction(IPaperReceipt receipt)
        {
            // Chip reads always print the PIN line, whatever CardNeedsPassword says; contactless,
            // EMV proximity and magnetic stripe reads print it only when a PIN was needed.
            if (receipt.CardReadingType == CardReadingMode.Chip || ((receipt.CardReadingType == CardReadingMode.Contactless || receipt.CardReadingType == CardReadingMode.EMVProximityReader) && receipt.CardNeedsPassword) || ((receipt.CardReadingType == CardReadingMode.EMVProximityReader) && receipt.CardNeedsPassword) || (receipt.CardReadingType == CardReadingMode.MagneticStripe && receipt.CardNeedsPassword))
                return PadBoth("AUTORIZAÇÃO MEDIANTE SENHA PESSOAL", 31);

            // For example, a contactless tap with CardNeedsPassword false gets "APROVADO SEM
            // SENHA".
            if ((receipt.CardReadingType == CardReadingMode.Contactless || receipt.CardReadingType == CardReadingMode.EMVProximityReader) && !receipt.CardNeedsPassword)
                return PadBoth("APROVADO SEM SENHA", 31);

            // A magnetic stripe read without a PIN relies on a signature instead.
            if (receipt.CardReadingType == CardReadingMode.MagneticStripe && !receipt.CardNeedsPassword)
                return PadBoth("APROVADO COM ASSINATURA", 31);

            // Other reading modes, such as Manual, BarCode or DigitalWallet, get no description,
            // and both print methods then skip the line.
            return null;
        }

        private DateTime? GetDateTime()
        {
            // No AuthorisationData means a rejected or absent response, so there is no timestamp.
            if (Response != null && Response.AuthorisationData != null)
            {
                try
                {
                    // The first attempt parses with the current culture.
                    return Convert.ToDateTime(Response.AuthorisationData.AuthorisationResponse.Transaction.TransactionIdentification.TransactionDateTime);
                }
                catch (FormatException)
                {
                    // Retries with en-US formatting when the current culture cannot read the text;
                    // a second FormatException propagates out of the constructor.
                    return Convert.ToDateTime(
                        Response.AuthorisationData.AuthorisationResponse.Transaction.TransactionIdentification
                            .TransactionDateTime, new CultureInfo("en-US"));
                }
                
            }
            else
                return null;
        }

        public Error GetErrorCardDecision() => _errorPaymentCard;

        /// <summary>
        /// Each call replaces any previously stored error.
        /// </summary>
        public void SetErrorCardDecision(string statusError, string emvData) => _errorPaymentCard = new Error {Code = statusError, Detail = emvData};
    }

    /// <summary>
    /// Holds receipt data. Its setters are internal, so only code in this assembly, such as
    /// AuthorizationReport and the Set methods below, fills it, and the rendered copies end up in
    /// ClientVia and MerchantVia.
    /// </summary>
    public sealed class PaperReceipt : IPaperReceipt
    {
        public PaperReceipt()
        { }

        public string AcquirerTransactionKey { get; internal set; }

        public string Aid { get; internal set; }

        public decimal Amount { get; internal set; }

        public string Arqc { get; internal set; }

        public decimal? AvailableBalance { get; internal set; }

        public string BrandName { get; internal set; }

        public string CardholderName { get; internal set; }

        public string InitiatorTransactionKey { get; internal set; }

        public InstallmentType InstallmentType { get; internal set; }

        public int TotalNumberOfPayments { get; internal set; }

        public string MaskedPrimaryAccountNumber { get; internal set; }

        public string ZenvaNia { get; internal set; }

        public string SystemSpecifications { get; internal set; }

        public DateTime? TransactionDateTime { get; internal set; }

        public AccountType? TransactionType { get; internal set; }

        public string ClientVia { get; internal set; }

        public string MerchantVia { get; internal set; }

        public CardReadingMode CardReadingType { get; internal set; }

        public bool CardNeedsPassword { get; internal set; }

        public string AuthorisationCode { get; internal set; }

        public string MessageDisplay { get; internal set; }

        public bool IsVoucher { get; internal set; }

        public bool IsCardBrandFull { get; internal set; }

        public int Doc { get; internal set; }

        public string CNE { get; internal set; }

        public decimal? TotalAmountReversal { get; internal set; }

        public string MerchantDocument { get; internal set; }

        public string MerchantName { get; internal set; }

        public string MerchantAddress { get; internal set; }

        public string MerchantCity { get; internal set; }

        public string MerchantZipCode { get; internal set; }

        public string RetrievalReferenceNumber { get; internal set; }

        public string ProductBrandCard { get; internal set; }

        public bool IsTicket { get; internal set; }

        public bool IsPrepaid { get; internal set; }

        internal void SetCne(string hex)
        {
            if (hex != null)
            {
                // Turns each pair of hex digits into one byte; for example, "4142" gives 0x41 and
                // 0x42, which read as UTF-8 give "AB". An odd-length string makes the final
                // Substring throw.
                var ba = Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
                this.CNE = Encoding.UTF8.GetString(ba).Trim();
            }
        }

        internal void SetMerchant(string zenvaNia, string merchantAddress, string merchantCity, string merchantZipCode, string merchantDocument, string merchantName)
        {
            MerchantAddress = merchantAddress;
            MerchantCity = merchantCity;
            MerchantZipCode = merchantZipCode;
            MerchantDocument = merchantDocument;
            MerchantName = merchantName;
            ZenvaNia = zenvaNia;
        }

        internal void SetReversalAmount(decimal? amount)
        {
            // Only the first non-null amount is kept; later calls never overwrite it.
            if (!TotalAmountReversal.HasValue)
                TotalAmountReversal = amount;
        }
        internal void SetCard(ICard card, string BrandName = null)
        {
            // A null card leaves every card field at its default.
            if (card != null)
            {
                Aid = card.ApplicationId;
                Arqc = card.ApplicationCryptogram;
                // An explicit brand name, such as the one taken from the response, wins over the
                // card's own brand.
                this.BrandName = BrandName ?? card.BrandName;
                ProductBrandCard = card.ProductBrand;
                CardReadingType = card.ReadingMode;
                CardNeedsPassword = card.NeedsPassword;
                CardholderName = card.CardholderName;
                IsVoucher = card.IsVoucher;
                IsCardBrandFull = card.IsCardBrandFull;
                // A ticket is a voucher whose product brand or brand name contains TICKET in any
                // letter case. card.ProductBrand is upper-cased first, so it must be non-null for
                // vouchers.
                IsTicket = card.IsVoucher && (card.ProductBrand.ToUpper().Contains("TICKET") || card.BrandName.ToUpper().Contains("TICKET"));
                // Tickets show the masked PAN, while other cards show the masked starting number.
                MaskedPrimaryAccountNumber = IsTicket ? card.MaskedPrimaryAccountNumber : card.MaskedStartingNumber;
            }
        }

        internal void SetInitialTransactionData(string initiatorTransactionKey, decimal? amount, Installment installment, AccountType accountType)
        {
            InitiatorTransactionKey = initiatorTransactionKey;
            // amount must have a value; CreateReceipt always passes a non-null decimal.
            Amount = amount.Value;

            // Without an installment the type is None rather than Undefined, and
            // TotalNumberOfPayments stays 0.
            if (installment != null)
            {
                InstallmentType = installment.Type;
                TotalNumberOfPayments = installment.TotalNumberOfPayments;
            }
            else
                InstallmentType = InstallmentType.None;

            TransactionType = accountType;
        }

        internal void SetConclusionTransactionData(string acquirerTransactionKey, decimal? availableBalance, string authorisationCode, string retrievalReferenceNumber, DateTime? transactionDateTime, bool isPrepaid)
        {
            AcquirerTransactionKey = acquirerTransactionKey;
            AvailableBalance = availableBalance;
            AuthorisationCode = authorisationCode;
            RetrievalReferenceNumber = retrievalReferenceNumber;
            TransactionDateTime = transactionDateTime;
            IsPrepaid = isPrepaid;
        }
    }
}
