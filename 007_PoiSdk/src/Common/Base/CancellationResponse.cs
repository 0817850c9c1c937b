/*
 * Gives the shared response shape the Document root in the cancellation response namespace.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Common.Base
{
	[XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorCancellationResponseV02.1", IsNullable = false)]
	public sealed class CancellationResponse : AbstractResponse
	{

	}

}
