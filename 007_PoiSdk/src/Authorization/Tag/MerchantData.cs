/*
 * The Mrchnt element, holding the affiliation key and the company name cut to 22 characters.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class MerchantData
    {
        [XmlElement("Id")]
        public GenericIdentification Identification { get; set; }
    }
}
