/*
 * Checks SDK behaviour without the web service. It covers BasicHttpClient's host refusal, loopback
 * use and form posting, the TMS management plan and the activation signature, Pix charge and
 * refund reports, the POI status request and report, and epoch text conversion. Tests that need a
 * server use LoopbackResponder, whose callback picks the reply, sometimes by request path. Its
 * recorded requests let a test inspect the exact bytes and headers that were sent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Communication.Sdk.Extensions;
using Communication.Sdk.HttpCommunication;
using Communication.Sdk.Serialization;
using Pix.Sdk.Domain;
using Pix.Sdk.Report;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Services.Response;
using Poi.Sdk.Specification;
using Poi.Sdk.TransactionStatus;
using Poi.Sdk.TransactionStatus.Entry;
using Poi.Sdk.TransactionStatus.Report;
using Poi.Sdk.TransactionStatus.Tag;
using Tms.Sdk.Client;
using Tms.Sdk.Common.Tags;
using Tms.Sdk.ManagementPlan;
using Tms.Sdk.ManagementPlan.Tags;
using TmsAction = Tms.Sdk.ManagementPlan.Tags.Action;
using Xunit;

namespace AutoTEF.Tests
{
    public class SdkRulesTests
    {
        [Fact]
        public void BasicHttpClient_refuses_private_hosts_before_sending_and_lets_loopback_through()
        {
            var client = new BasicHttpClient(new Uri("http://192.168.1.20:9/"));
            // Get and Post both refuse the private address by throwing ArgumentException.
            Assert.Throws<ArgumentException>(() => client.Get("x", TimeSpan.FromSeconds(1)));
            Assert.Throws<ArgumentException>(() => client.Post(new StringContent("x"), "x", TimeSpan.FromSeconds(1)));

            // Checked without a request, so that no packet can go to these hosts.
            var isInternal = typeof(BasicHttpClient).GetMethod("IsInternalIp", BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(string) });
            // The hosts cover the 10/8, 172.16/12 and 169.254/16 IPv4 ranges, an IPv6 unique-local
            // and a link-local address, and an IPv4-mapped IPv6 form of a private address.
            foreach (var host in new[] { "10.1.2.3", "172.20.0.5", "169.254.1.1", "fd00::1", "fe80::1", "::ffff:10.1.2.3" })
                Assert.True((bool)isInternal.Invoke(client, new object[] { host }), host);
            Assert.False((bool)isInternal.Invoke(client, new object[] { "172.32.0.1" }));

            using var responder = new LoopbackResponder(r => (200, "pong"));
            // Loopback is let through: the responder answers any path with pong, and Get returns
            // that body as text.
            Assert.Equal("pong", new BasicHttpClient(new Uri(responder.BaseUri)).Get("ping", TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void Tms_management_plan_without_a_table_gives_no_version_for_it()
        {
            // The plan's data set names only the AIDS table, at version 7. So the report fills
            // AidVersion and leaves CardBrandVersion null.
            var plan = new ManagementPlanResponse { Data = new ManagementPlanReplacementData { ManagementPlanReplacement = new ManagementPlanReplacement
            {
                DataSet = new DataSet { Content = new Content { Action = new List<TmsAction> { new TmsAction { DataSetIdentification = new DataSetIdentification { Name = "AIDS", Version = "7" } } } } }
            } } };
            // All three TMS addresses point at this one responder, which returns the serialized
            // plan for every request.
            using var responder = new LoopbackResponder(r => (200, new XmlBasicSerializer().Serialized(plan)));

            var report = TmsProvider.Get(responder.BaseUri, responder.BaseUri, responder.BaseUri).ManageTables("SAK00000000000000000001");

            Assert.Equal("7", report.AidVersion);
            Assert.Null(report.CardBrandVersion);
        }

        [Fact]
        public void Pix_charge_carries_its_additional_information_and_a_refund_succeeds_only_when_the_bank_takes_it()
        {
            var charge = new CreatePixEntry { PixKey = "pix@merchant.example", Amount = 12.5m, Message = "pedido", AccountId = "acc-0001" };
            // The added name and value must come out as the only element of the request's
            // AdditionalInformation.
            charge.AddInformation("pedido", "1");
            var information = ((PaymentPixRequest)charge.GetRequest()).AdditionalInformation.Single();
            Assert.Equal(("pedido", "1"), (information.Name, information.Value));

            var refund = new GiveBackPixRequest(new GiveBackPixEntry { TransactionId = "tx1", EndTwoEndIdentification = "E1", Amount = 1m, AccountId = "acc-0001" });
            // Status DEVOLVIDO maps to response code 0000, while NAO_REALIZADO makes the report
            // unsuccessful.
            Assert.Equal("0000", new GiveBackPixReport(refund, new GiveBackPixResponse { Status = "DEVOLVIDO" }).ResponseCode);
            Assert.False(new GiveBackPixReport(refund, new GiveBackPixResponse { Status = "NAO_REALIZADO" }).WasSuccessful);
        }

        [Fact]
        public void Poi_status_request_asks_for_each_key_and_its_report_reads_the_amount_with_a_dot()
        {
            // Only checks that this entry, with an initiator key, passes through the specification
            // without throwing; its result is not asserted.
            new TransactionStatusReportSpecification().IsSatisfiedBy(new TransactionStatusReportEntry { SaleAffiliationKey = "SAK1", InitiatorTransactionKey = new List<string> { "ITK-1" } });
            var entry = new TransactionStatusReportEntry { SaleAffiliationKey = "SAK1", AcquirerTransactionKey = new List<string> { "ATK-1", "ATK-2" }, InitiatorTransactionKey = new List<string>() };
            // Each acquirer key in the entry must appear in the ISO 20022 XML, even when the
            // initiator key list is empty.
            var xml = new TransactionStatusReportRequest(entry).GetAsIso20022RawXml();
            Assert.Contains("ATK-1", xml);
            Assert.Contains("ATK-2", xml);

            var culture = CultureInfo.CurrentCulture;
            // pt-BR uses a comma as its decimal separator, so reading 12.50 as 12.50m shows the
            // amount is parsed independently of culture. The finally block restores the previous
            // culture for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                var report = new AuthorizationStatusReport(new Poi.Sdk.TransactionStatus.Tag.Authorization { OrgnlAmt = "12.50" }, new Summary { Instlmt = new InstallmentTransaction() });
                Assert.Equal(12.50m, report.Amount);
                // The authorization carries no date, so DateTime stays null.
                Assert.Null(report.DateTime);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Data contract whose GrantType property goes out as grant_type, while Scope keeps its
        /// property name.
        /// </summary>
        [DataContract]
        public sealed class FormRequest
        {
            [DataMember] public string Scope { get; set; }
            [DataMember(Name = "grant_type")] public string GrantType { get; set; }
        }

        [Fact]
        public void BasicHttpClient_posts_a_form_under_each_data_member_name_or_else_the_property_name()
        {
            using var responder = new LoopbackResponder(r => (200, "{}"));
            new BasicHttpClient(new Uri(responder.BaseUri)).PostAsForm(new FormRequest { Scope = "cob.read", GrantType = "client_credentials" }, "token", TimeSpan.FromSeconds(5), null);
            // The body must list Scope before grant_type, joined by an ampersand.
            Assert.Equal("Scope=cob.read&grant_type=client_credentials", Encoding.UTF8.GetString(responder.Requests.Single().Body));
        }

        [Fact]
        public void Epoch_milliseconds_text_converts_to_its_date_and_empty_text_is_refused()
        {
            // The text is read as milliseconds since the Unix epoch; empty text throws
            // ArgumentException.
            Assert.Equal(new DateTime(2016, 12, 7, 21, 7, 35, 988), "1481144855988".ToDateTime());
            Assert.Throws<ArgumentException>(() => "".ToDateTime());
        }

        [Fact]
        public void Tms_activation_signs_the_body_it_sends()
        {
            // A TMS rejection document returned for /Report. Activate must not throw on it, or the
            // checks on what was sent would never run.
            const string rejection = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<Document xmlns=\"urn:TerminalManagementRejectionV02.1\"><TermnlMgmtRjctn><Hdr><FrmtVrsn>2.0</FrmtVrsn></Hdr>" +
                "<Rjct><RjctRsn>SECU</RjctRsn><AddtlInf>Unknown merchant</AddtlInf></Rjct></TermnlMgmtRjctn></Document>";
            // The POI host clock answers without a date, so the signature takes the local time.
            using var responder = new LoopbackResponder(r => r.Path == "/Report" ? (200, rejection) : (200, "{\"Success\":true,\"Data\":{}}"));

            TmsProvider.Get(responder.BaseUri, responder.BaseUri, responder.BaseUri).Activate("123456789");

            // Exactly one request went to /Report; both its affiliation header and its body must
            // carry the merchant code.
            var sent = responder.Requests.Single(r => r.Path == "/Report");
            Assert.Equal("123456789", sent.Headers["X-TMS-Terminal-AffiliationCode"]);
            XNamespace ns = "urn:StatusReportV02.1";
            var document = XDocument.Parse(Encoding.UTF8.GetString(sent.Body));
            Assert.Equal(ns + "Document", document.Root.Name);
            // The body must contain exactly one POI component of type MRPR, and it holds the
            // merchant code as its identifier.
            var merchant = document.Descendants(ns + "POICmpnt").Single(c => (string)c.Element(ns + "Tp") == "MRPR");
            Assert.Equal("123456789", (string)merchant.Element(ns + "Id").Element(ns + "Id"));

            // Key:Signature:Nonce:Timestamp, the signature over the body exactly as it was sent.
            var parts = sent.Headers["Authorization"].Split(':', 4);
            // Rebuilds the expected signature from the key, POST, the full /Report URI, the
            // timestamp, the nonce, the base64 body and the salt. The text is upper-cased, hashed
            // with SHA-256 and base64-encoded.
            string Sign(byte[] body) => Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(
                $"{parts[0]}:POST:{responder.BaseUri}Report:{parts[3]}:{parts[2]}:{Convert.ToBase64String(body)}<client-salt>".ToUpper())));
            Assert.Equal("<client-key>", parts[0]);
            // The timestamp must fall within the minute before this check.
            Assert.InRange(DateTimeOffset.Parse(parts[3]), DateTimeOffset.Now.AddMinutes(-1), DateTimeOffset.Now);
            Assert.Equal(Sign(sent.Body), parts[1]);
            // Appending one space byte changes the expected value, which shows that the body
            // really enters the hash.
            Assert.NotEqual(Sign(sent.Body.Concat(new byte[] { 32 }).ToArray()), parts[1]);
        }
    }
}
