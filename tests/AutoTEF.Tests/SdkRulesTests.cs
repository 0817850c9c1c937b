using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Communication.Sdk.HttpCommunication;
using Tms.Sdk.Client;
using Xunit;

namespace AutoTEF.Tests
{
    public class SdkRulesTests
    {
        [Fact]
        public void BasicHttpClient_refuses_private_hosts_before_sending_and_lets_loopback_through()
        {
            var client = new BasicHttpClient(new Uri("http://192.168.1.20:9/"));
            Assert.Throws<ArgumentException>(() => client.Get("x", TimeSpan.FromSeconds(1)));
            Assert.Throws<ArgumentException>(() => client.Post(new StringContent("x"), "x", TimeSpan.FromSeconds(1)));

            using var responder = new LoopbackResponder(r => (200, "pong"));
            Assert.Equal("pong", new BasicHttpClient(new Uri(responder.BaseUri)).Get("ping", TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void Tms_activation_signs_the_body_it_sends()
        {
            const string rejection = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<Document xmlns=\"urn:TerminalManagementRejectionV02.1\"><TermnlMgmtRjctn><Hdr><FrmtVrsn>2.0</FrmtVrsn></Hdr>" +
                "<Rjct><RjctRsn>SECU</RjctRsn><AddtlInf>Unknown merchant</AddtlInf></Rjct></TermnlMgmtRjctn></Document>";
            using var responder = new LoopbackResponder(r => r.Path == "/Report" ? (200, rejection) : (404, ""));

            TmsProvider.Get(responder.BaseUri, responder.BaseUri, responder.BaseUri).Activate("123456789");

            var sent = responder.Requests.Single(r => r.Path == "/Report");
            Assert.Equal("123456789", sent.Headers["X-TMS-Terminal-AffiliationCode"]);
            XNamespace ns = "urn:StatusReportV02.1";
            var document = XDocument.Parse(Encoding.UTF8.GetString(sent.Body));
            Assert.Equal(ns + "Document", document.Root.Name);
            var merchant = document.Descendants(ns + "POICmpnt").Single(c => (string)c.Element(ns + "Tp") == "MRPR");
            Assert.Equal("123456789", (string)merchant.Element(ns + "Id").Element(ns + "Id"));

            // Key:Signature:Nonce:Timestamp, the signature over the body exactly as it was sent.
            var parts = sent.Headers["Authorization"].Split(':', 4);
            string Sign(byte[] body) => Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(
                $"{parts[0]}:POST:{responder.BaseUri}Report:{parts[3]}:{parts[2]}:{Convert.ToBase64String(body)}<client-salt>".ToUpper())));
            Assert.Equal("<client-key>", parts[0]);
            Assert.Equal(Sign(sent.Body), parts[1]);
            Assert.NotEqual(Sign(sent.Body.Concat(new byte[] { 32 }).ToArray()), parts[1]);
        }
    }
}
