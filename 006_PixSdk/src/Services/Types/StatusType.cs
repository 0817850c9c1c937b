/*
 * Lists the status values a Pix status can take, mapping each member to its Portuguese wire string
 * for DataContract serialization.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Types
{
    [DataContract]
    public enum StatusType
    {
        /// <summary>
        /// As the first member, Unknown is zero and so the default of any unset StatusType; it has
        /// no wire string.
        /// </summary>
        Unknown,
        [EnumMember(Value = "ATIVA")]
        Active,
        [EnumMember(Value = "CONCLUIDA")]
        Completed,
        [EnumMember(Value = "REMOVIDO_PELO_USUARIO_RECEBEDOR")]
        RemovedByReceivingUser,
        [EnumMember(Value = "REMOVIDO_PELO_PSP")]
        RemovedByPsp,
        [EnumMember(Value = "EM_PROCESSAMENTO")]
        Processing,
        [EnumMember(Value = "NEGADA")]
        Denied
    }
}
