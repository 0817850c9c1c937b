namespace PoiReport.Sdk.Domain.Components
{
    /// <summary>
    /// Classe de modelo representando os dados do DCC na transação
    /// </summary>
    public class DCC
    {
        /// <summary>
        /// flag indicando se o DCC foi oferecido ao portador do cartão
        /// </summary>
        public bool Offered { get; set; }

        /// <summary>
        /// flag indicando se o DCC foi aceito pelo o portador do cartão
        /// </summary>
        public bool Accepted { get; set; }

        /// <summary>
        /// identificador da moeda de cambio aplicado
        /// </summary>
        public string CurrencyCode { get; set; }

        /// <summary>
        /// label da moeda referente
        /// </summary>
        public string CurrencyLabel { get; set; }

        /// <summary>
        /// valor convertido
        /// </summary>
        public long Amount { get; set; }

        /// <summary>
        /// valor referente ao markup
        /// </summary>
        public float Markup { get; set; }

        /// <summary>
        /// taxa de cambio aplicada
        /// </summary>
        public float ExchageRate { get; set; }
    }
}
