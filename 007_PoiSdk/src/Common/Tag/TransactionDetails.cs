/*
 * XML shape of transaction details, using the same Specified pattern. Currency, total amount and
 * ICC data are written only when non-empty, the installment only when set, and the account type
 * only when it is not its enum's default.
 */
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using System.Xml.Serialization;

namespace Poi.Sdk.Common.Tag
{
    public sealed class TransactionDetails
    {
        [XmlElement(ElementName = "Ccy")]
        public string Currency { get; set; }

        /// <summary>
        /// Held as text; the cancellation request fills it with the amount scaled by 100.
        /// </summary>
        [XmlElement(ElementName = "TtlAmt")]
        public string TotalAmount { get; set; }

        [XmlElement(ElementName = "RcrngTx")]
        public Installment Installment { get; set; }

        [XmlElement(ElementName = "ICCRltdData")]
        public string ICCRelatedData { get; set; }

        /// <summary>
        /// This enum has no Specified switch, so its element is always written, even at the default
        /// value.
        /// </summary>
        [XmlElement(ElementName = "AcctFndSrc")]
        public AccountFunctionSourceType AccountFunctionSourceType { get; set; }

        /// <summary>
        /// Account type that will be utilized for the request
        /// </summary>
        [XmlElement(ElementName = "AcctTp")]
        public AccountType AccountType { get; set; }
        /// <summary>
        /// No Specified switch here either: the serializer leaves a null reason out but writes an
        /// empty one as an empty element.
        /// </summary>
        [XmlElement(ElementName = "Rsn")]
        public string ReasonCode { get; set; }

        #region Specified

        [XmlIgnore]
        public bool CurrencySpecified { get { return !string.IsNullOrEmpty(Currency); } }

        [XmlIgnore]
        public bool TotalAmountSpecified { get { return !string.IsNullOrEmpty(TotalAmount); } }

        [XmlIgnore]
        public bool AccountTypeSpecified { get { return AccountType != default(AccountType); } }

        [XmlIgnore]
        public bool InstallmentSpecified { get { return Installment != null; } }

        [XmlIgnore]
        public bool ICCRelatedDataSpecified { get { return !string.IsNullOrEmpty(ICCRelatedData); } }

        #endregion

    }
}
