/*
 * Serializes a customer script (card, PIN, menu choice and key) to a JSON file in the temp folder,
 * named per process. It then publishes that file's path in the PINPAD_CUSTOMER environment
 * variable. Each call overwrites the same file, so the script in force is whichever call ran last.
 */
using System;
using System.IO;
using System.Text.Json;

namespace AutoTEF.Tests
{
    /// <summary>Writes what the customer does at the stand-in pinpad and points PINPAD_CUSTOMER at it.</summary>
    public static class Customer
    {
        public const string Visa = "4761739001010010";
        public const string Master = "5413330089020011";
        public const string Unknown = "4761739001010051";
        public const string Expired = "4761739001010036";

        /// <summary>
        /// Passing null for pan writes a null card, while pin, menuItem and key are still written.
        /// </summary>
        public static void Presents(string pan = Visa, string pin = "1234", string entryMode = "chip", int menuItem = 1, string key = "Enter")
        {
            var path = Path.Combine(Path.GetTempPath(), $"autotef-customer-{Environment.ProcessId}.json");
            File.WriteAllText(path, JsonSerializer.Serialize(new
            {
                card = pan == null ? null : new { pan, expiry = "2031-12", holderName = "MARIA SILVA", entryMode },
                pin,
                menuItem,
                key
            }));
            Environment.SetEnvironmentVariable("PINPAD_CUSTOMER", path);
        }
    }
}
