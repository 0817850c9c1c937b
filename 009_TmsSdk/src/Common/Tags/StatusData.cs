namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;

    /// <summary>
    /// Version text of a component; written even when null is not guaranteed.
    /// </summary>
    public class StatusData
    {
        /// <summary>
        /// Software release version number or firmware revision version (Optional).
        /// </summary>
        [XmlElement("VrsnNb")]
        public string VersionNumber { get; set; }
    }
}
