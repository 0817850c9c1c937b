/*
 * Each trigger is written as a four-letter XML code; Undefined is the zero default with no code,
 * so XmlSerializer writes its name.
 */
using System.Xml.Serialization;

namespace Tms.Sdk.ManagementPlan.TypeCodes
{
    /// <summary>
    /// Method of triggering the action.
    /// </summary>
    public enum TerminalManagementActionTriggerCode
    {
        Undefined,
        [XmlEnum("DATE")]
        DateTime,
        [XmlEnum("HOST")]
        HostEvent,
        [XmlEnum("MANU")]
        Manual,
        [XmlEnum("SALE")]
        SaleEvent
    }
}
