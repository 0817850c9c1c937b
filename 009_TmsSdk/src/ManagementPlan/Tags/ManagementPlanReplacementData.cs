/*
 * Body of the management-plan reply, pairing the Hdr header with the MgmtPlan element.
 */
using System.Xml.Serialization;
using Tms.Sdk.Common.Tags;

namespace Tms.Sdk.ManagementPlan.Tags
{
    public class ManagementPlanReplacementData
    {
        [XmlElement("Hdr")]
        public Header Header { get; set; }

        [XmlElement("MgmtPlan")]
        public ManagementPlanReplacement ManagementPlanReplacement { get; set; }
    }
}
