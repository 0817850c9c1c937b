/*
 * Lists data set categories with the four-letter code each is written as in XML. Undefined has no
 * XmlEnum code, so XmlSerializer writes its member name, and it is the default value zero.
 */
using System.Xml.Serialization;

namespace Tms.Sdk.Common.Tags.TypeCodes
{
    public enum DataSetCategoryCode
    {
        Undefined,
        [XmlEnum("AQPR")]
        AcquirerParameters,
        [XmlEnum("APPR")]
        ApplicationParameters,
        [XmlEnum("TXCP")]
        BatchCapture,
        [XmlEnum("AKCP")]
        CaptureResponse,
        [XmlEnum("DLGT")]
        DelegationData,
        [XmlEnum("MGTP")]
        ManagementPlan,
        [XmlEnum("MRPR")]
        MerchantParameters,
        [XmlEnum("SCPR")]
        SecurityParameters,
        [XmlEnum("SWPK")]
        SoftwareModule,
        [XmlEnum("STRP")]
        StatusReport,
        [XmlEnum("TRPR")]
        TerminalParameters,
        [XmlEnum("VDPR")]
        VendorParameters
    }
}
