// Part of the local replacement of the acquirer's servers: the data it reads from data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Tms.Sdk.Common.Tags;
using Tms.Sdk.Download.Tags;

namespace AcquirerServers
{
    internal sealed class Merchant
    {
        public string Code { get; set; }
        public string Sak { get; set; }
        public string CompanyName { get; set; }
        public string LegalIdentification { get; set; }
        public Address Address { get; set; }
    }

    internal sealed class CardRecord
    {
        public string Pan { get; set; }
        public string Expiry { get; set; }
        public string Pin { get; set; }
        public decimal Limit { get; set; }
    }

    internal sealed class BankClient
    {
        public string ClientId { get; set; }
        public string AccountId { get; set; }
        public string PublicKeyFile { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
    }

    internal sealed class TmsKey
    {
        public string Key { get; set; }
        public string Salt { get; set; }
    }

    internal sealed class Brands
    {
        public List<CardBrand> CardBrands { get; set; }
        public List<BinRange> BinRanges { get; set; }
    }

    /// <summary>The servers' data, read once from the data folder.</summary>
    internal sealed class Data
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        public Data(string folder)
        {
            Folder = folder;
            T Read<T>(string name) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(folder, name)), Options);
            Merchants = Read<List<Merchant>>("merchants.json");
            Cards = Read<List<CardRecord>>("cards.json");
            TmsKeys = Read<List<TmsKey>>("tms-keys.json");
            BankClients = Read<List<BankClient>>("bank-clients.json");
            Aids = Read<List<Aid>>("aids.json");
            Capks = Read<List<Capk>>("capks.json");
            Brands = Read<Brands>("brands.json");
        }

        public string Folder { get; }
        public List<Merchant> Merchants { get; }
        public List<CardRecord> Cards { get; }
        public List<TmsKey> TmsKeys { get; }
        public List<BankClient> BankClients { get; }
        public List<Aid> Aids { get; }
        public List<Capk> Capks { get; }
        public Brands Brands { get; }

        /// <summary>The brand whose BIN range holds the PAN's first six digits.</summary>
        public CardBrand BrandOf(string pan)
        {
            if (pan == null || pan.Length < 6) return null;
            var bin = decimal.Parse(pan.Substring(0, 6));
            var range = Brands.BinRanges.FirstOrDefault(r => r.IsWithin(bin));
            return range == null ? null : Brands.CardBrands.FirstOrDefault(b => b.Id == range.TefBrandId);
        }
    }
}
