/*
 * Gives the rejection document root its namespace on the shared response base type.
 */
using Poi.Sdk.Common.Base;
using System.Xml.Serialization;

namespace Poi.Sdk.Rejection
{
    [XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorRejectionV02.1", IsNullable = false)]
    public sealed class Rejection : AbstractResponse
    {
    }
}
