/*
 * The PmtCntxt element. CreateContext copies the card reading mode and fallback flag from the
 * entry's card.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    [XmlRoot("PmtCntxt")]
    public sealed class PaymentContextData
    {
        [XmlElement("CardDataNtryMd")]
        public CardReadingMode CardDataEntryMode { get; set; }
        [XmlElement("FllbckInd")]
        public bool FallbackIndicator { get; set; }
    }
}
