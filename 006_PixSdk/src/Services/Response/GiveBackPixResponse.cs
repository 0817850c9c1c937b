/*
 * Maps a give-back reply. Status and Reason stay raw strings, and GiveBackPixReport maps Status to
 * StatusType. RetrievalId and Time are public fields, which the data contract handles like
 * properties. Amount is a decimal here, whereas the request sends it as text.
 */
using Pix.Sdk.Services.Structure;
using Pix.Sdk.Services.Interfaces;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Response
{
    [DataContract]
    public sealed class GiveBackPixResponse : IPixResponse
    {
        [DataMember(Name = "rtrId")]
        public string RetrievalId;

        [DataMember(Name = "id")]
        public string Id
        {
            get;set;
        }

        [DataMember(Name = "valor")]
        public decimal Amount
        {
            get;set;
        }

        [DataMember(Name = "horario")]
        public TimeStructure Time;

        [DataMember(Name = "status")]
        public string Status
        {
            get;set;
        }

        [DataMember(Name = "motivo")]
        public string Reason
        {
            get;set;
        }
    }
}
