using System.Runtime.Serialization;

namespace Talvobex.Core.Transaction.Enums
{
    /// <summary>
    /// The EnumMember values are the strings used when the status is serialized.
    /// </summary>
    public enum StatusPayment
    {
        Unknown = 0,
        [EnumMember(Value = "ATIVA")] Active = 4,
        [EnumMember(Value = "CONCLUIDA")] Completed = 1,
        [EnumMember(Value = "EXPIRED")] Expired,
        [EnumMember(Value = "TIMEOUT")] Timeout
    }
}
