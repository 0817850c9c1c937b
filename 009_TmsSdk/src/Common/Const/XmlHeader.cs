/*
 * Holds the root element name and the XML namespaces of each message kind: status report, acceptor
 * configuration, rejection and management plan replacement.
 */
namespace Tms.Sdk.Common.Const
{
  public struct XmlHeader
  {
    public const string TagDocument = "Document";
    public const string TagStatusReport = "urn:StatusReportV02.1";
    public const string TagAcceptorConfig = "urn:AcceptorConfigurationUpdateV02.1";
    public const string TagTerminalManagementReject = "urn:TerminalManagementRejectionV02.1";
    public const string TagManagementPlanReplacement = "urn:ManagementPlanReplacementV02.1";
  }
}
