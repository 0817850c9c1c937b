namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;
    using TypeCodes;

    /// <summary>
    /// Carries only the capture method code used to read card data.
    /// </summary>
    public sealed class StandardCompliance
    {
        /// <summary>
        /// Identifies the capture method used to get the card data.
        /// </summary>
        [XmlElement("Id")]
        public IdentificationCaptureCode Identification { get; set; }
    }
}
