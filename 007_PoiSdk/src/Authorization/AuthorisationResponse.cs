/*
 * Root type for reading or writing an authorisation response Document in its namespace. The empty
 * body means every member comes from AbstractResponse.
 */
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Common.Base;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization
{
    [XmlRoot(
        ElementName = "Document",
        Namespace = "urn:AcceptorAuthorisationResponseV02.1",
        IsNullable = false)]
    public sealed class AuthorisationResponse : AbstractResponse
    {
    }
}
