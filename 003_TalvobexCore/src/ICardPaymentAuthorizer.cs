/*
 * Declares the card payment contract. It covers pinpad access, the acquirer client, merchant
 * activation data and the current status, plus operations for reading cards and PINs, authorizing,
 * cancelling, reprinting and maintaining pinpad tables. In the step-wise path, ReadCard's card
 * feeds ReadPassword, and both outputs feed SendAuthorizationAndGetReport.
 */
using System;
using System.Collections.Generic;
using Talvobex.Core.Authorization;
using Talvobex.Core.Transaction.Reports.TypeCode;
using Pinpad.Sdk;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Cancellation.Report;
using Poi.Sdk.Client;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Tag;
using Tms.Sdk.Download.Tags;
using Tms.Sdk.interfaces;

namespace Talvobex.Core
{
    /// <summary>
    /// Interface que define ações necessárias para a autorização de pagamento com cartão. 
    /// </summary>
    public interface ICardPaymentAuthorizer
    {
        // Propriedades - Ficam expostas para facilitar desacoplamento.
        IPinpadFacade PinpadFacade { get; }
        IAcquirerServiceClient AuthorizationProvider { get; }
        IActivationReport Merchant { get; }
        AuthorizationStatus AuthorizationStatus { get; }
        DisplayableMessages PinpadMessages { get; set; }
        /// <summary>
        /// This is a settable delegate property, not an event, so callers can read, combine or
        /// overwrite it; assigning with = drops any handler already set.
        /// </summary>
        EventHandler<AuthorizationStatusChangeEventArgs> OnStateChanged { get; set; }

        // Métodos
        IAuthorizationReport Authorize(ITransactionEntry transaction, out ResponseStatus operationStatus);
        AuthorizationStatus GetSecurePan(out string pan);
        bool Reprint(IPaperReceipt receiptData);
        bool UpdateTables(int attempts, bool forceUpdate);
        /// <summary>
        /// Returns the AID and CAPK collections in the same tuple shape SaveTablesEdited accepts,
        /// so a caller can edit the tuple and pass it back.
        /// </summary>
        Tuple<ICollection<Aid>, ICollection<Capk>> DownloadTablesForEdition();
        void SaveTablesEdited(Tuple<ICollection<Aid>, ICollection<Capk>> tables);
        /// <summary>
        /// Returns the list shape that SaveCardBrandEdited accepts back after editing.
        /// </summary>
        IList<PinpadCardBrand> GetCardBrandsForEdition();
        void SaveCardBrandEdited(IList<PinpadCardBrand> pinpadCardBrands);
        ResponseStatus ReadCard(out ICard cardInfo, ITransactionEntry transaction, Action<IBaseResponse> action = null);
        ResponseStatus ReadPassword(out IPin pinInfo, ICard cardInfo, decimal amount, Action<IBaseResponse, string[]> action = null);
        /// <summary>
        /// Takes the card from ReadCard and the PIN from ReadPassword; the optional callbacks
        /// receive pinpad responses and web responses separately.
        /// </summary>
        IAuthorizationReport SendAuthorizationAndGetReport(ICard cardInfo, ITransactionEntry transaction, IPin pinInfo, Action<IBaseResponse> callbackPinpad = null, Action<IReportBase> callbackWebResponse = null);
        void PromptForCardRemoval(string message);
        ReadMagneticCardTrackResponse ReadMagneticCardTrailer();
        int ShowSelectionMenu(string header, bool hasAttempts, params string[] items);
        ICancellationReport Cancel(string transactionKey, decimal amount);
        /// <summary>
        /// The fuller cancel overload: splits, maskedPan and rrn default to null, and the
        /// transaction type defaults to NotDefined.
        /// </summary>
        ICancellationReport Cancel(string acquirerTransactionKey, decimal amount, List<SplitPayments> splits = null, TransactionType transactionType = TransactionType.NotDefined, string maskedPan = null, string rrn = null);
    }
}
