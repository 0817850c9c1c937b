// Stand-in for the pinpad itself: one simulated device per connection name. What it shows goes to
// standard output ("[pinpad] ..."); what the customer does is read, at each operation, from the
// customer file (JSON; env PINPAD_CUSTOMER, default stubs/pinpad/customer.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pinpad.Sdk
{
    internal sealed class Customer
    {
        public sealed class CardData
        {
            public string Pan { get; set; }
            public string Expiry { get; set; }
            public string HolderName { get; set; }
            public string EntryMode { get; set; }
        }

        public CardData Card { get; set; }
        public string Pin { get; set; }
        public int? MenuItem { get; set; }
        public string Key { get; set; }

        public static Customer Read()
        {
            var path = Environment.GetEnvironmentVariable("PINPAD_CUSTOMER");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine("stubs", "pinpad", "customer.json");
                for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, path)))
                    {
                        path = Path.Combine(dir.FullName, path);
                        break;
                    }
                }
            }
            if (!File.Exists(path))
                return new Customer();
            return JsonSerializer.Deserialize<Customer>(File.ReadAllText(path),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? new Customer();
        }

        public DateTime ExpirationDate()
        {
            var parts = Card.Expiry.Split('-', '/');
            int year = int.Parse(parts[0]), month = int.Parse(parts[1]);
            if (parts[0].Length <= 2) (year, month) = (2000 + int.Parse(parts[1]), int.Parse(parts[0]));
            return new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }
    }

    /// <summary>The state a pinpad keeps: its EMV tables, the card in it and the image on its screen.</summary>
    internal sealed class Device
    {
        private static readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();

        public static Device For(string connectionName)
        {
            lock (devices)
            {
                if (!devices.TryGetValue(connectionName ?? "", out var device))
                    devices[connectionName ?? ""] = device = new Device(connectionName);
                return device;
            }
        }

        private Device(string connectionName)
        {
            SerialNumber = "SIM" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(connectionName ?? ""))).Substring(0, 9);
        }

        public string SerialNumber { get; }
        public List<AidTable> Aids { get; } = new List<AidTable>();
        public List<CapkTable> Capks { get; } = new List<CapkTable>();
        public List<BaseTable> Staged { get; } = new List<BaseTable>();
        public string TablesHashCode { get; set; }
        public int TablesVersion { get; set; }
        public byte[] Image { get; set; }
        public int TransactionCounter { get; set; }

        public static void Show(string line) => Console.WriteLine($"[pinpad] {line}");

        /// <summary>An 8-byte application cryptogram computed from the card data and the amount.</summary>
        public static string Cryptogram(string pan, DateTime expiry, decimal amount, int counter) =>
            Convert.ToHexString(SHA256.HashData(Encoding.ASCII.GetBytes($"{pan}|{expiry:yyMM}|{amount:0.00}|{counter}"))).Substring(0, 16);

        /// <summary>ISO 9564 format-0 PIN block: the PIN field XOR the 12 rightmost PAN digits before the check digit.</summary>
        public static string PinBlock(string pin, string pan)
        {
            var pinField = Convert.FromHexString(("0" + pin.Length.ToString("X") + pin).PadRight(16, 'F'));
            var panField = Convert.FromHexString("0000" + pan.Substring(pan.Length - 13, 12));
            return Convert.ToHexString(pinField.Zip(panField, (a, b) => (byte)(a ^ b)).ToArray());
        }
    }
}
