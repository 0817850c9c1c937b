/*
 * Data contract shaped like AdditionalInfoStructure: a name and a value read from "nome" and
 * "valor".
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class AdditionalInformationStructure
    {
        [DataMember(Name = "nome")]
        public string Name { get; set; }

        [DataMember(Name = "valor")]
        public string Value { get; set; }
    }
}
