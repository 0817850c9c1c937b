/*
 * Turns a cancellation exchange into a report. Most values are read on demand from the
 * deserialized response. That response holds either rejection data or cancellation data. When no
 * response exists, the values come from the request, the entry or stored defaults. Only
 * AmountCanceled is computed once, in the constructor. CreateReceipt gathers these values into a
 * paper receipt. It then builds the client and merchant copies by filling the base templates'
 * placeholders and appending cancellation lines.
 */
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Cancellation.Entry;
using Poi.Sdk.Common;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Rejection;
using System;
using System.Globalization;
using System.Text;

namespace Poi.Sdk.Cancellation.Report
{
    internal sealed class CancellationReport : ReportBase, ICancellationReport
    {
        /// <summary>
        /// Either the request and response are set (first constructor) or only Entry is set (second
        /// constructor). Each getter below checks for null in that order.
        /// </summary>
        private AbstractCancellationRequest Request { get; }
        private AbstractResponse Response { get; }
        public ICard Card { get; }
        private CancellationEntry Entry { get; }
        private string _responseCode;
        private string _responseReason;

        public decimal? AmountCanceled { get; }

        /// <summary>
        /// If a response exists and the cancellation was not approved, the code comes from the
        /// response: the rejection reason's XML enum value, or else the description of the
        /// authorisation response code. Otherwise the stored value is returned. The stored value is
        /// null after the request/response constructor and "G999" by default after the entry
        /// constructor.
        /// </summary>
        public string ResponseCode
        {
            get
            {
                if (!WasSuccessful && Response != null)
                {
                    if (Response.RejectionData != null)
                        return Response.RejectionData.Reject.RejectReason.GetXmlEnumValue(); 
                    else if (Response.CancellationData != null)
                        return Response.CancellationData.CancellationResponse.TransactionResponse.AuthorisationResult.ResponseToAuthorisation.Response.GetDescription();
                }
                
                return _responseCode;
            }
        }

        /// <summary>
        /// Follows the same branches as ResponseCode. It returns the rejection's additional
        /// information or the authorisation response reason. Otherwise it falls back to the stored
        /// reason, which defaults to "Unspecified error".
        /// </summary>
        public string ResponseReason
        {
            get
            {
                if (!WasSuccessful && Response != null)
                {
                    if (Response.RejectionData != null)
                        return Response.RejectionData.Reject.AdditionalInformation;
                    else if(Response.CancellationData != null)
                        return Response.CancellationData.CancellationResponse.TransactionResponse.AuthorisationResult.ResponseToAuthorisation.ResponseReason;
                }
                
                return _responseReason;
            }
        }

        public bool WasSuccessful
        {
            get
            {
                // True only when there is a response, it holds no rejection, and its result equals
                // Approved. When RejectionData is null, CancellationData and its whole chain down
                // to the response code must be present, or a NullReferenceException is thrown.
                if (this.Response != null && this.Response.RejectionData == null && this.Response.CancellationData.CancellationResponse.TransactionResponse.AuthorisationResult.ResponseToAuthorisation.Response == Authorization.TypeCode.ResponseCode.Approved)
                    return true;
                else
                    return false;
            }
        }

        public string XmlRequest
        {
            get
            {
                if (Request == null)
                    return null;

                return Request.GetAsIso20022RawXml();
            }
        }

        public string XmlResponse
        {
            get
            {
                if (Response == null)
                    return null;

                return Response.GetAsIso20022RawXml();
            }
        }

        /// <summary>
        /// A response with no rejection must carry CancellationData here, because it is
        /// dereferenced without a null check.
        /// </summary>
        public string AcquirerTransactionKey
        {
            get
            {
                if (Response != null && Response.RejectionData == null)
                    return Response.CancellationData.CancellationResponse.Transaction.RecipientTransactionIdentification;
                return null;
            }
        }

        public string InitiatorTransactionKey
        {
            get
            {
                // The request takes precedence over the entry. A report built from an entry alone
                // reports the key the caller supplied.
                if (Request != null)
                    return Request.Data.CancellationRequest.Transaction.InitiatorTransactionIdentification;
                else if (this.Entry != null)
                    return this.Entry.InitiatorTransactionKey;

                return null;
            }
        }

        public decimal? AvailableBalance
        {
            get
            {
                // The response amount is in minor units and is divided by 100. For example, 1550
                // gives 15.50. The WasSuccessful check comes first and guarantees Response is
                // non-null before the chain is read.
                if (WasSuccessful && Response.CancellationData.CancellationResponse.TransactionResponse.AvailableBalance != null)
                    return (decimal?) (Response.CancellationData.CancellationResponse.TransactionResponse.AvailableBalance.Amount / 100M);
                else
                    return null;
            }
        }

