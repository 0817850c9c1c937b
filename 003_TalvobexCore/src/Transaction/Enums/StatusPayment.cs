using System.Runtime.Serialization;

namespace Talvobex.Core.Transaction.Enums
{
    /// <summary>
    /// The EnumMember values are the strings used when the status is serialized. Active has a
    /// value of its own, apart from Unknown; the other members keep theirs.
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
