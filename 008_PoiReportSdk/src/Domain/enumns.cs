/*
 * Two enums in separate namespaces: PaymentType classifies a payment and EventType classifies a
 * transaction event, and each member carries a Description attribute holding its label, Portuguese
 * words for payments and upper-case codes for events.
 */
namespace PoiReport.Sdk.Domain
{
    /// <summary>
    /// Enumerador representando os tipos de pagamento
    /// </summary>
    public enum PaymentType
    {
        /// <summary>
        /// Members have no explicit values, so they number from zero in declaration order: Debit is
        /// 0, Credit 1, and so on up to Undefined at 12; inserting or reordering members shifts
        /// every later number.
        /// </summary>
        [System.ComponentModel.Description("Débito")]
        Debit,

        [System.ComponentModel.Description("Crédito")]
        Credit,

        [System.ComponentModel.Description("Refeição")]
        Meal,

        [System.ComponentModel.Description("Alimentação")]
        Food,

        [System.ComponentModel.Description("Cultura")]
        Culture,

        [System.ComponentModel.Description("Automático")]
        Automatic,

        [System.ComponentModel.Description("Benefícios")]
        Benefits,

        [System.ComponentModel.Description("Presente")]
        Gift,

        [System.ComponentModel.Description("Pré-Pago")]
        Prepaid,

        [System.ComponentModel.Description("Voucher")]
        Voucher,

        [System.ComponentModel.Description("Flexão")]
        Flexion,

        [System.ComponentModel.Description("PIX")]
        PIX,

        /// <summary>
        /// Undefined is last, so any payment kind added above it moves its number up from 12.
        /// </summary>
        [System.ComponentModel.Description("Indefinido")]
        Undefined,
    }
}

namespace PoiReport.Sdk.Domain.Components
{
    /// <summary>
    /// Enumerador representando os tipos de evento
    /// </summary>
    public enum EventType
    {
        [System.ComponentModel.Description("AUTHORIZATION")]
        Authorization,

        [System.ComponentModel.Description("PROBE")]
        Probe,

        [System.ComponentModel.Description("REVERSAL")]
        Reversal,

        [System.ComponentModel.Description("CAPTURE")]
        Capture,

        [System.ComponentModel.Description("CANCELLATION")]
        Cancellation,

        /// <summary>
        /// The Description text differs from the member name here, so code reading the attribute
        /// gets "INNER_COMMAND" rather than "InnerCommand".
        /// </summary>
        [System.ComponentModel.Description("INNER_COMMAND")]
        InnerCommand,

        [System.ComponentModel.Description("COLLECT")]
        Collect
    }

}
