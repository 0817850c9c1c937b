// Part of the local replacement of the acquirer's servers: the TMS (activation, management plan, EMV tables and card brands).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Tms.Sdk.Activation;
using Tms.Sdk.Common;
using Tms.Sdk.Common.Tags;
using Tms.Sdk.Common.Tags.TypeCodes;
using Tms.Sdk.Download;
using Tms.Sdk.Download.Tags;
using Tms.Sdk.ManagementPlan;
using Tms.Sdk.ManagementPlan.Tags;
using Tms.Sdk.ManagementPlan.TypeCodes;
using TmsAction = Tms.Sdk.ManagementPlan.Tags.Action;

namespace AcquirerServers
{
    /// <summary>
    /// The terminal management server: activation (HMAC-signed), management plan and table downloads, all posted
    /// to /Report and told apart by the data set they ask for.
    /// </summary>
    internal sealed class TmsServer
    {
        private const string TablesVersion = "1";
        private readonly Data data;

        public TmsServer(Data data) { this.data = data; }

        public IResult Report(HttpRequest http, byte[] body)
        {
            ActivationRequest request;
            try { request = Xml.Read<ActivationRequest>(body); }
            catch (InvalidOperationException) { return Reject(TmsRejectReasonCode.ParsingError, "The request is not a status report."); }

            var dataSets = request.Data?.StatusReport?.DataSet ?? new List<DataSet>();
            var required = dataSets.Select(d => d.Content?.DataSetRequired?.Identification).Where(i => i != null).ToList();
            var sak = request.Data?.StatusReport?.PoiIdentification?.Identification;

            if (required.Any(i => i.Type == DataSetCategoryCode.MerchantParameters))
                return Activate(http, body, dataSets);
            if (required.Any(i => i.Type == DataSetCategoryCode.ManagementPlan))
                return Known(sak) ? ManagementPlan(sak) : Reject(TmsRejectReasonCode.InvalidInitiatingPartyIdentification, "Unknown sale affiliation key.");
            if (required.Any(i => i.Type == DataSetCategoryCode.TerminalParameters))
                return Known(sak) ? Download(required.Select(i => i.Name).ToList()) : Reject(TmsRejectReasonCode.InvalidInitiatingPartyIdentification, "Unknown sale affiliation key.");
            return Reject(TmsRejectReasonCode.InvalidMessage, "No known data set was asked for.");
        }

        private bool Known(string sak) => data.Merchants.Any(m => m.Sak == sak);

        private IResult Activate(HttpRequest http, byte[] body, List<DataSet> dataSets)
        {
            if (!SignatureIsValid(http, body))
                return Reject(TmsRejectReasonCode.SecurityError, "Invalid authorization signature.");

            var code = dataSets.SelectMany(d => d.Content?.PoiComponentList ?? new List<PoiComponent>())
                .FirstOrDefault(c => c.Identification?.ItemNumber == "2")?.Identification.Model;
            var merchant = data.Merchants.FirstOrDefault(m => m.Code == code);
            if (merchant == null)
                return Reject(TmsRejectReasonCode.InvalidInitiatingPartyIdentification, $"Unknown merchant code '{code}'.");

            return Xml.Write(new ActivationResponse
            {
                ConfigurationData = Configuration(new DataSet
                {
                    Identification = new DataSetIdentification { Type = DataSetCategoryCode.MerchantParameters },
                    Content = new Content
                    {
                        MerchantParameter = new MerchantParameters
                        {
                            SaleAffiliationKey = merchant.Sak,
                            CompanyName = merchant.CompanyName,
                            LegalIdentification = merchant.LegalIdentification,
                            Address = merchant.Address
                        }
                    }
                })
            });
        }

