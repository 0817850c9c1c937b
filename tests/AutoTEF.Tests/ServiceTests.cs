/*
 * Runs the real web Program in memory through WebApplicationFactory, with settings that point it
 * at the ServersFixture servers and, unless a subclass turns it off, at a Pix client identity and
 * key. Tests post JSON to the API and read the status, codes and fields of each answer. Before
 * pinpad work they call Customer.Presents to write what the customer does. ActivatedService
 * activates merchant 123456789 on the test port when constructed. ServiceTests shares one such
 * service across its tests, while ActivationTests and PdvServiceTests each build their own.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Poi.Sdk.Authorization.TypeCode;
using Talvobex.CrossPlatform.Staging;
using Xunit;

namespace AutoTEF.Tests
{
    /// <summary>The real Program, pointed at the local servers and the stand-in pinpad on /dev/ttyPINPAD.</summary>
    public class ServiceFactory : WebApplicationFactory<Program>
    {
        protected virtual bool Pix => true;
        protected virtual bool Pdv => false;

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // HostSettings.HostUri is read when the host is built, so ServersFixture must already
            // have set it. That is why every class using this factory is in the servers
            // collection.
            builder.UseSetting("Settings:HostUri", HostSettings.HostUri);
            builder.UseSetting("Settings:IsPdv", Pdv.ToString());
            // Without these settings the service has no Pix client, which is what lets
            // ActivationTests expect a 401 from Pix.
            if (Pix)
            {
                builder.UseSetting("Settings:ClientPixId", "autotef-pix");
                builder.UseSetting("Settings:ClientPixCertificationPath", Path.Combine(ServersFixture.DataFolder, "bank-client.key.pem"));
            }
        }

        /// <summary>
        /// Blocks on the request; the route is relative to the in-memory server's base address.
        /// </summary>
        public HttpResponseMessage Post(string route, object body) => CreateClient().PostAsJsonAsync(route, body).Result;

        /// <summary>
        /// Reads the whole body as text and returns the root JSON element.
        /// </summary>
        public JsonElement Json(HttpResponseMessage response) => JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement;
    }

    /// <summary>A service activated with merchant 123456789 on /dev/ttyPINPAD.</summary>
    public class ActivatedService : ServiceFactory
    {
        public ActivatedService()
        {
            // Writes the default customer script first, because activation names the pinpad port.
            Customer.Presents();
            var response = Post("api/Activate", new { zenvaNia = "123456789", connectionName = DesktopPlatformTests.Port, partnerName = "Parceiro" });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }

        /// <summary>The approved payment's acquirer key and masked PAN.</summary>
        public (string atk, string panMask) Pay(decimal amount, string accountType = "credit")
        {
            // Fails the test on any status other than 200, then reads the acquirer key from the
            // receipt and the masked PAN from the card.
            var response = Post("api/Pay", new { amount, accountType });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var body = Json(response);
            return (body.GetProperty("receipt").GetProperty("acquirerTransactionKey").GetString(),
                    body.GetProperty("card").GetProperty("maskedPrimaryAccountNumber").GetString());
        }
    }

    [Collection("servers")]
    public class ActivationTests
    {
        private class NoPixService : ServiceFactory
        {
            protected override bool Pix => false;
        }

        [Fact]
        public void Activate_comes_first_and_refuses_empty_or_unknown_merchant_codes()
        {
            using var service = new NoPixService();
            Customer.Presents();
            // A fresh factory starts the service unactivated, so Healthcheck can report G002.
            var beforeActivation = service.CreateClient().GetAsync("api/Healthcheck").Result;
            Assert.Equal(HttpStatusCode.BadRequest, beforeActivation.StatusCode);
            Assert.Equal("G002", service.Json(beforeActivation).GetProperty("ResponseCode").GetString());

            // An empty code gives G001, while the well-formed but unknown 000000000 gives A001
            // with status 400.
            var empty = service.Post("api/Activate", new { zenvaNia = "", connectionName = DesktopPlatformTests.Port });
            Assert.Equal("G001", service.Json(empty).GetProperty("ResponseCode").GetString());
            var unknown = service.Post("api/Activate", new { zenvaNia = "000000000", connectionName = DesktopPlatformTests.Port });
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            Assert.Equal("A001", service.Json(unknown).GetProperty("ResponseCode").GetString());

            // The activation answer echoes the merchant, port and partner name, and Healthcheck
            // then reports the same merchant and port.
            var activated = service.Json(service.Post("api/Activate", new { zenvaNia = "123456789", connectionName = DesktopPlatformTests.Port, partnerName = "Parceiro" }));
            Assert.Equal("123456789", activated.GetProperty("zenvaNia").GetString());
            Assert.Equal(DesktopPlatformTests.Port, activated.GetProperty("connectionName").GetString());
            Assert.Equal("Parceiro", activated.GetProperty("partnerName").GetString());

            var health = service.Json(service.CreateClient().GetAsync("api/Healthcheck").Result);
            Assert.Equal("123456789", health.GetProperty("zenvaNia").GetString());
            Assert.Equal(DesktopPlatformTests.Port, health.GetProperty("connectionName").GetString());

            // Even after activation, Pix is refused with 401 and G401 because this factory set no
            // Pix client settings.
            var pix = service.Post("api/Pix/pay", new { accountId = "acc-0001", pixKey = "pix@merchant.example", amount = 1m });
            Assert.Equal(HttpStatusCode.Unauthorized, pix.StatusCode);
            Assert.Equal("G401", service.Json(pix).GetProperty("ResponseCode").GetString());
        }
    }

    [Collection("servers")]
    public class ServiceTests : IClassFixture<ActivatedService>
    {
        private readonly ActivatedService service;

        /// <summary>
        /// xUnit makes a new test class instance per test but keeps one ActivatedService for the
        /// class. Resetting the customer script here stops a script left by an earlier test from
        /// carrying over.
        /// </summary>
        public ServiceTests(ActivatedService service)
        {
            this.service = service;
            Customer.Presents();
        }

        [Fact]
        public void Pay_approves_credit_debit_and_installments_with_a_receipt_and_the_card()
        {
            // The default script presents the Visa card, so the brand is VISA and the masked PAN
            // ends with that number's last four digits.
            var credit = service.Post("api/Pay", new { amount = 25.90m, accountType = "credit", initiatorTransactionKey = "ITK-CREDIT-1" });
            Assert.Equal(HttpStatusCode.OK, credit.StatusCode);
            var body = service.Json(credit);
            Assert.Equal("VISA", body.GetProperty("brandName").GetString());
            Assert.Equal("ITK-CREDIT-1", body.GetProperty("receipt").GetProperty("initiatorTransactionKey").GetString());
            Assert.Equal(25.90m, body.GetProperty("receipt").GetProperty("amount").GetDecimal());
            Assert.EndsWith("0010", body.GetProperty("card").GetProperty("maskedPrimaryAccountNumber").GetString());

            // The Master card with PIN 4321 stays in force for both the debit and the installment
            // payment that follows.
            Customer.Presents(Customer.Master, "4321");
            var debit = service.Post("api/Pay", new { amount = 10m, accountType = "debit" });
            // The receipt gives the transaction type as the integer value of AccountType.Debit.
            Assert.Equal((int)AccountType.Debit, service.Json(debit).GetProperty("receipt").GetProperty("transactionType").GetInt32());
            // Installment number 3 comes back as the receipt's totalNumberOfPayments.
            var installments = service.Post("api/Pay", new { amount = 90m, accountType = "credit", installment = new { number = 3, type = 2 } });
            Assert.Equal(3, service.Json(installments).GetProperty("receipt").GetProperty("totalNumberOfPayments").GetInt32());
        }

        [Fact]
        public void Pay_gives_the_acquirers_decline_and_its_reason()
        {
            // Only the PIN changes. With 9999 the servers decline, and the service answers 400
            // with the acquirer's code and reason rather than a code of its own.
            Customer.Presents(pin: "9999");
            var response = service.Post("api/Pay", new { amount = 5m, accountType = "credit" });
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal("DECL", service.Json(response).GetProperty("responseCode").GetString());
            Assert.Equal("1017", service.Json(response).GetProperty("responseReason").GetString());
        }

        [Fact]
        public void Cancel_refunds_an_approved_payment_once()
        {
            // Pays 15 with the default card to get an acquirer key to cancel.
            var (atk, _) = service.Pay(15m);

            // The splits of a cancel are checked as the payment's are: their percentages must make 100.
            var split = service.Post("api/Cancel", new { acquirerTransactionKey = atk, amount = 15m, splits = new[] { new { amount = 50, splitType = "percentage", recipientIdentification = "R1" } } });
            // The single 50 percent split sums to 50, so the cancel fails validation. The payment
            // can still be cancelled by the next call.
            Assert.Equal("G001", service.Json(split).GetProperty("ResponseCode").GetString());

            Assert.Equal(HttpStatusCode.OK, service.Post("api/Cancel", new { acquirerTransactionKey = atk, amount = 15m }).StatusCode);
            // A second cancel of the same key is refused with reason 1014.
            var again = service.Post("api/Cancel", new { acquirerTransactionKey = atk, amount = 15m });
            Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
            Assert.Equal("1014", service.Json(again).GetProperty("responseReason").GetString());
        }

        [Fact]
        public void Pinpad_shows_a_message_and_returns_the_customers_choice()
        {
            // Showing a message needs no customer action and answers 200.
            Assert.Equal(HttpStatusCode.OK, service.Post("api/Pinpad/message", new { message = "Ola", secondMessage = "Cliente", formatMessage = "right" }).StatusCode);

            // Menu item 2 picks the second option. The answer gives its text and a zero-based
            // number, so Dois comes back as 1.
            Customer.Presents(menuItem: 2);
            var chosen = service.Json(service.Post("api/Pinpad/selection", new { header = "Escolha", options = new[] { "Um", "Dois" } }));
            Assert.Equal("Dois", chosen.GetProperty("selectedItem").GetString());
            Assert.Equal(1, chosen.GetProperty("selectedItemNumber").GetInt32());

            // Menu item 0 chooses nothing and the selection fails with 400; an empty options array
            // is refused with a validation message.
            Customer.Presents(menuItem: 0);
            Assert.Equal(HttpStatusCode.BadRequest, service.Post("api/Pinpad/selection", new { header = "Escolha", options = new[] { "Um" } }).StatusCode);
            var empty = service.Post("api/Pinpad/selection", new { header = "Escolha", options = new string[0] });
            Assert.Equal("The 'options' field must have at least 1 (one) element", service.Json(empty).GetProperty("message").GetString());
        }

        [Fact]
        public void Pix_charge_waits_for_the_payer_and_is_refunded_once_paid()
        {
            // The charge's transaction id is what the payer call, the status poll and the refund
            // all refer to.
            var pay = service.Json(service.Post("api/Pix/pay", new { accountId = "acc-0001", pixKey = "pix@merchant.example", pixMessage = "pedido", amount = 12.50m }));
            var txid = pay.GetProperty("transactionId").GetString();
            Assert.StartsWith("000201", pay.GetProperty("qrCodeContent").GetString());

            // After one second, a background task tells the servers' payer endpoint that the
            // charge was paid. Meanwhile the status call below waits for it under a 60-second
            // client timeout.
            var payer = Task.Run(async () =>
            {
                await Task.Delay(1000);
                using var client = new HttpClient();
                return await client.PostAsync($"{HostSettings.HostUri}/payer/cob/{txid}", null);
            });
            var client = service.CreateClient();
            client.Timeout = TimeSpan.FromSeconds(60);
            var status = client.PostAsJsonAsync("api/Pix/status", new { transactionId = txid, accountId = "acc-0001" }).Result;
            Assert.True(payer.Result.IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.OK, status.StatusCode);
            // The paid status carries exactly one end-to-end identification, and the refund needs
            // it.
            var endToEnd = service.Json(status).GetProperty("endTwoEndIdentification").EnumerateArray().Single().GetString();

            var refund = service.Post("api/Pix/cancel", new { accountId = "acc-0001", endTwoEndIdentification = endToEnd, transactionId = txid, amount = 12.50m });
            Assert.Equal(HttpStatusCode.OK, refund.StatusCode);
            Assert.Equal("0000", service.Json(refund).GetProperty("responseCode").GetString());
            // A refund for an unknown transaction id is refused with 400.
            var unknown = service.Post("api/Pix/cancel", new { accountId = "acc-0001", endTwoEndIdentification = "E0", transactionId = "unknown", amount = 1m });
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        }
    }

    [Collection("servers")]
    public class PdvServiceTests
    {
        /// <summary>
        /// Pdv is read when the host is first built, which happens on the first Post in the
        /// ActivatedService constructor. The override is already in effect then, so activation runs
        /// in PDV mode.
        /// </summary>
        private class PdvService : ActivatedService
        {
            protected override bool Pdv => true;
        }

        [Fact]
        public void Pdv_cancel_reads_the_card_again_and_needs_type_and_masked_pan()
        {
            using var service = new PdvService();
            // The masked PAN returned by Pay is what the PDV cancel must send back.
            var (atk, panMask) = service.Pay(20m);

            // In PDV mode, a cancel without a transaction type and masked PAN is refused with this
            // validation message.
            var missing = service.Post("api/Cancel", new { acquirerTransactionKey = atk, amount = 20m });
            Assert.Equal("Transaction Type and PanMask fields must not be null in PDV mode", service.Json(missing).GetProperty("message").GetString());

            // With both fields present, the card is read again and the cancel answers with the
            // default card's brand.
            var cancel = service.Post("api/Cancel", new { acquirerTransactionKey = atk, amount = 20m, transactionType = "credit", panMask });
            Assert.Equal(HttpStatusCode.OK, cancel.StatusCode);
            Assert.Equal("VISA", service.Json(cancel).GetProperty("brandName").GetString());
        }
    }
}
