/*
 * Builds the XML status-report document that asks the server for two terminal-parameter data sets.
 * The constructor records the sak as the POI identification. It then fills the data-set list with
 * a pair chosen by the download type: AIDS and CAPKS for EmvTables, BINS and CARDBRANDS for any
 * other type. Each requested version is read from the management plan report. Every entry is
 * stamped with the local creation time and typed as a status report, and its requested data set is
 * typed as terminal parameters.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Tms.Sdk.Common.Base;
using Tms.Sdk.Common.Tags;
using Tms.Sdk.Common.Tags.TypeCodes;
using Tms.Sdk.Download.TypeCodes;

namespace Tms.Sdk.Download
{
    [XmlRoot(ElementName = "Document", Namespace = "urn:StatusReportV02.1", IsNullable = false)]
    public sealed class DownloadRequest : AbstractRequest
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to deserialize, so this one must
        /// stay.
        /// </summary>
        public DownloadRequest()
        {
        }

        public DownloadRequest(string sak, DownloadType type, ManagementPlan.Report.IManagementPlanReport report)
        {
            Data.StatusReport.PoiIdentification = new PoiIdentification();
            Data.StatusReport.PoiIdentification.Identification = sak;
            Data.StatusReport.DataSet = CreateDataSetList(type, report);
        }

        /// <summary>
        /// Only EmvTables is tested, so every other DownloadType value, present or added later,
        /// takes the BINS/CARDBRANDS branch.
        /// </summary>
        private List<DataSet> CreateDataSetList(DownloadType Type, ManagementPlan.Report.IManagementPlanReport report)
        {
            var datasets = new List<DataSet>();

            if (Type == DownloadType.EmvTables)
            {
                var emvDataSet = AddDataSet("AIDS", report.AidVersion);
                datasets.Add(emvDataSet);

                var emvSecondDataSet = AddDataSet("CAPKS", report.CapkVersion);
                datasets.Add(emvSecondDataSet);
            }
            else
            {
                var cardBrandDataSet = AddDataSet("BINS", report.BinRangeVersion);
                datasets.Add(cardBrandDataSet);

                var cardBrandDataSecondSet = AddDataSet("CARDBRANDS", report.CardBrandVersion);
                datasets.Add(cardBrandDataSecondSet);
            }

            return datasets;
        }

        /// <summary>
        /// Builds a fresh, independent DataSet on each call, so the two entries in the list share
        /// no objects.
        /// </summary>
        private DataSet AddDataSet(string name, string version)
        {
            DataSet dataSet = new DataSet();
            dataSet.Identification = new DataSetIdentification();
            dataSet.Content = new Content();
            dataSet.Identification.Type = DataSetCategoryCode.StatusReport;
            // Local clock, second precision, no fraction and no time-zone offset, so the server
            // cannot tell which zone the stamp is in.
            dataSet.Identification.CreationDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            dataSet.Content.DataSetRequired = new DataSetRequired();
            dataSet.Content.DataSetRequired.Identification = new DataSetIdentification();
            dataSet.Content.DataSetRequired.Identification.Name = name;
            dataSet.Content.DataSetRequired.Identification.Version = version;
            // The outer identification says the message is a status report, and this inner one
            // says the requested content is terminal parameters.
            dataSet.Content.DataSetRequired.Identification.Type = DataSetCategoryCode.TerminalParameters;

            return dataSet;
        }
    }
}
