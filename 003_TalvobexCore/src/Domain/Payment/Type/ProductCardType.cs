namespace Talvobex.Core.Domain.Payment.Type
{
    /// <summary>
    /// Undefined and Default are both 0, so an unset value reads as either name. The values that
    /// follow continue from 1.
    /// </summary>
    public enum ProductCardType
    {
        /// <summary>
        /// Nenhum.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Não informado.
        /// </summary>
        Default = Undefined,
        /// <summary>
        /// Débito.
        /// </summary>
        Debit,
        /// <summary>
        /// Crédito.
        /// </summary>
        Credit,
        /// <summary>
        /// Poupança.
        /// </summary>
        Savings,
        /// <summary>
        /// Multiploa.
        /// </summary>
        Universal,
        /// <summary>
        /// Investimento.
        /// </summary>
        Investment,
        /// <summary>
        /// Cartão Epurse.
        /// </summary>
        EpurseCard
    }
}
