/*
 * Component types with their four-letter XML codes; ActivationRequest writes one Terminal item and
 * one MerchantParameters item. "APPR" and "MRPR" also appear in DataSetCategoryCode, but the two
 * enums are separate types. Undefined is the zero default and has no code.
 */
using System.Xml.Serialization;

namespace Tms.Sdk.Common.Tags.TypeCodes
{
    public enum PoiComponentTypeCode
    {
        Undefined,
        [XmlEnum("AQPP")]
        AcquirerProtocolParameters,
        [XmlEnum("APPR")]
        ApplicationParameters,
        [XmlEnum("TLPR")]
        TerminalParameters,
        [XmlEnum("SCPR")]
        SecurityParameters,
        [XmlEnum("SERV")]
        Server,
        [XmlEnum("TERM")]
        Terminal,
        [XmlEnum("DVCE")]
        Device,
        [XmlEnum("SECM")]
        SecureModule,
        [XmlEnum("APLI")]
        PaymentApplication,
        [XmlEnum("EMVK")]
        EmvKernel,
        [XmlEnum("EMVO")]
        EmvLevel1,
        [XmlEnum("MDWR")]
        Middleware,
        [XmlEnum("DRVR")]
        Driver,
        [XmlEnum("OPST")]
        OperatingSystem,
        [XmlEnum("MRPR")]
        MerchantParameters
    }
}