        /// <summary>
        /// Authorization: Key:Signature:Nonce:Timestamp, the signature being
        /// Base64(SHA-256(UPPER(Key:POST:Uri:Timestamp:Nonce:Base64(body) + Salt))) with the salt of that key.
        /// </summary>
        private bool SignatureIsValid(HttpRequest http, byte[] body)
        {
            var parts = http.Headers.Authorization.ToString().Split(':', 4);
            if (parts.Length != 4)
                return false;
            var key = data.TmsKeys.FirstOrDefault(k => k.Key == parts[0]);
            if (key == null)
                return false;
            var uri = $"{http.Scheme}://{http.Host}{http.Path}";
            var raw = $"{key.Key}:{http.Method}:{uri}:{parts[3]}:{parts[2]}:{Convert.ToBase64String(body)}{key.Salt}".ToUpper();
            var signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(raw)));
            return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(signature), Encoding.ASCII.GetBytes(parts[1]));
        }

        private static IResult ManagementPlan(string sak)
        {
            TmsAction Download(string name) => new TmsAction
            {
                Type = TerminalManagementActionCode.Download,
                Trigger = TerminalManagementActionTriggerCode.HostEvent,
                DataSetIdentification = new DataSetIdentification { Type = DataSetCategoryCode.TerminalParameters, Name = name, Version = TablesVersion }
            };

            return Xml.Write(new ManagementPlanResponse
            {
                Data = new ManagementPlanReplacementData
                {
                    Header = Header(),
                    ManagementPlanReplacement = new ManagementPlanReplacement
                    {
                        PoiIdentification = new PoiIdentification { Identification = sak },
                        DataSet = new DataSet
                        {
                            Identification = new DataSetIdentification { Type = DataSetCategoryCode.ManagementPlan },
                            Content = new Content
                            {
                                Action = new[] { ManagementPlanActionName.AidTag, ManagementPlanActionName.CapkTag,
                                                 ManagementPlanActionName.BinTag, ManagementPlanActionName.CardBrandsTag }.Select(Download).ToList()
                            }
                        }
                    }
                }
            });
        }

        private IResult Download(List<string> names)
        {
            DataSet Table(string name, TerminalParameters parameters) => new DataSet
            {
                Identification = new DataSetIdentification { Name = name, Version = TablesVersion },
                Content = new Content { TerminalParameters = parameters }
            };

            var dataSets = new List<DataSet>();
            foreach (var name in names)
            {
                switch (name)
                {
                    case ManagementPlanActionName.AidTag:
                        dataSets.Add(Table(name, new TerminalParameters { AidTable = new AidTable { Aids = data.Aids } }));
                        break;
                    case ManagementPlanActionName.CapkTag:
                        dataSets.Add(Table(name, new TerminalParameters { CapkTable = new CapkTable { Capks = data.Capks } }));
                        break;
                    case ManagementPlanActionName.BinTag:
                        dataSets.Add(Table(name, new TerminalParameters { BinRangeTable = new BinRangeTable { BinRanges = data.Brands.BinRanges } }));
                        break;
                    case ManagementPlanActionName.CardBrandsTag:
                        dataSets.Add(Table(name, new TerminalParameters { CardBrandTable = new CardBrandTable { CardBrands = data.Brands.CardBrands } }));
                        break;
                    default:
                        return Reject(TmsRejectReasonCode.InvalidMessage, $"Unknown table '{name}'.");
                }
            }
            return Xml.Write(new DownloadResponse { ConfigurationData = Configuration(dataSets.ToArray()) });
        }

        private static AcceptorConfigurationUpdateData Configuration(params DataSet[] dataSets) => new AcceptorConfigurationUpdateData
        {
            Header = Header(),
            AcceptorConfiguration = new AcceptorConfiguration { DataSet = dataSets.ToList() }
        };

        private static Header Header() => new Header { FormatVersion = "2.0", CreationDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") };

        private static IResult Reject(TmsRejectReasonCode reason, string text) => Xml.Write(new Rejection
        {
            RejectionData = new TerminalManagementRejectionData
            {
                Header = Header(),
                Reject = new RejectData { RejectReason = reason, AdditionalInformation = text }
            }
        });
    }
}
