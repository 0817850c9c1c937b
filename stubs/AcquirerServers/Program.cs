// Stand-in for the acquirer's servers (TMS, POI host clock, POI report, authorizer and the Pix bank with its
// OAuth realm), all on one loopback port. It reads its data from data/, keeps its state in memory and reuses the
// project's own message classes to read requests and write replies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using AcquirerServers;
using Communication.Sdk.Serialization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5100");
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

var data = new Data(Path.Combine(AppContext.BaseDirectory, "data"));
var tms = new TmsServer(data);
var authorizer = new Authorizer(data);
var bank = new Bank(data);
var reports = new List<string>();

app.MapGet("/DateTime", () => Json.Write(new Tms.Sdk.Common.OperationResult.OperationResult<Tms.Sdk.ServerDateTime.DateTimeResponse>(true)
{
    Data = new Tms.Sdk.ServerDateTime.DateTimeResponse { DateTime = DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz") }
}));
app.MapPost("/Report", async (HttpRequest request) => tms.Report(request, await Body(request)));

app.MapPost("/poireport/v2/Report/MicroPOS", async (HttpRequest request) => Keep(await Body(request), "TerminalInfo"));
app.MapPost("/poireport/v3.1/transactions", async (HttpRequest request) =>
    Keep(await Body(request), "Payments", "Captures", "Cancellations", "Reversals"));
app.MapGet("/poireport/reports", () => { lock (reports) return Results.Text("[" + string.Join(",", reports) + "]", "application/json"); });

foreach (var prefix in new[] { "", "/posconnect/v1/proxy" })
{
    app.MapPost(prefix + "/Authorize", async (HttpRequest request) => authorizer.Authorize(await Body(request)));
    app.MapPost(prefix + "/Cancellation", async (HttpRequest request) => authorizer.Cancel(await Body(request)));
    app.MapPost(prefix + "/CompletionAdvice", async (HttpRequest request) => authorizer.Capture(await Body(request)));
    app.MapPost(prefix + "/TransactionStatusReport", async (HttpRequest request) => authorizer.Status(await Body(request)));
}

app.MapPost("/auth/realms/acquirer_bank/protocol/openid-connect/token", async (HttpRequest request) =>
    bank.Token(request, await request.ReadFormAsync()));
app.MapPost("/api/v1/cob/", async (HttpRequest request) => bank.Authorized(request) ?? bank.CreateCharge(request, await Body(request)));
app.MapGet("/api/v1/cob/{txid}", (HttpRequest request, string txid) => bank.Authorized(request) ?? bank.Status(txid));
app.MapPut("/api/v1/pix/{e2eId}/devolucao/{txid}", async (HttpRequest request, string e2eId, string txid) =>
    bank.Authorized(request) ?? bank.Refund(e2eId, txid, await Body(request)));
app.MapGet("/api/v1/pix_payment_invoices", (HttpRequest request, string account_id, string transaction_id) =>
    bank.Authorized(request) ?? bank.Invoices(account_id, transaction_id));
app.MapPost("/api/v1/pix_payment_invoices/{accountId?}", async (HttpRequest request, string accountId) =>
    bank.Authorized(request) ?? bank.CreateInvoice(request, accountId, await Body(request)));
app.MapPost("/payer/cob/{txid}", (string txid) => bank.Pay(txid));

app.Run();

static async Task<byte[]> Body(HttpRequest request)
{
    using var buffer = new MemoryStream();
    await request.Body.CopyToAsync(buffer);
    return buffer.ToArray();
}

// A report is kept when it is JSON holding at least one of the named collections.
IResult Keep(byte[] body, params string[] members)
{
    try
    {
        using var document = JsonDocument.Parse(body);
        if (!members.Any(m => document.RootElement.TryGetProperty(m, out var value) && value.ValueKind != JsonValueKind.Null))
            return Results.BadRequest();
    }
    catch (JsonException)
    {
        return Results.BadRequest();
    }
    lock (reports) reports.Add(Encoding.UTF8.GetString(body));
    return Json.Write(new Tms.Sdk.Common.OperationResult.OperationResult(true));
}

namespace AcquirerServers
{
    internal static class Json
    {
        public static IResult Write<T>(T value, int status = 200) =>
            Results.Text(new JsonBasicSerializer().Serialized(value), "application/json", Encoding.UTF8, status);
    }

    internal static class Xml
    {
        public static T Read<T>(byte[] body) => new XmlBasicSerializer().Deserialize<T>(body);

        public static IResult Write<T>(T value) =>
            Results.Text(new XmlBasicSerializer().Serialized(value), "application/xml", Encoding.UTF8);
    }
}
