/*
 * States an authorization can report, from Undefined (value 0) through card and PIN waits,
 * authorizing and results, to pinpad, network and table download errors. The members take implicit
 * sequential values, so inserting one shifts the numeric value of every later member.
 */
namespace Talvobex.Core.Transaction.Reports.TypeCode
{
    public enum AuthorizationStatus
    {
        Undefined,
        InvalidSaleAffiliationKey,
        InvalidTransaction,
        TransactionCreated,
        Authorizing,
        Approved,
        NotApproved,
        PartiallyApproved,
        TechnicalError,
        UserCancelled,
        SystemCancelled,
        AwaitingCard,
        AwaitingPinCode,
        NetworkError,
        CardReadingError,
        CardReadingFatalError,
        PinpadGenericError,
        PinpadNotFoundError,
        AwaitingCardRemoval,
        TableDownloading,
        TableDownloadingError,
        TransactionFinished,
        DumbCard,
        InvalidCard,
        ConnectionError,
        CardNotFound,
        FinishingTransaction,
        TimeOut
    }
}
