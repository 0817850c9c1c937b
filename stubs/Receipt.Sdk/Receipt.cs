// Stand-in for the receipt-mail library: composes the receipt mail from its body parameters and
// delivers it as one file per message to a local outbox (env RECEIPT_OUTBOX, default the temp folder).
using System;
using System.IO;
using System.Text;
using Receipt.Sdk.Model;

namespace Receipt.Sdk.Model
{
    public enum ReceiptType
    {
        Email = 1,
        EMAIL = Email
    }

    public abstract class BodyParameters
    {
    }

    public class FinancialOperationParameters : BodyParameters
    {
        public string ClientName { get; set; }
        public string CardBrand { get; set; }
        public string ClientMaskedCardNumber { get; set; }
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public string CompanyTaxDocumentNumber { get; set; }
        public bool DisplayAidArqc { get; set; }
        public bool DisplayCompanyInformation { get; set; }
        public string TransactionAid { get; set; }
        public decimal TransactionAmount { get; set; }
        public string TransactionArqc { get; set; }
        public DateTime TransactionDateTime { get; set; }
        public string TransactionStoneId { get; set; }
    }

    public class ActivationBodyParameters : BodyParameters
    {
        public string CompanyZenvaNia { get; set; }
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public string CompanyLegalIdentification { get; set; }
    }
}

namespace Receipt.Sdk.Services
{
    public class ReceiptService
    {
        private readonly ReceiptType type;
        private readonly string email;
        private BodyParameters body;

        internal ReceiptService(ReceiptType type, string email)
        {
            this.type = type;
            this.email = email;
        }

        public void AddBodyParameters(BodyParameters parameters) => body = parameters;

        /// <summary>Writes the message to the outbox and returns its path.</summary>
        public string Send()
        {
            if (string.IsNullOrWhiteSpace(email) || !email.Contains('@'))
                throw new ArgumentException($"Invalid e-mail address '{email}'.");
            if (body == null)
                throw new InvalidOperationException("No body parameters were added.");

            var text = new StringBuilder()
                .AppendLine($"To: {email}")
                .AppendLine($"Subject: {(body is ActivationBodyParameters ? "Activation" : "Financial operation")} receipt")
                .AppendLine($"X-Receipt-Type: {type}")
                .AppendLine();
            foreach (var property in body.GetType().GetProperties())
                text.AppendLine($"{property.Name}: {property.GetValue(body)}");

            var outbox = Environment.GetEnvironmentVariable("RECEIPT_OUTBOX");
            if (string.IsNullOrEmpty(outbox))
                outbox = Path.GetTempPath();
            Directory.CreateDirectory(outbox);
            var path = Path.Combine(outbox, $"receipt-{DateTime.Now:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.eml");
            File.WriteAllText(path, text.ToString());
            return path;
        }
    }

    public static class ReceiptFactory
    {
        public static ReceiptService Build(ReceiptType type, string email) => new ReceiptService(type, email);
    }
}
