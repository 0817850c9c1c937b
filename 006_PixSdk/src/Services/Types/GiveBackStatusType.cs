/*
 * Lists give-back states; EnumMember gives the wire strings, and Unknown, with none, is the
 * default zero value.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Types
{
    [DataContract]
    public enum GiveBackStatusType
    {
        Unknown,
        [EnumMember(Value = "EM_PROCESSAMENTO")]
        Processing,
        [EnumMember(Value = "DEVOLVIDO")]
        Returned,
        [EnumMember(Value = "NAO_REALIZADO")]
        Unrealized
    }
}
