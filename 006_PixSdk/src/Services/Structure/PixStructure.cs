/*
 * Describes one item of CheckStatusPixResponse.Pixs, exposed through CheckStatusPixReport. Time
 * and value stay unparsed strings, and the value components and give-backs are nested lists that
 * may be null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public class PixStructure
    {
        [DataMember(Name = "chave")]
        public string? KeyPix { get; set; }
        [DataMember(Name = "componentesValor")]
        public List<ComponentsValueStructure>? ComponentsValue { get; set; }
        [DataMember(Name = "devolucoes")]
        public List<GiveBackStructure>? Givebacks { get; set; }
        [DataMember(Name = "endToEndId")]
        public string? EndTwoEndIdentification { get; set; }
        [DataMember(Name = "horario")]
        public string? horario { get; set; }
        [DataMember(Name = "txid")]
        public string? TransactionId { get; set; }
        [DataMember(Name = "valor")]
        public string? value { get; set; }

    }
}
