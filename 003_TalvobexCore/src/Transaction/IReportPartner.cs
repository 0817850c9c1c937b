namespace Talvobex.Core.Transaction
{
    /// <summary>
    /// Result common to every partner operation. WasSuccessfull is the outcome callers branch on.
    /// </summary>
    public interface IReportPartner
    {
        /// <summary>
        /// Código do sistema externo (String).
        /// </summary>
        string ResponseCode { get; }
        /// <summary>
        /// Descrição da resposta do sistema externo (String).
        /// </summary>
        string ResponseReason { get; }
        /// <summary>
        /// Código de resposta do sistema externo (boleano).
        /// </summary>
        bool WasSuccessfull { get; }
    }
}
