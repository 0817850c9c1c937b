namespace Tms.Sdk.Common.Base
{
    using System.Xml.Serialization;
    using ManagementPlan.Tags;
    using Tags;

    /// <summary>
    /// Abstract class for response.
    /// This class correspond to response from TMS Legacy (does not include POI containers)
    /// </summary>
    public abstract class AbstractResponse : AbstractSerielizableIso20022
    {
        /// <summary>
        /// The configuration data
        /// </summary>
        [XmlElement("AccptrCfgtnUpd")]
        public AcceptorConfigurationUpdateData ConfigurationData { get; set; }

        /// <summary>
        /// The management plan data
        /// </summary>
        [XmlElement("MgmtPlanRplcmnt")]
        public ManagementPlanReplacementData Data { get; set; }

        /// <summary>
        /// The rejection data
        /// </summary>
        [XmlElement("TermnlMgmtRjctn")]
        public TerminalManagementRejectionData RejectionData { get; set; }
    }
}
