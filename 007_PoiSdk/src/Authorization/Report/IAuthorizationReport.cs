using Poi.Sdk.Authorization.TypeCode;
using PoiReport.Sdk.Domain.Events;
using Tms.Sdk.interfaces;

namespace Poi.Sdk.Authorization.Report
{
    /// <summary>
    /// Public view of an authorization result, including receipt creation and e-mail sending.
    /// </summary>
    public interface IAuthorizationReport : IAuthorizationStatusReport
    {
        /// <summary>
        /// In case of a AuthorizationEntry the card availabe was adquire from terminal. In this case was given builded card to AuthorizationReport. 
        /// In case of a AuthorizationRequest Card was builded from response.
        /// </summary>
        ICard Card { get; }

        decimal? AvailableBalance { get; }

        /// <summary>
        /// In case of a AuthorizationEntry the account type given by merchant will be returned. 
        /// In case of a AuthorizationRequest the account type informed by user will be returned  
        /// </summary>
        AccountType TransactionType { get; }

        IPaperReceipt Receipt { get; }

        /// <summary>
        /// True whenever the report holds no response XML.
        /// </summary>
        bool TryAutoCancelPerformed { get; }

        bool NeedsCaptureTransactions { get; }

        string AuthorisationCode { get; }

        string BrandName { get; }

        /// <summary>
        /// Requires a merchant with a non-empty address; the report must have a card and a
        /// transaction date.
        /// </summary>
        void SendAuthorizationReceipt(IActivationReport merchant, string email);

        Error GetErrorCardDecision();

        void SetErrorCardDecision(string statusError, string emvData);

        /// <summary>
        /// Fills Receipt and both printed copies; CneHex is hex text decoded to UTF-8.
        /// </summary>
        void CreateReceipt(string zenvaNia, string merchantAddress, string merchantCity, string merchantZipCode, string merchantDocument, string merchantName, string CneHex = null);
    }
}
