/*
 * Reads a card through the pinpad transaction provider and manages the list of card brands and BIN
 * ranges that is handed to the pinpad. The first Read maps the brands from the sak and writes them
 * to RangeBins.csv in the working directory. It then caches the list process-wide in BasicIoC, so
 * later Read calls and GetCardBrandsForEdition reuse it. SaveCardBrandEdited replaces that cache.
 * The first Read also writes the pinpad's credit or debit choice back into the transaction's
 * account type.
 */
using Talvobex.Core.Authorization.Mapper;
using Talvobex.Core.Extension;
using Talvobex.Core.Transaction.Mapper;
using Talvobex.CrossPlatform;
using Pinpad.Sdk;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Report;
using System;
using System.Collections.Generic;
using Talvobex.CrossPlatform.Staging;
using System.Text;
using System.IO;

namespace Talvobex.Core
{
    class CardReader : IDisposable
    {
        IList<PinpadCardBrand> pinpadBrands { get; set; }

        IPinpadTransaction PinpadTransactionProvider { get; set; }

        public CardReader(IPinpadTransaction pinpadTransaction)
        {
            PinpadTransactionProvider = pinpadTransaction;
        }

        /// <summary>
        /// Returns InvalidData with a null card when no transaction is given. Otherwise it returns
        /// the provider's LastCommandStatus, and cardInfo stays null if the pinpad returned no
        /// entry.
        /// </summary>
        public ResponseStatus Read(out ICard cardInfo, ITransactionEntry transaction, string sak, IDictionary<string, int> keyValuePairs = null, Action<IBaseResponse> action = null)
        {
            cardInfo = null;

            if (transaction == null)
            {
                return ResponseStatus.InvalidData;
            }

            TransactionType selectedTransaction;

            // The cached list, if present, skips both the mapping and the CSV dump.
            var pinpadCardBrands = BasicIoC.Resolve<IList<PinpadCardBrand>>();

            if (pinpadCardBrands == null)
            {
                pinpadCardBrands = CardMapper.GetBrands(sak).ToPinpadCardBrand();

                StringBuilder builder = new StringBuilder();
                try
                {
                    // Each data line joins brand.ToCSV(), the range's start and end, and the
                    // voucher and PAT flags.
                    builder.AppendLine("Id,Tipo Bandeira,Tipo Transacao,Range MIN, Range MAX, Voucher, IsPat");
                    foreach (var brand in pinpadCardBrands)
                        foreach (var bin in brand.Ranges)
                            builder.AppendLine(string.Format("{0},{1},{2},{3}, {4}", brand.ToCSV(), bin.InitialRange, bin.FinalRange, brand.IsVoucher, brand.IsPat));

                    // A failure to write the file is only logged, so the read still goes ahead
                    // with the mapped brands.
                    System.IO.File.WriteAllLines(@"./RangeBins.csv", builder.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None));
                }
                catch (Exception e)
                {
                    CrossPlatformController.Logger.Debug("Não foi possivel gerar o arquivo CSV de range de BINS. Erro: " + e.Message);
                }
                // The list is cached even when the CSV write failed.
                BasicIoC.Register<IList<PinpadCardBrand>>(pinpadCardBrands);
            }

            
            var pinpadCardEntry = PinpadTransactionProvider.ReadCard(
                    transaction.Type.ConvertToTransactionType(),  //tipo de transação (credito ou debito)
                    transaction.Amount,                         //valor da transação
                    out selectedTransaction,
                    pinpadCardBrands,
                    keyValuePairs: keyValuePairs,
                    isFallback: false,
                    isAlcoholicDrinkShop: transaction.HasAlcoholicDrink,
                    action: action);

            if (pinpadCardEntry != null)
            {
                cardInfo = new Card(pinpadCardEntry, sak);
                // NOT_DEFINED leaves the caller's account type as it was. A credit choice sets
                // Credit and a debit choice sets Savings, changing the passed transaction entry in
                // place.
                if (selectedTransaction != TransactionType.NOT_DEFINED)
                {
                    if (selectedTransaction == TransactionType.CREDIT)
                    {
                        (transaction as ITransactionEntry).Type = Poi.Sdk.Authorization.TypeCode.AccountType.Credit;
                    }
                    else if (selectedTransaction == TransactionType.DEBIT)
                    {
                        (transaction as ITransactionEntry).Type = Poi.Sdk.Authorization.TypeCode.AccountType.Savings;
                    }
                }
            }

            return PinpadTransactionProvider.LastCommandStatus;
        }
        /// <summary>
        /// Maps the brands from the sak on every call and neither uses nor updates the cache. If
        /// the pinpad returns no entry, or the sak is empty, the Card constructor throws instead of
        /// returning null.
        /// </summary>
        public ICard Read(string sak, TransactionType transactionType, decimal amount, Action<IBaseResponse> action, IDictionary<string, int> keyValuePairs = null)
        {
            TransactionType selectedTransaction;

            var brands = CardMapper.GetBrands(sak);
            var pinpadCardBrands = brands.ToPinpadCardBrand();

            var pinpadCardEntry = PinpadTransactionProvider.ReadCard(
                    transactionType,                   //tipo de transação (credito ou debito)
                    amount,                    //valor da transação
                    out selectedTransaction,
                    pinpadCardBrands,
                    keyValuePairs: keyValuePairs,
                    isFallback: false,
                    isAlcoholicDrinkShop: false,
                    action: action);

            return new Card(pinpadCardEntry, sak);
        }

        public IList<PinpadCardBrand> GetCardBrandsForEdition(string sak)
        {
            var cardBrands = BasicIoC.Resolve<IList<PinpadCardBrand>>();
            // When nothing is cached, the freshly mapped list is returned without being
            // registered.
            return cardBrands == null ? CardMapper.GetBrands(sak).ToPinpadCardBrand() : cardBrands;
        }

        public void SaveCardBrandEdited(IList<PinpadCardBrand> cardBrandUpdated)
        {
            var builder = new StringBuilder();
            try
            {
                builder.AppendLine("Id,Tipo Bandeira,Tipo Transacao,Range MIN, Range MAX, Voucher, IsPat");
                foreach (var brand in cardBrandUpdated)
                    foreach (var bin in brand.Ranges)
                        builder.AppendLine(string.Format("{0},{1},{2},{3},{4}", brand.ToCSV(), bin.InitialRange, bin.FinalRange, brand.IsVoucher, brand.IsPat));

                // As in Read, a write failure is only logged.
                File.WriteAllLines(@"./RangeBins.csv", builder.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None));
            }
            catch (Exception e)
            {
                CrossPlatformController.Logger.Debug("Não foi possivel gerar o arquivo CSV de range de BINS. Erro: " + e.Message);
            }

            // Registering replaces any earlier list, so the next Read sends the edited ranges to
            // the pinpad.
            BasicIoC.Register<IList<PinpadCardBrand>>(cardBrandUpdated);
        }

        public void Dispose()
        {
            // Only suppresses finalization; the pinpad provider is not disposed here.
            GC.SuppressFinalize(this);
        }
    }
}
