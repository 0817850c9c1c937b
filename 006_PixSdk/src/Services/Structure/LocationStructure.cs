/*
 * Holds a charge's location object: numeric id, location string and charge type, read under "loc"
 * in CheckStatusPixResponse.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class LocationStructure
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "location")]
        public string? Location { get; set; }

        [DataMember(Name = "tipoCob")]
        public string? ChargeType { get; set; }
    }
}
