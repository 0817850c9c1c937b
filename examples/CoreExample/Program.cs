// Calls each public job of the Core part once, on the stand-in pinpad and the local servers, and prints the result.
// Usage: CoreExample SERVERS_URI MERCHANT_CODE PAN PIN AMOUNT [CONNECTION_NAME]
// The Pix client is read from the environment (CLIENT_PIX_ID, CLIENT_PIX_SECRET_PATH).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Pix.Sdk.Domain;
using Pix.Sdk.Providers;
using Poi.Sdk;
using Poi.Sdk.TransactionStatus.Entry;
using Talvobex.Core;
using Talvobex.Core.Authorization;
using Talvobex.Core.Domain.Cancel;
using Talvobex.Core.Domain.Payment;
using Talvobex.Core.Domain.Payment.Type;
using Talvobex.Core.Domain.Status;
using Talvobex.CrossPlatform.Staging;
using Talvobex.Platform.Desktop;

// Reads the arguments, writes the customer JSON and sets two environment variables, initializes
// the desktop platform and points HostSettings at the given servers. Each step then reuses earlier
// results: the Pix charge id feeds the payer call, status and refund; the report from step 5 feeds
// receipts and the SDK status calls. Nothing catches exceptions, so the first failing call ends
// the run.
var (servers, merchantCode, pan, pin) = (args[0], args[1], args[2], args[3]);
// Uses the invariant culture, so "12.50" means twelve and a half on any locale; with fewer than
// five arguments, indexing throws.
var amount = decimal.Parse(args[4], CultureInfo.InvariantCulture);
// The sixth argument is optional; without it, this serial device name is used.
var port = args.Length > 5 ? args[5] : "/dev/ttyPINPAD";
var customer = Path.Combine(Path.GetTempPath(), "core-example-customer.json");
// Serializes the card, PIN, menu choice and key to a temp JSON file whose path goes into
// PINPAD_CUSTOMER.
File.WriteAllText(customer, JsonSerializer.Serialize(new
{
    card = new { pan, expiry = "2031-12", holderName = "CLIENTE EXEMPLO", entryMode = "chip" },
    pin, menuItem = 1, key = "Enter"
}));
Environment.SetEnvironmentVariable("PINPAD_CUSTOMER", customer);
Environment.SetEnvironmentVariable("RECEIPT_OUTBOX", Path.Combine(Path.GetTempPath(), "core-example-outbox"));

// Passes false for isPdv and fills the platform services before any Core call; HostUri is set only
// afterwards.
DesktopInitializer.Initialize(false);
HostSettings.HostUri = servers;
void Print(string job, object result) => Console.WriteLine($"== {job}: {result}");

// 1. Every pinpad found, and the TMS ping.
var all = DeviceProvider.ActivateAndGetAll(merchantCode, partnerName: "Exemplo");
Print("ActivateAndGetAll", string.Join(", ", all.Select(a => $"{a.PinpadFacade.Communication.ConnectionName} ({a.PinpadFacade.Infos.SerialNumber})")));
// First() throws when no pinpad was found; this authorizer serves steps 3 to 7.
var authorizer = all.First();

// 2. The payment provider: a card payment, then a Pix charge paid by the payer stand-in, its status and its refund.
var provider = DeviceProvider.ActivateAndGetPaymentProvider(merchantCode, "Exemplo", port);
// Credit card payment through the provider for the same amount used by every later step.
var card = provider.Pay(PaymentEntryCard.Create(amount, productCardType: ProductCardType.Credit));
Print("Pay (card)", $"{card.WasSuccessfull} {card.ResponseCode} {card.ResponseReason}");
// The returned TransactionId links the payer post, the status query and the refund below.
var pix = provider.Pay(PaymentEntryPix.Create(amount, "pix@merchant.example", "acc-0001", "exemplo"));
Print("Pay (Pix)", $"{pix.WasSuccessfull} {pix.TransactionId} {pix.QrCodeContent}");
// Posts with an empty body to the servers' payer path for this charge and prints the reply text;
// .Result blocks until it completes.
using (var payer = new HttpClient())
    Print("payer", payer.PostAsync($"{servers}/payer/cob/{pix.TransactionId}", null).Result.Content.ReadAsStringAsync().Result);
// The status reply supplies the end-to-end ids that the refund needs.
var status = provider.Status(new StatusEntryPix(pix.TransactionId, "acc-0001"));
Print("Status (Pix)", $"{status.WasSuccessfull} {status.StatusPaymentPix} {string.Join(",", status.EndTwoEndIdentification)}");
// First() throws when the status returned no end-to-end id.
var refund = provider.Cancel(new CancelEntryPix("acc-0001", status.EndTwoEndIdentification.First(), pix.TransactionId, amount));
Print("Cancel (Pix)", $"{refund.WasSuccessfull} {refund.ResponseCode} {refund.ResponseReason}");

