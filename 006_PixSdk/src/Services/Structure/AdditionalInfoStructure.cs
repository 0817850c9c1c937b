/*
 * Data contract pairing a name and a value, mapped from the JSON keys "nome" and "valor".
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class AdditionalInfoStructure
    {
        [DataMember(Name = "nome")]
        public string Name { get; set; }

        [DataMember(Name = "valor")]
        public string Value { get; set; }
    }
}
