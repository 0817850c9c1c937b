/*
 * Data contract wrapping a single OriginalStructure under the JSON key "original".
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public class ComponentsValueStructure
    {
        [DataMember(Name = "original")]
        public OriginalStructure Original { get; set; }
    }
}
