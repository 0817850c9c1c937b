/*
 * Holds the relative resource paths of the Pix and auth APIs and fills their placeholders with
 * string.Format. BankServiceClient's VerifyAuth and Impl methods call these static methods to
 * build the resource passed to the HTTP clients. Values are inserted as given, without escaping.
 */
using System;

namespace Pix.Sdk.Services
{
    public class Endpoints
    {
        private const string AccessToken = "protocol/openid-connect/token";
        private const string Giveback = "api/v1/pix/{0}/devolucao/{1}";
        private const string CheckStatus = "api/v1/cob/{0}";
        private const string Payment = "api/v1/cob/";
        private const string QrCodeDinamic = "api/v1/pix_payment_invoices?account_id={0}&transaction_id={1}";
        private const string CreateQrCodeDinamic = "api/v1/pix_payment_invoices/{0}";

        public static string GetAccessTokenResource()
        {
            return AccessToken;
        }

        /// <summary>
        /// Throws when either id is null. For example, ("E1", "7") yields
        /// "api/v1/pix/E1/devolucao/7".
        /// </summary>
        public static string GetGivebackResource(string e2eid, string id)
        {
            if (e2eid == null || id == null)
            {
                throw new ArgumentNullException("parameters e2eid and id not be null");
            }

            return string.Format(Giveback, e2eid, id);
        }

        public static string GetCheckStatusResource(string txid)
        {
            if (txid == null)
            {
                throw new ArgumentNullException("parameter txid not be null");
            }

            return string.Format(CheckStatus, txid);
        }

        public static string GetPaymentResource()
        {
            return Payment;
        }

        /// <summary>
        /// There is no null check, and string.Format writes a null argument as an empty string. For
        /// example, a null account id with transaction id "5" gives
        /// "account_id=&amp;transaction_id=5".
        /// </summary>
        public static string GetDinamicQrCodeResource(string accountId, string transactionId)
        {
            return string.Format(QrCodeDinamic, accountId, transactionId);
        }

        public static string GetCreateDinamicQrCodeResource(string accountId)
        {
            return string.Format(CreateQrCodeDinamic, accountId);
        }
    }
}
