using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Communication.Sdk.Exceptions;
using Pix.Sdk.Domain;
using Pix.Sdk.Providers;
using Pix.Sdk.Services.Types;
using Talvobex.CrossPlatform.Staging;
using Tms.Sdk.Client;
using Tms.Sdk.Common.Tags.TypeCodes;
using Xunit;

namespace AutoTEF.Tests
{
    [Collection("servers")]
    public class AcquirerServersTests
    {
        private readonly ServersFixture servers;

        public AcquirerServersTests(ServersFixture servers)
        {
            this.servers = servers;
        }

        [Fact]
        public void Host_settings_point_every_server_at_the_local_replacement_keeping_the_path()
        {
            Assert.Equal(servers.BaseUri + "/", HostSettings.TmsUri);
            Assert.Equal(servers.BaseUri + "/poireport/", HostSettings.PrtUri);
            Assert.Equal(servers.BaseUri + "/auth/realms/acquirer_bank/", HostSettings.PixAuthUrl);
        }

        [Fact]
        public void Tms_activates_a_known_merchant_downloads_its_tables_and_rejects_an_unknown_one()
        {
            var tms = TmsProvider.Get(HostSettings.TmsUri, HostSettings.PhcUri, HostSettings.PrtUri);

            var known = tms.Activate("123456789");
            Assert.True(known.WasSuccessful);
            Assert.Equal("SAK00000000000000000001", known.SaleAffiliationKey);
            Assert.Equal("LOJA EXEMPLO LTDA", known.CompanyName);

            var tables = tms.DownloadEmvTables(known.SaleAffiliationKey);
            Assert.True(tables.WasSuccessful);
            Assert.Equal(new[] { "A0000000031010", "A0000000041010" }, tables.Aids.Select(a => a.ApplicationId));
            Assert.Equal(2, tables.Capks.Count);
            var brands = tms.DownloadCardBrands(known.SaleAffiliationKey);
            Assert.Contains(brands.BrandCollection, b => b.Description == "VISA" && b.Ranges.Any(r => r.IsWithin(476173)));

            var unknown = tms.Activate("000000000");
            Assert.False(unknown.WasSuccessful);
            Assert.Equal(TmsRejectReasonCode.InvalidInitiatingPartyIdentification, unknown.ResponseCode);
            Assert.Contains("000000000", unknown.ResponseReason);
        }

        [Fact]
        public void Pix_charge_is_paid_by_the_payer_and_refunded_once_up_to_its_amount()
        {
            Environment.SetEnvironmentVariable("CLIENT_PIX_ID", "autotef-pix");
            Environment.SetEnvironmentVariable("CLIENT_PIX_SECRET_PATH", Path.Combine(ServersFixture.DataFolder, "bank-client.key.pem"));
            var bank = BankServiceClientProvider.GetProvider(HostSettings.PixUrl, HostSettings.PixAuthUrl);

            var charge = bank.CreateTransaction(new CreatePixEntry { AccountId = "acc-0001", PixKey = "pix@merchant.example", Amount = 12.50m, Message = "pedido 1" });
            Assert.True(charge.WasSuccessful);
            Assert.Equal("0000", charge.ResponseCode);
            Assert.StartsWith("000201", charge.QrCodeContent);

            var status = new CheckStatusPixEntry { AccountId = "acc-0001", TransactionId = charge.TransactionId };
            Assert.Equal(StatusType.Active, bank.CheckStatus(status).Status);
            var unpaidRefund = new GiveBackPixEntry { AccountId = "acc-0001", TransactionId = charge.TransactionId, EndTwoEndIdentification = "E0", Amount = 12.50m };
            Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<HttpStatusCodeException>(() => bank.GivebackTransaction(unpaidRefund)).StatusCode);

            using (var payer = new HttpClient())
                Assert.True(payer.PostAsync($"{servers.BaseUri}/payer/cob/{charge.TransactionId}", null).Result.IsSuccessStatusCode);
            var paid = bank.CheckStatus(status);
            Assert.True(paid.WasSuccessful);
            var endToEnd = paid.Pixs.Single().EndTwoEndIdentification;

            var refund = bank.GivebackTransaction(new GiveBackPixEntry { AccountId = "acc-0001", TransactionId = charge.TransactionId, EndTwoEndIdentification = endToEnd, Amount = 10m });
            Assert.Equal("0000", refund.ResponseCode);
            var overRefund = new GiveBackPixEntry { AccountId = "acc-0001", TransactionId = charge.TransactionId, EndTwoEndIdentification = endToEnd, Amount = 2.51m };
            Assert.Equal(HttpStatusCode.BadRequest, Assert.Throws<HttpStatusCodeException>(() => bank.GivebackTransaction(overRefund)).StatusCode);
        }
    }
}
