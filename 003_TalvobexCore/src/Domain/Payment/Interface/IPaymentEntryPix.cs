/*
 * Pix payment input that adds an account, a Pix key, a message and a settable dictionary of
 * additional information to the base amount.
 */
using System.Collections.Generic;

namespace Talvobex.Core.Domain.Payment.Interface
{
    public interface IPaymentEntryPix : IPaymentEntry
    {
        string AccountId { get; }
        string PixKey { get; }
        string PixMessage { get; }
        Dictionary<string, string> AdditionalInformation { get; set; }
    }
}