        public AccountType TransactionType
        {
            get
            {
                // If neither a request nor an entry is present, AccountType.Undefined is returned.
                if (Request != null)
                    return Request.Data.CancellationRequest.Transaction.TransactionDetails.AccountType;
                else if (this.Entry != null)
                    return this.Entry.TransactionType;
                else
                    return AccountType.Undefined;
            }
        }

        public string AuthorisationCode
        {
            get
            {
                if (this.Response != null)
                {
                    // Null-conditional access makes this safe for a rejection reply, which has no
                    // CancellationData. It then yields null instead of throwing.
                    return Response.CancellationData?.CancellationResponse?.TransactionResponse?.AuthorisationResult?.AuthorisationCode;
                }

                return null;
            }
        }

        public string BrandName
        {
            get
            {
                // The card brand in the response environment wins. When any link in that chain is
                // missing, the brand of the card passed to the constructor is used. If both are
                // absent, the result is null.
                return this.Response?.CancellationData?.CancellationResponse?.Environment?.Card?.CardBrand ?? Card?.BrandName;
            }
        }

        /// <summary>
        /// Comes from IssuerTransactionIdentification in the response. A rejection or a missing
        /// response gives null.
        /// </summary>
        public string RetrievalReferenceNumber
        {
            get
            {
                if (this.Response != null && this.Response.RejectionData == null)
                {
                    return this.Response.CancellationData.CancellationResponse.Transaction.IssuerTransactionIdentification;
                }

                return null;
            }
        }

        /// <summary>
        /// Parsed again on every read. The first attempt uses the current culture, and a
        /// FormatException retries with en-US. A second FormatException propagates to the caller.
        /// </summary>
        public new DateTime? DateTime
        {
            get
            {
                if (this.Response != null && this.Response.RejectionData == null)
                {
                    try
                    {
                        return System.Convert.ToDateTime(Response.CancellationData.CancellationResponse.Transaction.TransactionIdentification.TransactionDateTime);
                    }
                    catch (FormatException ex)
                    {
                        return System.Convert.ToDateTime(Response.CancellationData.CancellationResponse.Transaction.TransactionIdentification.TransactionDateTime, new CultureInfo("en-US"));
                    }
                }
                else
                {
                    return null;
                }
            }
            set
            {

            }
        }

        public string Enconding { get; set; }

        public IPaperReceipt Receipt { get; private set; }

        public long NetworkConnOnItfTime {
            get {
                throw new NotImplementedException();
            }
        }

        public void SendCancellationReceipt(string atk, Tms.Sdk.interfaces.IActivationReport merchant, string email, ICard card = null)
        {
        }

        /// <summary>
        /// Each field is set on the receipt before either copy is printed, because the print
        /// methods read the receipt's ticket flag, brand, amount and balance. The card argument
        /// overrides the card this report was built with. When the caller passes no rrn, the
        /// conclusion data gets null.
        /// </summary>
        public void CreateReceipt(string zenvaNia, string merchantAddress, string merchantCity, string merchantZipCode, 
                                   string merchantDocument, string merchantName, string rrn = null, ICard card = null)
        {
            var paperReceipt = new PaperReceipt();
   
            paperReceipt.SetMerchant(zenvaNia, merchantAddress, merchantCity, merchantZipCode, merchantDocument, merchantName);
            paperReceipt.SetCard(card ?? Card, this.BrandName);
            paperReceipt.SetInitialTransactionData(this.InitiatorTransactionKey, this.AmountCanceled, null, this.TransactionType);
            paperReceipt.SetConclusionTransactionData(this.AcquirerTransactionKey, this.AvailableBalance, this.AuthorisationCode, rrn, this.DateTime, false);
            paperReceipt.ClientVia = this.PrintClientVia(paperReceipt);
            paperReceipt.MerchantVia = this.PrintMerchantVia(paperReceipt);

            this.Receipt = paperReceipt;
        }

