namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;
    using TypeCodes;

    /// <summary>
    /// Reason, extra text and the id of the message the host rejected.
    /// </summary>
    public sealed class RejectData
    {
        /// <summary>
        /// Provides the reason of why the message is rejected.
        /// </summary>
        [XmlElement("RjctRsn")]
        public TmsRejectReasonCode RejectReason { get; set; }

        /// <summary>
        /// Provides the additional information about message rejection.
        /// </summary>
        [XmlElement("AddtlInf")]
        public string AdditionalInformation { get; set; }

        /// <summary>
        /// Provides the identification of the message rejected.
        /// </summary>
        [XmlElement("MsgInErr")]
        public string MessageInError { get; set; }
    }

    public sealed class TerminalManagementRejection
    {
        [XmlElement("TermnlMgmtRjctn")]
        public TerminalManagementRejectionData Data { get; set; }
    }

    /// <summary>
    /// The rejection body read through AbstractResponse.RejectionData.
    /// </summary>
    public sealed class TerminalManagementRejectionData
    {
        [XmlElement("Hdr")]
        public Header Header { get; set; }

        [XmlElement("Rjct")]
        public RejectData Reject { get; set; }
    }
}
