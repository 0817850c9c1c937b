/*
 * XmlSerializer mapping for the management plan inside a replacement reply. Elements use short tag
 * names such as POIId, Tp, DataSetId and Trggr. An Action pairs an action type and trigger code
 * with the identification of the data set it concerns.
 */
using Tms.Sdk.Common.Tags;
using Tms.Sdk.Common.Base;
using System.Xml.Serialization;
using Tms.Sdk.ManagementPlan.TypeCodes;

namespace Tms.Sdk.ManagementPlan.Tags
{
    public sealed class ManagementPlanReplacement
    {
        [XmlElement("POIId")]
        public PoiIdentification PoiIdentification { get; set; }

        [XmlElement("DataSet")]
        public DataSet DataSet { get; set; }
    }

    /// <summary>
    /// One plan step: what to do (Tp), to which data set (DataSetId), and when (Trggr).
    /// </summary>
    public sealed class Action
    {
        [XmlElement("Tp")]
        public TerminalManagementActionCode Type { get; set; }

        [XmlElement("DataSetId")]
        public DataSetIdentification DataSetIdentification { get; set; }

        [XmlElement("Trggr")]
        public TerminalManagementActionTriggerCode Trigger { get; set; }
    }
}
