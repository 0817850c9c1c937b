using System.Xml.Serialization;

namespace Poi.Sdk.Common.Tag
{
    /// <summary>
    /// Function of the message, written in the header.
    /// </summary>
    public enum MessageFunctionCode
    {
        [XmlEnum("AUTQ")]
        AuthorisationRequest,

        [XmlEnum("CCAQ")]
        CancellationRequest,

        [XmlEnum("CMPV")]
        CompletionAdvice,

        [XmlEnum("TSRQ")]
        TransactionStatusReportRequest
    }
}
