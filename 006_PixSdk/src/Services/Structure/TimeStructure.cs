/*
 * Holds the "horario" object of GiveBackPixResponse as two nullable strings, "liquidacao" and
 * "solicitacao", left unparsed.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class TimeStructure
    {
        [DataMember(Name = "liquidacao")]
        public string? liquidacao;
        [DataMember(Name = "solicitacao")]
        public string? Solicitation;

    }
}
