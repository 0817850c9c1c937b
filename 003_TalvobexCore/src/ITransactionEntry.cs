/*
 * Mutable transaction input used for card reading and authorization: account type, installment,
 * split list, amount, capture flag, initiator key and an alcoholic-drink flag.
 */
using System.Collections.Generic;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Common.Tag;

namespace Talvobex.Core
{
    public interface ITransactionEntry
    {
        AccountType Type { get; set; }
        Installment Installment { get; set; }
        List<SplitPayments> Splits { get; set; }
        decimal Amount { get; set; }
        bool CaptureTransaction { get; set; }
        string InitiatorTransactionKey { get; set; }
        bool HasAlcoholicDrink { get; set; }
    }
}
