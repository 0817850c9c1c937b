/*
 * Integration tests that drive Core authorizers end to end, then check the results through Core
 * calls, files written to disk and the reports the local POI report server keeps. xUnit builds a
 * new instance for each test, so the constructor runs before every test: it sets up the desktop
 * platform, calls Customer.Presents() with no arguments, which the card lookup test expects to
 * leave the Visa card presented, sets the Pix client id and key path, and activates one authorizer
 * on the test port. The "servers" collection keeps these tests from running in parallel with other
 * classes in that collection. Static settings such as IsPdv are reset in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Pinpad.Sdk.Model.Exceptions;
using Pix.Sdk.Domain;
using Pix.Sdk.Providers;
using Poi.Sdk;
using Installment = Poi.Sdk.Authorization.Tag.Installment;
using InstallmentType = Poi.Sdk.Authorization.Tag.InstallmentType;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.TransactionStatus.Entry;
using Poi.Sdk.TransactionStatus.TypeCode;
using Talvobex.Core;
using Talvobex.Core.Authorization;
using Talvobex.Core.Domain.Cancel;
using Talvobex.Core.Domain.Payment;
using Talvobex.Core.Domain.Payment.Type;
using Talvobex.Core.Domain.Status;
using Talvobex.Core.Exceptions.Transaction;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.Staging;
using Talvobex.Platform.Desktop;
using Xunit;

namespace AutoTEF.Tests
{
    /// <summary>The Core part as a library: the real DeviceProvider, the stand-in pinpad and the local servers.</summary>
    [Collection("servers")]
    public class CoreTests
    {
        /// <summary>
        /// Affiliation code used for every activation; the ActivateAndGetAll test also looks for it
        /// as TerminalInfo.AffiliationCode in the POI reports.
        /// </summary>
        private const string Merchant = "123456789";
        /// <summary>
        /// A single payment with no installment type; it is static and readonly, so every test
        /// shares this one instance.
        /// </summary>
        private static readonly Installment SingleInstallment = new Installment { Type = InstallmentType.None, TotalNumberOfPayments = 1 };
        private readonly IAuthorizer authorizer;

        public CoreTests()
        {
            DesktopInitializer.Initialize(false);
            Customer.Presents();
            // These are process environment variables, so they also stay set for every later test
            // that runs in the same process.
            Environment.SetEnvironmentVariable("CLIENT_PIX_ID", "autotef-pix");
            Environment.SetEnvironmentVariable("CLIENT_PIX_SECRET_PATH", Path.Combine(ServersFixture.DataFolder, "bank-client.key.pem"));
            authorizer = DeviceProvider.ActivateAndGetOneOrFirst(Merchant, connectionName: DesktopPlatformTests.Port, partnerName: "Parceiro");
        }

        /// <summary>Waits until the POI report server has kept a report that matches.</summary>
        private static bool Reported(Func<System.Text.Json.JsonElement, bool> match)
        {
            // Polls up to 50 times and sleeps 100 ms after each miss (the sleep runs in the loop's
            // increment), so it gives up after about five seconds and returns false rather than
            // throwing.
            using var client = new HttpClient();
            for (var attempt = 0; attempt < 50; attempt++, Thread.Sleep(100))
            {
                // The whole report list is fetched and parsed as a JSON array on every attempt;
                // .Result blocks the test thread until the request ends.
                var reports = System.Text.Json.JsonDocument.Parse(client.GetStringAsync(HostSettings.HostUri + "/poireport/reports").Result);
                if (reports.RootElement.EnumerateArray().Any(match))
                    return true;
            }
            return false;
        }

        [Fact]
        public void ActivateAndGetAll_gives_an_authorizer_per_pinpad_and_pings_the_tms_or_finds_none()
        {
            // With no connection name given, activation looks for pinpads on every port; Single()
            // then requires exactly one authorizer, the one on the simulated pinpad's port.
            var all = DeviceProvider.ActivateAndGetAll(Merchant, partnerName: "Parceiro");

            Assert.Equal(DesktopPlatformTests.Port, all.Single().PinpadFacade.Communication.ConnectionName);
            // A matching report must carry this merchant's affiliation code and a Pinpads array
            // with exactly one entry.
            Assert.True(Reported(r => r.TryGetProperty("TerminalInfo", out var terminal)
                && terminal.GetProperty("AffiliationCode").GetString() == Merchant && r.GetProperty("Pinpads").GetArrayLength() == 1));

            // Once the simulated pinpad's port is on the finder's ignore list, no pinpad is left,
            // and ActivateAndGetAll is expected to throw PinpadNotFoundException.
            CrossPlatformController.PinpadFinder.AddIgnoredPort(DesktopPlatformTests.Port);
            Assert.Throws<PinpadNotFoundException>(() => DeviceProvider.ActivateAndGetAll(Merchant));
        }

        [Fact]
        public void Payment_telemetry_carries_the_partners_first_word_and_the_versions_the_device_provider_joins()
        {
            var messages = new DisplayableMessages { MainLabel = "Acme|TEF" };
            var partnered = DeviceProvider.ActivateAndGetOneOrFirst(Merchant, messages, connectionName: DesktopPlatformTests.Port, partnerName: "Acme Pagamentos");
            // The messages object has to reach the authorizer as the same instance, not as a copy.
            Assert.Same(messages, ((ICardPaymentAuthorizer)partnered).PinpadMessages);
            // A random 32-character key, so this payment's report can be told apart from the
            // reports of other tests kept on the same server.
            var itk = Guid.NewGuid().ToString("N");

            // Without installment data, as a single payment.
            Assert.True(partnered.Authorize(new TransactionEntry(AccountType.Credit, 5m, null, itk), out _).WasSuccessful);

            // The expected Org is "Talvobex" joined by '|' to the partner name's first word, so
            // "Acme Pagamentos" gives "Talvobex|Acme"; Knl is the three versions joined by '/'.
            Assert.True(Reported(r => r.TryGetProperty("Payments", out var payments) && payments.ToString().Contains(itk)
                && r.GetProperty("TerminalId").GetProperty("Org").GetString() == "Talvobex|Acme"
                && r.GetProperty("TerminalId").GetProperty("Knl").GetString() == "Abecs 1.08/1.0.0/PoiSdk 1.0.0"));
        }

        [Fact]
        public void Payment_provider_pays_a_card_and_a_pix_charge_and_reports_a_declined_card()
        {
            // A payment provider activated on the same port, with its own Pay, Status and Cancel
            // calls for both card and Pix entries.
            var provider = DeviceProvider.ActivateAndGetPaymentProvider(Merchant, "Parceiro", DesktopPlatformTests.Port);

            Assert.True(provider.Pay(PaymentEntryCard.Create(30m, productCardType: ProductCardType.Credit)).WasSuccessfull);
            // With Customer.Unknown presented, the payment is declined and its response reason
            // must be 1011.
            Customer.Presents(Customer.Unknown);
            var declined = provider.Pay(PaymentEntryCard.Create(30m, productCardType: ProductCardType.Credit));
            Assert.False(declined.WasSuccessfull);
            Assert.Equal("1011", declined.ResponseReason);
            // With no PAN on the card, the payment is expected to end with the catch-all G999
            // response code.
            Customer.Presents(pan: null);
            var unread = provider.Pay(PaymentEntryCard.Create(30m, productCardType: ProductCardType.Credit));
            Assert.Equal("G999", unread.ResponseCode);
            Customer.Presents();

            var pix = provider.Pay(PaymentEntryPix.Create(8m, "pix@merchant.example", "acc-0001"));
            Assert.True(pix.WasSuccessfull);
            using (var payer = new HttpClient())
                Assert.True(payer.PostAsync($"{HostSettings.HostUri}/payer/cob/{pix.TransactionId}", null).Result.IsSuccessStatusCode);
            var status = provider.Status(new StatusEntryPix(pix.TransactionId, "acc-0001"));
            Assert.True(status.WasSuccessfull);
            Assert.True(provider.Cancel(new CancelEntryPix("acc-0001", status.EndTwoEndIdentification.Single(), pix.TransactionId, 8m)).WasSuccessfull);
        }

        [Fact]
        public void Tables_and_card_brands_are_downloaded_edited_and_loaded_into_the_pinpad()
        {
            // aidTable is read once and then checked after each step, so its count traces the
            // pinpad's table: 2 after this load, 1 after the edited save that drops the last
            // entry, and 2 again after reloading.
            Assert.True(authorizer.UpdateTables(3, true));
            var aidTable = authorizer.PinpadFacade.TransactionService.EmvTable.AidTable;

            var tables = authorizer.DownloadTablesForEdition();
            Assert.Equal(2, tables.Item1.Count);
            tables.Item1.Remove(tables.Item1.Last());
            authorizer.SaveTablesEdited(tables);
            Assert.Single(aidTable);
            Assert.True(authorizer.UpdateTables(3, true));
            Assert.Equal(2, aidTable.Count);

            // The brands come back in the order VISA, then MASTERCARD; the first range of VISA is
            // widened to end at 476299.
            var brands = authorizer.GetCardBrandsForEdition();
            Assert.Equal(new[] { "VISA", "MASTERCARD" }, brands.Select(b => b.Description));
            brands.First().Ranges.First().FinalRange = 476299;
            // The file is deleted first so that the assertion reads what this save wrote, not a
            // file left by an earlier run in the working folder.
            File.Delete("RangeBins.csv");
            authorizer.SaveCardBrandEdited(brands);
            Assert.Contains("476299", File.ReadAllText("RangeBins.csv"));
        }

        [Fact]
        public void Card_lookups_give_the_masked_pan_and_the_tracks_or_nothing_without_a_card()
        {
            // The status is compared by its name through a constant declared further down; the
            // masked PAN keeps 6 leading and 4 trailing digits with 9 asterisks between, 19
            // characters in all.
            Assert.Equal(AuthorizationStatusApproved, authorizer.GetSecurePan(out var pan).ToString());
            Assert.Equal("476173*********0010", pan);
            // Track 2 begins with the PAN, the '=' separator and the expiry digits.
            Assert.StartsWith(Customer.Visa + "=3112", authorizer.ReadMagneticCardTrailer().Track2);

            // With no card number presented, the lookup leaves the PAN null; its status is not
            // checked here.
            Customer.Presents(pan: null);
            authorizer.GetSecurePan(out var none);
            Assert.Null(none);
        }

        private const string AuthorizationStatusApproved = "Approved";

        [Fact]
        public void Step_by_step_payment_is_approved_and_a_pdv_cancel_refuses_another_card()
        {
            // The authorization run one step at a time: read the card, read the PIN for the same
            // amount, send, then ask for the card to be removed.
            var entry = new TransactionEntry(AccountType.Credit, 42m, SingleInstallment);
            Assert.Equal(Pinpad.Sdk.Model.ResponseStatus.Ok, authorizer.ReadCard(out var card, entry));
            Assert.Equal(Pinpad.Sdk.Model.ResponseStatus.Ok, authorizer.ReadPassword(out var pin, card, 42m));
            var report = authorizer.SendAuthorizationAndGetReport(card, entry, pin);
            Assert.True(report.WasSuccessful);
            authorizer.PromptForCardRemoval("RETIRE O CARTAO");

            // IsPdv is static, so it is reset in the finally block to keep it from reaching other
            // tests, whichever way the assertion ends.
            CrossPlatformController.IsPdv = true;
            try
            {
                // A different card is presented, so the card read during the cancel does not match
                // the masked PAN of the sale, and the cancel must throw CardMismatchException.
                Customer.Presents(Customer.Master, "4321");
                Assert.Throws<CardMismatchException>(() => authorizer.Cancel(report.AcquirerTransactionKey, 42m, null, Pinpad.Sdk.Model.TransactionType.Credit, card.MaskedPrimaryAccountNumber));
            }
            finally
            {
                CrossPlatformController.IsPdv = false;
            }
        }

        [Fact]
        public void Receipts_are_reprinted_on_the_pinpad_and_mailed_through_the_outbox()
        {
            // The folder name includes the process id; the receipt library reads RECEIPT_OUTBOX on
            // each send, so both mails below land here.
            var outbox = Path.Combine(Path.GetTempPath(), $"autotef-outbox-{Environment.ProcessId}");
            Environment.SetEnvironmentVariable("RECEIPT_OUTBOX", outbox);
            var report = authorizer.Authorize(new TransactionEntry(AccountType.Credit, 11m, SingleInstallment), out _);

            Assert.True(authorizer.Reprint(report.Receipt));
            report.SendAuthorizationReceipt(authorizer.Merchant, "cliente@example.com");
            authorizer.Merchant.SendActivationReceipt("loja@example.com");

            // Every file in the outbox is read, so both mails are found without knowing their
            // generated names.
            var mails = Directory.GetFiles(outbox).Select(File.ReadAllText).ToList();
            Assert.Contains(mails, m => m.Contains("To: cliente@example.com") && m.Contains(report.AcquirerTransactionKey));
            Assert.Contains(mails, m => m.Contains("To: loja@example.com") && m.Contains("LOJA EXEMPLO LTDA"));
        }

        [Fact]
        public void Sdk_reports_a_cancelled_transactions_status_and_keeps_dynamic_qr_invoices()
        {
            var report = authorizer.Authorize(new TransactionEntry(AccountType.Credit, 7m, SingleInstallment), out _);
            // A cancel of the full 7 for the sale just approved, so the status below must show 7
            // cancelled and a FULL cancellation.
            Assert.True(authorizer.Cancel(report.AcquirerTransactionKey, 7m).WasSuccessful);

            // The status is asked of the acquirer service directly through its SDK client, not
            // through the authorizer, using the merchant's sale affiliation key.
            var acquirer = AcquirerServiceClientProvider.Get(HostSettings.AuthorizerUri);
            var entry = new TransactionStatusReportEntry { SaleAffiliationKey = authorizer.Merchant.SaleAffiliationKey, AcquirerTransactionKey = new List<string> { report.AcquirerTransactionKey } };
            var status = acquirer.CheckTransactionStatus(entry);
            Assert.Equal(7m, status.TotalCancellationAmount);
            Assert.Equal(OperationStatusEnum.FULL, status.CancellationStatus);
            // With one key in the list, the many-transaction query must give exactly one entry.
            Assert.Single(acquirer.CheckManyTransactionsStatus(entry));

            var bank = BankServiceClientProvider.GetProvider(HostSettings.PixUrl, HostSettings.PixAuthUrl);
            // A new charge with random transaction and idempotency ids, so repeated runs do not
            // clash on the bank server.
            var created = bank.CreateDinamicQrCode(new CreateDinamicQrCodeEntry { AccountId = "acc-0001", Amount = 700, Key = "pix@merchant.example", RequestForPayer = "pedido", TransactionId = Guid.NewGuid().ToString("N"), IdempotencyKey = Guid.NewGuid().ToString() });
            Assert.True(bank.GetDinamicQrCode(new GetDinamicQrCodeEntry { AccountId = "acc-0001", TransactionId = created.TransactionId }).WasSuccessful);
            // An unknown transaction id must give WasSuccessful false rather than an exception.
            Assert.False(bank.GetDinamicQrCode(new GetDinamicQrCodeEntry { AccountId = "acc-0001", TransactionId = "unknown" }).WasSuccessful);
        }
    }
}
