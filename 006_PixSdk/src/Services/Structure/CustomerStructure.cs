/*
 * Data contract for a customer's name and document, mapped from the keys "name" and "document".
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class CustomerStructure
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "document")]
        public string Document { get; set; }
    }
}
