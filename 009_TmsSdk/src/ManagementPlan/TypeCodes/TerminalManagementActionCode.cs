using System.Xml.Serialization;

namespace Tms.Sdk.ManagementPlan.TypeCodes
{
    /// <summary>
    /// Type of action tha has to be completed by the POI.
    /// </summary>
    public enum TerminalManagementActionCode
    {
        /// <summary>
        /// Default zero value. It has no wire code and is written by member name; the other members
        /// use four-letter codes.
        /// </summary>
        Undefined,
        [XmlEnum("ACTV")]
        Activate,
        [XmlEnum("DCTV")]
        Deactivate,
        [XmlEnum("DELT")]
        Delete,
        [XmlEnum("DWNL")]
        Download,
        [XmlEnum("INST")]
        Install,
        [XmlEnum("RSTR")]
        Restart,
        [XmlEnum("UPLD")]
        Upload
    }
}
