/*
 * Data contract for an amount: "original" is kept as a string and "modalidadeAlteracao" as an
 * integer.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class AmountStructure
    {
        [DataMember(Name = "original")]
        public string Origin { get; set; }

        [DataMember(Name = "modalidadeAlteracao")]
        public int ChangeModality { get; set; }
    }
}