        /// <summary>
        /// Starts from the base merchant template. It either pads the product label into
        /// [[PRODUCTLABEL]] with PadBoth at width 31, or blanks the placeholder when the label is
        /// null or empty. It then appends lines to the result.
        /// </summary>
        protected override string PrintMerchantVia(IPaperReceipt receipt)
        {
            var merchantVia = base.PrintMerchantVia(receipt);

            var productLabel = this.GetProductLabel(receipt);
            if (!string.IsNullOrEmpty(productLabel))
            {
                merchantVia = merchantVia.Replace("[[PRODUCTLABEL]]", PadBoth(productLabel ?? "", 31, ' '));
            }
            else
            {
                merchantVia = merchantVia.Replace("[[PRODUCTLABEL]]", string.Empty);
            }

            var stringBuilder = new StringBuilder(merchantVia);
            // Ticket receipts get an RRN placeholder line here and, further down, a voucher line
            // that calls Trim on ProductBrandCard. That brand must therefore be non-null for
            // ticket receipts.
            if (receipt.IsTicket)
            {
                stringBuilder.AppendLine("RRN:[[RETRIEVALREFERENCENUMBER]]");
            }

            // A magnetic-stripe read gets an empty line. Every other reading mode gets the AC
            // placeholder line.
            if (receipt.CardReadingType == Authorization.Tag.CardReadingMode.MagneticStripe)
            {
                stringBuilder.AppendLine(string.Empty);
            }
            else
            {
                stringBuilder.AppendLine("AC:[[ARQCPARCEIRO]]");
            }

            if (receipt.IsTicket)
            {
                stringBuilder.AppendLine("ESTORNO VOUCHER:" + receipt.ProductBrandCard.Trim() + " - APROVADO");
            }

            // The "C" format uses the current culture's currency symbol and separators.
            stringBuilder.AppendLine("TOTAL ESTORNO:      " + receipt.Amount.ToString("C"));
            stringBuilder.AppendLine("CANCELAMENTO APROVADO");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Mirrors PrintMerchantVia, with two differences. The client copy never gets the AC line,
        /// and it adds an available-balance line when the receipt has a balance.
        /// </summary>
        protected override string PrintClientVia(IPaperReceipt receipt)
        {
            var clientVia = base.PrintClientVia(receipt);

            var productLabel = this.GetProductLabel(receipt);
            if(!string.IsNullOrEmpty(productLabel))
            {
                clientVia = clientVia.Replace("[[PRODUCTLABEL]]", PadBoth(productLabel ?? "", 31, ' '));
            }
            else
            {
                clientVia = clientVia.Replace("[[PRODUCTLABEL]]", string.Empty);
            }

            var stringBuilder = new StringBuilder(clientVia);
 
            if (receipt.IsTicket)
            {
                stringBuilder.AppendLine("RRN:[[RETRIEVALREFERENCENUMBER]]");
            }

            if (receipt.IsTicket)
            {
                stringBuilder.AppendLine("ESTORNO VOUCHER:" + receipt.ProductBrandCard.Trim() + " - APROVADO");
            }

            stringBuilder.AppendLine("TOTAL ESTORNO:      " + receipt.Amount.ToString("C"));

            if (receipt.AvailableBalance.HasValue)
            {
                stringBuilder.AppendLine("SALDO DISPONÍVEL: " + receipt.AvailableBalance.Value.ToString("C"));
            }

            stringBuilder.AppendLine("CANCELAMENTO APROVADO");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Request and Response must be assigned before GetAmount runs, because GetAmount reads
        /// Response and, through WasSuccessful, its contents.
        /// </summary>
        public CancellationReport(AbstractCancellationRequest request, AbstractResponse response, ICard card = null)
        {
            this.Request = request;
            this.Response = response;
            this.Card = card;
            this.AmountCanceled = GetAmount();
            this.DateTime = GetDateTime();
        }
        
        /// <summary>
        /// Here Response stays null. AmountCanceled is therefore null, WasSuccessful is false, and
        /// ResponseCode and ResponseReason return the values passed in.
        /// </summary>
        public CancellationReport(CancellationEntry entry, string responseCode = "G999", string responseReason = "Unspecified error")
        {
            this.Entry = entry;
            this.AmountCanceled = GetAmount();
            this._responseCode = responseCode;
            this._responseReason = responseReason;
        }

        /// <summary>
        /// With no response the result is null. A non-approved response gives the entry amount or
        /// 0. An approved response parses TotalAmount, in minor units, with the current culture and
        /// divides by 100; for example, "12345" gives 123.45. An unparsable amount gives 0.
        /// </summary>
        private decimal? GetAmount()
        {
            if (this.Response == null)
                return null;
            if (!this.WasSuccessful)
            {
                if (this.Entry != null)
                    return this.Entry.Amount;

                return 0;
            }
            if (decimal.TryParse(this.Response.CancellationData.CancellationResponse.Transaction.TransactionDetails.TotalAmount, out decimal amount))
                return amount / 100m;

            return 0;
        }

        /// <summary>
        /// Applies the same two-culture parsing as the DateTime getter. It also returns null when
        /// the response has no CancellationData.
        /// </summary>
        private DateTime? GetDateTime()
        {
            if (this.Response != null && this.Response.CancellationData != null)
            {
                try
                {
                    return System.Convert.ToDateTime(Response.CancellationData.CancellationResponse.Transaction.TransactionIdentification.TransactionDateTime);
                }
                catch (FormatException ex)
                {
                    return System.Convert.ToDateTime(Response.CancellationData.CancellationResponse.Transaction.TransactionIdentification.TransactionDateTime, new CultureInfo("en-US"));
                }
            }
            else
            {
                return null;
            }
        }
    }
}
