using Tms.Sdk.Common.Base;
using Tms.Sdk.Common.Tags.TypeCodes;
using System.Xml.Serialization;
using Tms.Sdk.Rejections;

namespace Tms.Sdk.Rejections
{
    /// <summary>
    /// The reject block of a rejection message. The XML element names are the short tags from the
    /// ISO 20022 schema.
    /// </summary>
    public sealed class RejectData
    {
        [XmlElement("RjctRsn")]
        public TmsRejectReasonCode RejectReason { get; set; }

        [XmlElement("AddtlInf")]
        public string AdditionalInformation { get; set; }

        [XmlElement("MsgInErr")]
        public string MessageInError { get; set; }
    }

    /// <summary>
    /// Root element of a rejection reply. Its body comes from the shared response base.
    /// </summary>
    [XmlRoot(ElementName = "Document", Namespace = "urn:TerminalManagementRejectionV02.1", IsNullable = false)]
    public sealed class Rejection : AbstractResponse
    {}
}

namespace Tms.Sdk.Rejections
{
    /// <summary>
    /// Wraps the rejection body under its TermnlMgmtRjctn element.
    /// </summary>
    public sealed class TerminalManagementRejection
    {
        [XmlElement("TermnlMgmtRjctn")]
        public TerminalManagementRejectionData Data { get; set; }
    }
}

namespace Tms.Sdk.Rejections
{
    /// <summary>
    /// The rejection body: a header followed by the reject details.
    /// </summary>
    public sealed class TerminalManagementRejectionData
    {
        [XmlElement("Hdr")]
        public Common.Tags.Header Header { get; set; }

        [XmlElement("Rjct")]
        public RejectData Reject { get; set; }
    }
}
