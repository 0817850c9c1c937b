/*
 * Assembles one AuthorizationEntry from a merchant activation report, a transaction entry, a card,
 * an optional PIN and pinpad information. The constructor does all the copying, and Build only
 * hands back the instance it filled. CardEncryption is created before the Add steps because
 * AddCard and AddPin write into it. Each call to Build returns the same object, so later changes
 * to it are seen by every holder.
 */
using System;
using Poi.Sdk.Authorization.Entry;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.Tag;
using Pinpad.Sdk.Model;
using Talvobex.CrossPlatform;

namespace Talvobex.Core.Builder
{
	internal class AuthorizationEntryBuilder
	{
		private AuthorizationEntry _authorizationEntry;

		/// <summary>
		/// Card, transaction, merchart and pinpadInfos are dereferenced without null checks; only
		/// pin may be null.
		/// </summary>
		public AuthorizationEntryBuilder(Tms.Sdk.interfaces.IActivationReport merchart, ITransactionEntry transactionEntry, Card card, IPin pin, Pinpad.Sdk.IPinpadInfos pinpadInfos )
		{
			_authorizationEntry = new AuthorizationEntry();
			_authorizationEntry.CardEncryption = new CardSecurityInformation();

			AddTransaction(transactionEntry);
			AddMerchart(merchart);
			AddCard(card);
			AddPin(pin);
			AddSystemInfo(pinpadInfos);
		}

		private void AddSystemInfo(Pinpad.Sdk.IPinpadInfos pinpadInfos)
		{

			var pinpadSpecification = pinpadInfos.Specifications;
			var pinpadManufacturerVersion = pinpadInfos.ManufacturerVersion;
			var pinpadSO = pinpadInfos.OperatingSystemVersion;

			// Version values come from the shared CrossPlatformController configuration, not from
			// the arguments.
			var softCommandLibraryVersion = CrossPlatformController.ConfigurationController.MicroPosPackVersion;
			var stoneModuleAcquirerVersion = CrossPlatformController.ConfigurationController.StoneModuleAcquirerVersion;

			_authorizationEntry.ShortNamePartner = CrossPlatformController.ConfigurationController.SoftwareHousePartner;
			_authorizationEntry.SystemName = CrossPlatformController.ConfigurationController.SystemName;
			// Five parts are joined with "/", for example "2.12/1.0/3.4/5.1/2.0" for
			// specification, manufacturer version, pinpad OS, MicroPosPack version and module
			// acquirer version.
			_authorizationEntry.VersionNumber = pinpadSpecification + "/" + pinpadManufacturerVersion + "/" + pinpadSO + "/" + softCommandLibraryVersion + "/" + stoneModuleAcquirerVersion;
			_authorizationEntry.SerialNumber = pinpadInfos.SerialNumber;
			_authorizationEntry.ModuleAcquirerVersion = stoneModuleAcquirerVersion;
		}

		private void AddMerchart(Tms.Sdk.interfaces.IActivationReport merchart)
		{
			_authorizationEntry.SaleAffiliationKey = merchart.SaleAffiliationKey;
			_authorizationEntry.CompanyName = merchart.CompanyName;
		}

		private void AddTransaction(ITransactionEntry transactionEntry)
		{
			_authorizationEntry.Amount = transactionEntry.Amount;
			_authorizationEntry.TransactionType = transactionEntry.Type;
			_authorizationEntry.CaptureTransaction = transactionEntry.CaptureTransaction;
			// Reading the key through a TransactionEntry creates one here if it is still blank.
			_authorizationEntry.InitiatorTransactionKey = transactionEntry.InitiatorTransactionKey;
			_authorizationEntry.Installment = transactionEntry.Installment;
			_authorizationEntry.Splits = transactionEntry.Splits;
		}

		/// <summary>
		/// card.rawCard supplies the PAN and tracks, so it must not be null. Brand, expiry and PAN
		/// sequence number come from the card itself.
		/// </summary>
		private void AddCard(Card card)
		{
			_authorizationEntry.Card = card;
			_authorizationEntry.CardEncryption.BrandId = card.BrandId;
			_authorizationEntry.CardEncryption.ExpirationDate = card.ExpirationDate;
			_authorizationEntry.CardEncryption.PrimaryAccountNumber = card.rawCard.PrimaryAccountNumber;
			_authorizationEntry.CardEncryption.PrimaryAccountNumberSequenceNumber = card.PrimaryAccountNumberSequenceNumber;

			_authorizationEntry.CardEncryption.Track1 = card.rawCard.Track1;
			_authorizationEntry.CardEncryption.Track2 = card.rawCard.Track2;
			_authorizationEntry.CardEncryption.Track3 = card.rawCard.Track3;
		}

		/// <summary>
		/// Without a PIN, Ksn, EmvData and EncryptedPin keep their defaults, and the rest of the
		/// entry is still built.
		/// </summary>
		private void AddPin(IPin pin)
		{
			if (pin is null)
			{
				return;
			}

			_authorizationEntry.Ksn = pin.KeySerialNumber;
			// The EMV data goes through EmvTag.RemoveEmptyTag before it is stored.
			_authorizationEntry.CardEncryption.EmvData = EmvTag.RemoveEmptyTag(pin.EmvData);
			_authorizationEntry.CardEncryption.EncryptedPin = pin.PinBlock;
		}

		public AuthorizationEntry Build()
		{
			return _authorizationEntry;
		}

	}
}