// 3. EMV tables and card brands.
Print("UpdateTables", authorizer.UpdateTables(3, true));
// Downloads the tables and saves them back unchanged; Item1 holds the AIDs and Item2 the CAPKs.
var tables = authorizer.DownloadTablesForEdition();
authorizer.SaveTablesEdited(tables);
Print("DownloadTablesForEdition/SaveTablesEdited", $"{tables.Item1.Count} AIDs, {tables.Item2.Count} CAPKs");
// Same round trip for card brands, saved back unedited.
var brands = authorizer.GetCardBrandsForEdition();
authorizer.SaveCardBrandEdited(brands);
Print("GetCardBrandsForEdition/SaveCardBrandEdited", string.Join(", ", brands.Select(b => $"{b.Id} {b.Description} {b.Ranges.Count} ranges")));

// 4. Card look-ups.
authorizer.GetSecurePan(out var securePan);
Print("GetSecurePan", securePan);
var tracks = authorizer.ReadMagneticCardTrailer();
Print("ReadMagneticCardTrailer", JsonSerializer.Serialize(tracks));

// 5. The step-by-step card payment.
var entry = new TransactionEntry(Poi.Sdk.Authorization.TypeCode.AccountType.Credit, amount);
// ReadCard must run first, because its cardInfo feeds both ReadPassword and the authorization; a
// null cardInfo prints empty.
Print("ReadCard", $"{authorizer.ReadCard(out var cardInfo, entry)} {cardInfo?.MaskedPrimaryAccountNumber}");
Print("ReadPassword", $"{authorizer.ReadPassword(out var pinInfo, cardInfo, amount)} {pinInfo?.PinBlock}");
// Authorizes with the card, entry and PIN data; the report's key and receipt feed steps 6 and 7.
var report = authorizer.SendAuthorizationAndGetReport(cardInfo, entry, pinInfo);
Print("SendAuthorizationAndGetReport", $"{report.WasSuccessful} {report.AcquirerTransactionKey} {report.AuthorisationCode}");
authorizer.PromptForCardRemoval("RETIRE O CARTAO");
Print("PromptForCardRemoval", "done");

// 6. Receipts: on the pinpad's printer and through the receipt outbox.
Print("Reprint", authorizer.Reprint(report.Receipt));
// Both receipt sends are followed by a listing of the RECEIPT_OUTBOX directory.
report.SendAuthorizationReceipt(authorizer.Merchant, "cliente@example.com");
authorizer.Merchant.SendActivationReceipt("loja@example.com");
// Directory.GetFiles throws DirectoryNotFoundException if that directory was never created.
Print("SendAuthorizationReceipt/SendActivationReceipt", string.Join(", ", Directory.GetFiles(Environment.GetEnvironmentVariable("RECEIPT_OUTBOX")).Select(Path.GetFileName)));

// 7. SDK calls the Core does not make.
var acquirer = AcquirerServiceClientProvider.Get(HostSettings.AuthorizerUri);
// Asks about the step 5 transaction by its acquirer key and the merchant's sale affiliation key.
var statusEntry = new TransactionStatusReportEntry { SaleAffiliationKey = authorizer.Merchant.SaleAffiliationKey, AcquirerTransactionKey = new List<string> { report.AcquirerTransactionKey } };
var one = acquirer.CheckTransactionStatus(statusEntry);
Print("CheckTransactionStatus", $"{one.WasSuccessful} {one.AcquirerTransactionKey} {one.TotalAuthorisationAmount} {one.AuthorisationStatus} {one.Currency} {one.InstallmentCount}");
// Same entry sent to the many-transactions call; only the count of results is printed.
Print("CheckManyTransactionsStatus", acquirer.CheckManyTransactionsStatus(statusEntry).Count);
var bank = BankServiceClientProvider.GetProvider(HostSettings.PixUrl, HostSettings.PixAuthUrl);
// The amount becomes cents by truncation, so 12.345 gives 1234; the new GUIDs make each run a
// fresh charge and idempotency key.
var invoice = bank.CreateDinamicQrCode(new CreateDinamicQrCodeEntry { AccountId = "acc-0001", Amount = (int)(amount * 100), Key = "pix@merchant.example", RequestForPayer = "exemplo", TransactionId = Guid.NewGuid().ToString("N"), IdempotencyKey = Guid.NewGuid().ToString() });
Print("CreateDinamicQrCode", $"{invoice.WasSuccessful} {invoice.TransactionId}");
// Reads back the charge just created, by its returned id.
var invoices = bank.GetDinamicQrCode(new GetDinamicQrCodeEntry { AccountId = "acc-0001", TransactionId = invoice.TransactionId });
Print("GetDinamicQrCode", $"{invoices.WasSuccessful}");
// Environment.Exit ends the process even if foreground threads are still running.
Environment.Exit(0);
