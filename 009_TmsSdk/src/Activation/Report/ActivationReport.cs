/*
 * Wraps one activation request and its response and exposes the outcome through IActivationReport.
 * Success means a response exists and carries no rejection data. Merchant fields are then read
 * from the first acceptor-configuration data set. Rejection code and text are read only when a
 * response came back rejected. The zenvania is taken from the request rather than the response,
 * and SendActivationReceipt builds an email receipt from these same properties.
 */
namespace Tms.Sdk.Activation.Report
{
    using System.Linq;

    using interfaces;

    using Tms.Sdk.Common.Base;
    using Tms.Sdk.Common.Tags;
    using Tms.Sdk.Common.Tags.TypeCodes;

    using global::Receipt.Sdk.Services;

    using global::Receipt.Sdk.Model;

    internal sealed class ActivationReport: IActivationReport
    {
        #region Provided

        /// <summary>
        /// Takes the first data set of the request and returns the Model of component item "2",
        /// where ActivationRequest puts the zenvania; the match is on the string "2", so the number
        /// must stay identical on both sides.
        /// </summary>
        public string ZenvaNia => Request.Data.StatusReport.DataSet.FirstOrDefault()
            .Content.PoiComponentList.Where(x => x.Identification.ItemNumber.Equals("2"))
            .FirstOrDefault().Identification.Model;

        public Address Address
        {
            get
            {
                // Without a successful response this returns null instead of reading configuration
                // data; CompanyName, IdentityCode and SaleAffiliationKey use the same guard.
                if (WasSuccessful)
                {
                    return Response.ConfigurationData
                        .AcceptorConfiguration.DataSet.FirstOrDefault()
                        .Content.MerchantParameter.Address;
                }

                return null;
            }
        }

        public string CompanyName
        {
            get
            {
                if (WasSuccessful)
                {
                    return Response.ConfigurationData
                        .AcceptorConfiguration.DataSet.FirstOrDefault()
                        .Content.MerchantParameter.CompanyName;
                }

                return null;
            }
        }

        public string IdentityCode
        {
            get
            {
                if (WasSuccessful)
                {
                    // The identity code is the merchant's LegalIdentification field under another
                    // name.
                    return Response.ConfigurationData
                        .AcceptorConfiguration.DataSet.FirstOrDefault()
                        .Content.MerchantParameter.LegalIdentification;
                }

                return null;
            }
        }

        public TmsRejectReasonCode ResponseCode
        {
            get
            {
                // There are three cases: no response gives Undefined, a rejected response gives
                // its reject reason, and a successful response also gives Undefined.
                if (WasSuccessful == false && Response != null)
                {
                    return Response.RejectionData.Reject.RejectReason;
                }

                return TmsRejectReasonCode.Undefined;
            }
        }

        public string ResponseReason
        {
            get
            {
                if (WasSuccessful == false && Response != null)
                {
                    return Response.RejectionData.Reject.AdditionalInformation;
                }

                return null;
            }
        }

        public string SaleAffiliationKey
        {
            get
            {
                if (WasSuccessful)
                {
                    return Response.ConfigurationData.AcceptorConfiguration.DataSet.FirstOrDefault()
                        .Content.MerchantParameter.SaleAffiliationKey;
                }

                return null;
            }
        }

        public bool WasSuccessful
        {
            get
            {
                // Only the presence of RejectionData decides failure, and a null Response counts
                // as failure; for example, a Response with RejectionData null gives true.
                if (Response != null &&
                    Response.RejectionData == null)
                {
                    return true;
                }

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
        #endregion

        private ActivationRequest Request { get; set; }

        private AbstractResponse Response { get; set; }

        /// <summary>
        /// Neither argument is checked; a null response is accepted and makes WasSuccessful false.
        /// </summary>
        public ActivationReport(ActivationRequest request, AbstractResponse response)
        {
            Request = request;
            Response = response;
        }

        public void SendActivationReceipt(string email)
        {
            // The receipt is sent by email to the address passed in here.
            var receiptService = ReceiptFactory.Build(ReceiptType.EMAIL, email);
            // Values come from this report's own properties, so the zenvania comes from the
            // request and the company details come from the response.
            var parameters = new ActivationBodyParameters
            {
                CompanyZenvaNia = ZenvaNia,
                CompanyName = CompanyName,
                CompanyAddress = Address.ToString(),
                CompanyLegalIdentification = IdentityCode
            };
            // Body parameters are added before Send is called.
            receiptService.AddBodyParameters(parameters);
            receiptService.Send();
        }
    }
}
