/*
 * Wraps one data-contract member, "valor", as a nullable string Value.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public class OriginalStructure
    {
        [DataMember(Name = "valor")]
        public string? Value { get; set; }

    }
}
