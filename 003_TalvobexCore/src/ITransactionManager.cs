/*
 * Internal contract for the card transaction steps: charging, table and brand maintenance, card
 * and PIN reading, card reading for cancellation, secure PAN retrieval, and finishing a
 * transaction from its authorization report. It exposes the sale affiliation key, which
 * GetSecurePan still takes as a parameter.
 */
using System;
using System.Collections.Generic;
using Talvobex.Core.Transaction.Reports.TypeCode;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Report;
using PoiReport.Sdk.Domain;
using Tms.Sdk.Download.Tags;

namespace Talvobex.Core
{
    internal interface ITransactionManager
    {
        string SaleAffiliationKey { get; }
        bool Charge(bool forceUpdate);
        Tuple<ICollection<Aid>, ICollection<Capk>> DownloadTablesForEdition();
        (string finishCard, AbecsResponseStatus status) FinishTransaction(IAuthorizationReport authReport, Action<IBaseResponse> callback = null);
        IList<PinpadCardBrand> GetCardBrandsForEdition();
        AuthorizationStatus GetSecurePan(out string pan, string sak);
        void PromptForCardRemoval(string message);
        ICard ReadCard(decimal amount, TransactionType transactionType, bool HasAlcoholicDrink, Action<IBaseResponse> callback = null);
        /// <summary>
        /// This overload reports a ResponseStatus and hands the card back through an out parameter,
        /// unlike the overload above, which returns the card directly.
        /// </summary>
        ResponseStatus ReadCard(out ICard cardInfo, ITransactionEntry transaction, Action<IBaseResponse> callback = null);
        ICard ReadCardForCancellation(TransactionType transactionType, decimal amount, CancellationPoiReportEntry prCancellation, Action<IBaseResponse> callback = null);
        ResponseStatus ReadPassword(out IPin pinInfo, ICard cardInfo, decimal amount, Action<IBaseResponse, string[]> callback = null);
        void SaveCardBrandEdited(IList<PinpadCardBrand> pinpadCardBrands);
        void SaveTablesEdited(Tuple<ICollection<Aid>, ICollection<Capk>> tables);
        int ShowSelectionMenu(string header = null, bool hasAttempts = false, params string[] items);
    }
}
