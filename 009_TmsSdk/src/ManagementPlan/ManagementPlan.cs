/*
 * Holds the request and response documents for fetching a terminal's management plan. The request
 * is a status report that identifies the terminal by its sak. It marks both the issuer and the
 * type of that identification as OriginatingPoi and carries one data set asking for the
 * ManagementPlan category. The response is an empty XmlSerializer target for the
 * ManagementPlanReplacementV02.1 Document, with all content coming from AbstractResponse. Only
 * code inside the SDK can build a filled request, because that constructor is internal.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Tms.Sdk.Common.Base;
using Tms.Sdk.Common.Tags;
using Tms.Sdk.Common.Tags.TypeCodes;

namespace Tms.Sdk.ManagementPlan
{
    [XmlRoot(ElementName = "Document", Namespace = "urn:StatusReportV02.1", IsNullable = false)]
    public sealed class ManagementPlanRequest : AbstractRequest
    {
        /// <summary>
        /// Parameterless constructor kept public for XmlSerializer.
        /// </summary>
        public ManagementPlanRequest()
        {
        }

        internal ManagementPlanRequest(string sak)
        {
            Data.StatusReport.PoiIdentification = new PoiIdentification();
            Data.StatusReport.PoiIdentification.Identification = sak;
            Data.StatusReport.PoiIdentification.Issuer = PartyTypeCode.OriginatingPoi;
            Data.StatusReport.PoiIdentification.Type = PartyTypeCode.OriginatingPoi;
            // Replaces any existing data-set list, so the request always carries exactly this one
            // data set.
            Data.StatusReport.DataSet = new List<DataSet>();
            Data.StatusReport.DataSet.Add(CreateDataSet());
        }

        private DataSet CreateDataSet()
        {
            var dataset = new DataSet();
            dataset.Identification = new DataSetIdentification();
            dataset.Content = new Content();
            dataset.Content.DataSetRequired = new DataSetRequired();
            dataset.Content.DataSetRequired.Identification = new DataSetIdentification();
            dataset.Identification.Type = DataSetCategoryCode.StatusReport;
            dataset.Identification.CreationDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // Unlike a download request, no name or version is set, because the whole plan is
            // wanted.
            dataset.Content.DataSetRequired.Identification.Type = DataSetCategoryCode.ManagementPlan;

            return dataset;
        }
    }

    [XmlRoot(ElementName = "Document", Namespace = "urn:ManagementPlanReplacementV02.1", IsNullable = false)]
    public sealed class ManagementPlanResponse : AbstractResponse
    { }

}
