/*
 * Immutable record carrying an integer split amount, its type, recipient and three flags.
 */
namespace AutoTEF.Service.Models;
public record SplitRequest(int Amount, string SplitType, string RecipientIdentification, bool ChargeProcessingFee, bool ChargeRemainderFee, bool Liable);
