/*
 * Loads EMV AID and CAPK tables from the TMS client into the pinpad's EMV table. Charge is the
 * automatic path: it checks the key and the network, skips all work when the pinpad already holds
 * AIDs unless forced, then downloads, injects and keeps the downloaded lists in Aids and Capks for
 * the caller. DownloadTableForEdition and InjectTablesEdited split the same flow in two, so a
 * caller can change the lists between download and injection. Both paths convert entries through
 * static mappers and then commit with UpdatePinpad.
 */
using Talvobex.Core.Authorization.Mapper;
using Talvobex.CrossPlatform;
using Pinpad.Sdk;
using Pinpad.Sdk.Model;
using PoiReport.Sdk.Domain;
using Poi.Sdk.Exceptions;
using System;
using System.Net.NetworkInformation;
using Tms.Sdk.Client;
using Tms.Sdk.Download.Report;
using Tms.Sdk.Download.Tags;
using System.Collections.Generic;
using PoiReport.Sdk.Domain.Events;
using Tms.Sdk.interfaces;

namespace Talvobex.Core
{
    internal class TableUpdateHandler : IDisposable
    {
        /// <summary>
        /// Set only after a successful download in Charge; they stay null on the skip path and
        /// after a failed download, so callers must tolerate null.
        /// </summary>
        public List<Capk> Capks { get; set; }
        public List<Aid>? Aids { get; set; }
        private IPinpadFacade Pinpad { get; set; }
        private IEmvTableDownloadReport tableReport;

        private int i { get; set; }

        public TableUpdateHandler(IPinpadFacade pinpad)
        {
            this.Pinpad = pinpad;
            i = 0;
        }

        /// <summary>
        /// Returns true without contacting the TMS when forceUpdate is false and the pinpad's AID
        /// table has at least one entry; otherwise the result is the download's WasSuccessful. An
        /// empty key or a missing network throws before any pinpad message is shown.
        /// </summary>
        public bool Charge(bool forceUpdate, string saleAffiliationKey)
        {
            if (string.IsNullOrEmpty(saleAffiliationKey))
            {
                throw new ArgumentException("saleAffiliationKey");
            }

            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                throw new InvalidConnectionException("Não foi possível conectar à internet.");
            }

            if (!forceUpdate && this.Pinpad.TransactionService.EmvTable.AidTable.Count > 0)
            {
                return true;
            }

            this.Pinpad.Display.ShowMessage("ATUALIZANDO", "CARGA...");

            var tables = BasicIoC.Resolve<ITmsClient>().DownloadEmvTables(saleAffiliationKey);

            // Assigned before the success check, so the pinpad's table object receives the raw
            // response whether or not the download succeeded.
            this.Pinpad.TransactionService.EmvTable.DownloadedTablesHashCode = tables.XmlResponse;
            if (tables.WasSuccessful)
            {
                // Injection runs before the lists are cached, so an exception while mapping or
                // committing leaves Aids and Capks unset.
                InjectTables(tables);
                Capks = tables.Capks;
                Aids = tables.Aids;
            }

            return tables.WasSuccessful;
        }

        /// <summary>
        /// Unlike Charge, this always downloads and changes nothing on the pinpad; nothing is
        /// injected until InjectTablesEdited is called.
        /// </summary>
        public Tuple<ICollection<Aid>, ICollection<Capk>> DownloadTableForEdition(string saleAffiliationKey)
        {
            if (string.IsNullOrEmpty(saleAffiliationKey))
            {
                throw new ArgumentException("saleAffiliationKey");
            }

            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                throw new InvalidConnectionException("Não foi possível conectar à internet.");
            }

            var tms = BasicIoC.Resolve<ITmsClient>();

            tableReport = tms.DownloadEmvTables(saleAffiliationKey);

            return new Tuple<ICollection<Aid>, ICollection<Capk>>(tableReport.Aids, tableReport.Capks);
        }

        public void InjectTablesEdited(Tuple<ICollection<Aid>, ICollection<Capk>> tables)
        {
            this.Pinpad.TransactionService.EmvTable.GetEmvTableVersion();

            // A null or empty collection skips that table, so AddEntryRange is not called for it
            // in this pass.
            if (tables.Item1?.Count > 0)
            {
                InjectAidTable(tables.Item1);
            }

            if (tables.Item2?.Count > 0)
            {
                InjectCapkTable(tables.Item2);
            }

            // Commits with UpdatePinpad(true), whereas InjectTables on the download path uses the
            // parameterless overload.
            this.Pinpad.TransactionService.EmvTable.UpdatePinpad(true);
            this.Pinpad.TransactionService.EmvTable.GetEmvTableVersion();
        }

        private void InjectTables(IEmvTableDownloadReport tables)
        {
            if (tables.Aids?.Count > 0)
            {
                InjectAidTable(tables.Aids);
            }

            if (tables.Capks?.Count > 0)
            {
                InjectCapkTable(tables.Capks);
            }

            this.Pinpad.TransactionService.EmvTable.UpdatePinpad();
        }

        private void InjectCapkTable(ICollection<Capk> capkTable)
        {
            // The mapper settings are static and shared, so every injection overwrites them from
            // the current pinpad before any entry is converted.
            CapkMapper.PinpadModel = this.Pinpad.Infos.Model;
            CapkMapper.SpecVersion = this.Pinpad.Infos.Specifications;

            ICollection<BaseTable> table = new List<BaseTable>();
            CrossPlatformController.Logger.Debug($"pinpad-spec capk: {CapkMapper.PinpadModel} - {CapkMapper.SpecVersion}");
            foreach (var entry in capkTable)
            {
                table.Add(CapkMapper.Get(entry));
            }

            this.Pinpad.TransactionService.EmvTable.AddEntryRange(table);
        }

        private void InjectAidTable(ICollection<Aid> aidTable)
        {
            AidMapper.PinpadModel = this.Pinpad.Infos.Model;
            AidMapper.SpecVersion = this.Pinpad.Infos.Specifications;

            CrossPlatformController.Logger.Debug($"pinpad-spec aid: {AidMapper.PinpadModel} - {AidMapper.SpecVersion}");

            ICollection<BaseTable> table = new List<BaseTable>();

            foreach (var entry in aidTable)
            {
                table.Add(AidMapper.Get(entry));
            }

            this.Pinpad.TransactionService.EmvTable.AddEntryRange(table);
        }

        /// <summary>
        /// Only suppresses finalization; the handler holds no other resource, so the using blocks
        /// around it release nothing else.
        /// </summary>
        public void Dispose() => GC.SuppressFinalize(this);
    }
}
