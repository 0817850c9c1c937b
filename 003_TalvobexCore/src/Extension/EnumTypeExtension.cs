/*
 * Translates between the pinpad SDK's TransactionType, the POI SDK's AccountType and
 * InstallmentType, and the domain's ProductCardType and InstallmentCardType. Each method is a
 * total mapping that sends any value it does not name to Undefined or None, so none of them
 * throws. Several source values collapse into one target, so a conversion followed by its reverse
 * does not always give back the starting value.
 */
using System;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Talvobex.Core.Domain.Payment.Type;

namespace Talvobex.Core.Extension
{
    public static class EnumTypeExtension
    {
        #region Pinpad.Sdk.Model.TransactionType
        /// <summary>
        /// Only Debit and Credit have a counterpart; every other pinpad TransactionType yields
        /// Undefined.
        /// </summary>
        public static AccountType ConvertToTAccountType(this TransactionType self)
        {
            if (self == TransactionType.Debit)
                return AccountType.Debit;

            if (self == TransactionType.Credit)
                return AccountType.Credit;

            return AccountType.Undefined;
        }
        #endregion

        #region Poi.Sdk.Authorization.TypeCode.AccountType
        public static TransactionType ConvertToTransactionType(this AccountType self)
        {
            // Savings is folded into Debit, so
            // ConvertToTAccountType(ConvertToTransactionType(AccountType.Savings)) returns Debit,
            // not Savings.
            if (self == AccountType.Debit || self == AccountType.Savings)
                return TransactionType.Debit;

            if (self == AccountType.Credit)
                return TransactionType.Credit;

            return TransactionType.Undefined;
        }
        #endregion

        #region Talvobex.Core.Domain.Payment.Type.ProductCardType
        public static AccountType ConvertToAccountType(this ProductCardType self)
        {
            // Keeps the same grouping as the ProductCardType-to-TransactionType switch below. A
            // ProductCardType added to one switch and not the other would make the account type
            // and the transaction type disagree for that card.
            switch (self)
            {
                case ProductCardType.Credit:
                    return AccountType.Credit;
                case ProductCardType.Debit:
                case ProductCardType.Savings:
                case ProductCardType.Universal:
                case ProductCardType.Investment:
                case ProductCardType.EpurseCard:
                    // Savings, Universal, Investment and EpurseCard are all treated as debit. For
                    // example, an EpurseCard product is authorized as AccountType.Debit.
                    return AccountType.Debit;
                case ProductCardType.Undefined:
                default:
                    return AccountType.Undefined;
            }
        }

        public static TransactionType ConvertToTransactionType(this ProductCardType self)
        {
            switch (self)
            {
                case ProductCardType.Credit:
                    return TransactionType.Credit;
                case ProductCardType.Debit:
                case ProductCardType.Savings:
                case ProductCardType.Universal:
                case ProductCardType.Investment:
                case ProductCardType.EpurseCard:
                    return TransactionType.Debit;
                case ProductCardType.Undefined:
                default:
                    return TransactionType.Undefined;
            }
        }
        #endregion

        #region Talvobex.Core.Domain.Payment.Type.InstallmentCardType
        public static InstallmentType ConvertToInstallmentType(this InstallmentCardType self)
        {
            // Any value other than Merchant or Issuer, including one added to the enum later, maps
            // to None.
            switch (self)
            {
                case InstallmentCardType.Merchant:
                    return InstallmentType.Merchant;
                case InstallmentCardType.Issuer:
                    return InstallmentType.Issuer;
                default:
                    return InstallmentType.None;
            }
        } 
        #endregion
    }
}
