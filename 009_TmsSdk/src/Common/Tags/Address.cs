/*
 * Postal address with XmlElement names for XmlSerializer and DataMember marks for DataContract
 * serialization. It also renders itself as a single line. ToString appends each non-empty part
 * with its own trailing separator, in a fixed order, and trims the result.
 */
namespace Tms.Sdk.Common.Tags
{
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml.Serialization;

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Zallaren.ServiceBus.RejectionData")]
    public sealed class Address
    {
        [DataMember]
        [XmlElement("City")]
        public string City { get; set; }

        [DataMember]
        [XmlElement("Dstrct")]
        public string District { get; set; }

        [DataMember]
        [XmlElement("Strt")]
        public string Street { get; set; }

        [DataMember]
        [XmlElement("DrNb")]
        public string DoorNumber { get; set; }

        [DataMember]
        [XmlElement("Cmplmt")]
        public string Complement { get; set; }

        [DataMember]
        [XmlElement("Nghbhd")]
        public string Neighborhood { get; set; }

        [DataMember]
        [XmlElement("ZipCd")]
        public string ZipCode { get; set; }

        /// <summary>
        /// With Street S, DoorNumber 1, City C, District D and ZipCode Z the result is "S, 1 - C/D
        /// Z"; Neighborhood and Complement, when present, sit between the door number and the city.
        /// </summary>
        public override string ToString()
        {
            var address = new StringBuilder();

            if (!string.IsNullOrEmpty(Street))
            {
                address.Append(Street);
                address.Append(", ");
            }

            if (!string.IsNullOrEmpty(DoorNumber))
            {
                address.Append(DoorNumber);
                address.Append(" - ");
            }

            if (!string.IsNullOrEmpty(Neighborhood))
            {
                address.Append(Neighborhood);
                address.Append(", ");
            }

            if (!string.IsNullOrEmpty(Complement))
            {
                address.Append(Complement);
                address.Append(" ");
            }

            if (!string.IsNullOrEmpty(City))
            {
                address.Append(City);
                address.Append("/");
            }

            if (!string.IsNullOrEmpty(District))
            {
                address.Append(District);
                address.Append(" ");
            }

            if (!string.IsNullOrEmpty(ZipCode))
            {
                address.Append(ZipCode);
            }

            // Trim strips whitespace only, so a lone Street gives "S," and a lone City gives "C/".
            return address.ToString().Trim();
        }
    }
}
