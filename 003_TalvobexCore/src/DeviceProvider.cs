/*
 * Static entry points that activate a merchant code with the TMS service, connect to one or all
 * attached pinpads, and return authorizers or a payment provider built around them. Activation
 * always runs through ActivateAndRegister, which throws when activation fails and re-registers the
 * TMS client in BasicIoC. GetPinpad and CreateAuthorizer then wrap a pinpad connection with
 * report, Pix and authorization services. The card service and the Pix service used by the payment
 * provider are kept in BasicIoC and created only when missing, so the first ones registered serve
 * the whole process. The legacy overloads are compile errors and throw if reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvobex.Core.Authorization;
using Talvobex.Core.Extension;
using Talvobex.Core.Ping;
using Talvobex.Core.Provider;
using Talvobex.Core.Service;
using Talvobex.Core.Service.Interface;
using Talvobex.Core.Transaction;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.Staging;
using Pinpad.Sdk;
using Pinpad.Sdk.Model.Exceptions;
using PoiReport.Sdk.Service.Client;
using Tms.Sdk.Client;
using Tms.Sdk.interfaces;
using Poi.Sdk;
using Pix.Sdk.Providers;
using Communication.Sdk.Exceptions;
using Pinpad.Sdk.Model;

namespace Talvobex.Core
{
    public class DeviceProvider
    {
        /// <summary>
        /// Shared by every call and started by ActivateAndGetAll with the data of all connected
        /// authorizers.
        /// </summary>
        static PingService PingService = new PingService();

        #region Deprecated APIs

        /// <summary>
        /// error: true makes any call a compile error, and the body throws if it is still reached.
        /// </summary>
        [Obsolete("Use ActivateAndGetOneOrFirst(IActivationReport, DisplayableMessages, string) or GetOneOrFirst(string, DisplayableMessages, string) instead.", error: true)]
        public static ICardPaymentAuthorizer GetOneOrFirst(
            string sak, string authorizerUri, string tableDownloadUri, DisplayableMessages pinpadMessages = null, string connectionName = null)
        {
            throw new InvalidOperationException("Use ActivateAndGetOneOrFirst(IActivationReport, DisplayableMessages, string) or GetOneOrFirst(string, DisplayableMessages, string) instead.");
        }

        [Obsolete("Use ActivateAndGetAll(string, DisplayableMessages, string) or GetAll(IActivationReport, DisplayableMessages, string) instead.", error: true)]
        public static ICollection<ICardPaymentAuthorizer> GetAll(
            string sak, string authorizerUri, string tableDownloadUri, DisplayableMessages pinpadMessages = null)
        {
            throw new InvalidOperationException();
        }

        #endregion

        #region Public APIs

        /// <summary>
        /// A failed activation throws InvalidZenvaNiaException before any pinpad is touched, so the
        /// success flag logged next is always true. A null authorizer is only logged and passed
        /// back to the caller.
        /// </summary>
        public static IAuthorizer ActivateAndGetOneOrFirst(
            string zenvaNia, DisplayableMessages pinpadMessages = null, string connectionName = null, bool enableWifi = false, string merchantEmail = null, String partnerName = null)
        {
            CrossPlatformController.Logger.Debug($"Activating ZenvaNia '{zenvaNia}'.");
            var merchantInfo = ActivateAndRegister(zenvaNia, merchantEmail, partnerName: partnerName);

            CrossPlatformController.Logger.Debug($"Activation success status: '{merchantInfo.WasSuccessful}'.");
            CrossPlatformController.Logger.Debug($"Trying to connect to the first pinpad in the machine. ConnectionName: '{connectionName}' // EnableWifi: '{enableWifi}' // MerchantEmail: '{merchantEmail}'.");

            var authorizer = GetOneOrFirst(
                merchantInfo,
                pinpadMessages: pinpadMessages,
                connectionName: connectionName,
                enableWifi: enableWifi);

            if (authorizer == null)
            {
                CrossPlatformController.Logger.Debug("Pinpad not found.");
            }

            return authorizer;
        }

        /// <summary>
        /// Activates, connects to the named or first pinpad, and shows the default main label on
        /// it. An empty partner name leaves the configured partner unchanged.
        /// </summary>
        public static Provider.IPaymentProvider ActivateAndGetPaymentProvider(
            string zenvaNia, string partnerName, string connectionName = null, bool enableWifi = false, string merchantEmail = null)
        {
            CrossPlatformController.Logger.Debug($"Activating ZenvaNia '{zenvaNia}'.");
            var merchantInfo = ActivateAndRegister(zenvaNia, merchantEmail, partnerName: partnerName);

            var pinpad = GetPinpad(
                merchantInfo,
                connectionName: connectionName,
                enableWifi: enableWifi);

            CrossPlatformController.Logger.Debug($"Trying to connect to the first pinpad in the machine. ConnectionName: '{connectionName}' // EnableWifi: '{enableWifi}' // MerchantEmail: '{merchantEmail}'.");

            pinpad.Display.ShowMessage(
                DisplayableMessages.DefaultMainLabel);

            // Created only when missing, so later calls get services bound to the first pinpad and
            // merchant even if they connect to another pinpad.
            if (BasicIoC.Resolve<ICardService>() == null)
            {
                BasicIoC.Register<ICardService>(new CardService(
                    pinpad,
                    merchantInfo,
                    new TransactionManager(pinpad, (merchantInfo as IActivationReport).SaleAffiliationKey),
                    AcquirerServiceClientProvider.Get(UriProvider.AuthorizationUri)));
            }

            if (BasicIoC.Resolve<IPixService>() == null)
            {
                BasicIoC.Register<IPixService>(new PixService(pinpad, merchantInfo, BankServiceClientProvider.GetProvider(HostSettings.PixUrl, HostSettings.PixAuthUrl)));
            }

            // Both services are read back from BasicIoC, so the provider always uses the
            // registered instances rather than ones built in this call.
            return new Provider.PaymentProvider(
                    BasicIoC.Resolve<ICardService>(),
                    BasicIoC.Resolve<IPixService>());
        }

        /// <summary>
        /// Connects by connection name when one is given, otherwise to the first pinpad found, and
        /// builds one authorizer around it.
        /// </summary>
        public static IAuthorizer GetOneOrFirst(
            IActivationReport merchantInfo, DisplayableMessages pinpadMessages = null, string connectionName = null, bool enableWifi = false)
        {
            IPinpadFacade pinpad = GetPinpad(
                merchantInfo,
                connectionName: connectionName,
                enableWifi: enableWifi);

            CrossPlatformController.Logger.Debug("Connection try finished.");

            // Without caller-supplied messages the defaults are used.
            pinpadMessages = pinpadMessages ?? new DisplayableMessages();

            // Registered only when missing. After ActivateAndRegister, the client from activation
            // is kept, while a caller with its own activation report gets one built from the
            // HostSettings addresses.
            if (BasicIoC.Resolve<ITmsClient>() == null)
            {
                BasicIoC.Register<ITmsClient>(TmsProvider.Get(HostSettings.TmsUri, HostSettings.PhcUri, HostSettings.PrtUri));
            }

            return CreateAuthorizer(pinpad, merchantInfo, pinpadMessages);
        }

        public static ICollection<IAuthorizer> ActivateAndGetAll(
            string zenvaNia, DisplayableMessages pinpadMessages = null, bool enableWifi = false, String partnerName = null)
        {
            CrossPlatformController.Logger.Debug("Trying to connect to multiple pinpads.");
            // No email is passed, so this path never sends an activation receipt.
            var merchantInfo = ActivateAndRegister(zenvaNia, partnerName: partnerName);

            var result = GetAll(merchantInfo, pinpadMessages: pinpadMessages, enableWifi: enableWifi);
            if (result != null)
            {
                CrossPlatformController.Logger.Debug("Pinpad(s) connected. Initiating ping.");
                // Ping data is built from every authorizer returned, together with the activated
                // merchant.
                PingService.Start(
                    result.ToPingData(),
                    merchantInfo);
                CrossPlatformController.Logger.Debug("Ping initiated.");
            }
            else
            {
                CrossPlatformController.Logger.Debug("None pinpad not found.");
            }

            return result;
        }

        public static ICollection<IAuthorizer> GetAll(
            IActivationReport merchantInfo, DisplayableMessages pinpadMessages = null, bool enableWifi = false)
        {
            CrossPlatformController.Logger.Debug("Trying to connect to all pinpads attached to the machine.");

            // The merchant code is passed along with the wifi flag so that each connection is tied
            // to that merchant.
            var connections = CrossPlatformController.PinpadFinder.FindAllDevices(enableWifi, merchantInfo.ZenvaNia);

            if (connections == null || connections.Count <= 0)
            {
                // Finding no pinpad throws rather than returning an empty list.
                throw new PinpadNotFoundException(new InvalidOperationException("connections == null || connections.Count <= 0"));
            }

            CrossPlatformController.Logger.Debug($"Number of connections found: '{connections.Count}'.");

            var pinpadList = new List<IPinpadFacade>();

            foreach (var connection in connections)
            {
                // One facade per connection found, in the order the finder returned them.
                pinpadList.Add(new PinpadFacade(connection));
            }

            var result = new List<IAuthorizer>();

            // As in GetOneOrFirst, the defaults stand in for missing messages.
            pinpadMessages = pinpadMessages ?? new DisplayableMessages();
            AcquirerServiceClientProvider.Get(poiUri: UriProvider.AuthorizationUri);

            CrossPlatformController.Logger.Debug("Displaying main screen in each pinpad's display.");
            foreach (var facade in pinpadList)
            {
                var authorizer = CreateAuthorizer(facade, merchantInfo, pinpadMessages);
                // Shows the authorizer's own main label, either the caller's or the default when
                // no messages were given.
                facade.Display.ShowMessage(authorizer.PinpadMessages.MainLabel);
                result.Add(authorizer);
            }

            if (BasicIoC.Resolve<ITmsClient>() == null)
            {
                // Unlike GetOneOrFirst, this fallback client takes its addresses from UriProvider.
                BasicIoC.Register<ITmsClient>(TmsProvider.Get(UriProvider.TmsUri, UriProvider.PhcUri, UriProvider.PrtUri));
            }

            return result;
        }

        #endregion

        #region Private APIs

        /// <summary>
        /// Rejects an empty merchant code, creates a new TMS client, and activates the code. A
        /// failed activation throws InvalidZenvaNiaException with no inner exception. Otherwise the
        /// client is registered in BasicIoC, replacing any earlier client.
        /// </summary>
        private static IActivationReport ActivateAndRegister(string zenvaNia, string email = null, String partnerName = null)
        {
            Validate(zenvaNia);
            var tmsClient = TmsProvider.Get(HostSettings.TmsUri, HostSettings.PhcUri, HostSettings.PrtUri);
            var activation = tmsClient.Activate(zenvaNia);

            if (!activation.WasSuccessful)
            {
                throw new InvalidZenvaNiaException(null);
            }

            // The activation receipt is mailed only when the caller gives the merchant's email.
            if (email != null)
            {
                activation.SendActivationReceipt(email);
            }

            if (!string.IsNullOrEmpty(partnerName))
            {
                CrossPlatformController.Logger.Debug("Set partner name via activate '" + partnerName + "'.");
                // This configured partner name later supplies the organization field in
                // CreateAuthorizer.
                CrossPlatformController.ConfigurationController.SoftwareHousePartner = partnerName;
            }

            BasicIoC.Register<ITmsClient>(tmsClient);

            return activation;
        }

        /// <summary>
        /// Null and empty codes are both rejected with ArgumentException.
        /// </summary>
        private static void Validate(string zenvaNia)
        {
            if (string.IsNullOrEmpty(zenvaNia))
            {
                throw new ArgumentException("zenvaNia");
            }
        }

        /// <summary>
        /// Requires a non-null report with a company name and a sale affiliation key.
        /// </summary>
        private static void Validate(IActivationReport merchantInfo)
        {
            if (merchantInfo == null)
            {
                throw new ArgumentNullException(nameof(merchantInfo));
            }

            if (string.IsNullOrEmpty(merchantInfo.CompanyName))
            {
                throw new ArgumentException("CompanyName is null or empty");
            }

            if (string.IsNullOrEmpty(merchantInfo.SaleAffiliationKey))
            {
                throw new ArgumentException("SaleAffiliationKey is null or empty");
            }
        }

        /// <summary>
        /// An explicit connection name, a port or IP, is used directly, and the wifi flag then has
        /// no effect. Otherwise the first available pinpad is taken.
        /// </summary>
        private static IPinpadFacade GetPinpad(
            IActivationReport merchantInfo, string connectionName, bool enableWifi)
        {
            PinpadFacade facade;
            if (connectionName != null)
            {
                CrossPlatformController.Logger.Debug($"Trying to connect directly to '{connectionName}' port/IP.");
                facade = new PinpadFacade(PinpadConnectionProvider.GetAt(connectionName, merchantInfo.ZenvaNia));
            }
            else
            {
                CrossPlatformController.Logger.Debug("Trying to connect to the first pinpad available.");
                facade = new PinpadFacade(PinpadConnectionProvider.GetFirst(enableWifi, merchantInfo.ZenvaNia));
            }

            return facade;
        }

        private static IAuthorizer CreateAuthorizer(
            IPinpadFacade facade, IActivationReport activation, DisplayableMessages pinpadMessages = null)
        {
            var microPayment = string.Empty;
            // Keeps the partner name's first word. For example, "Partner Name" gives "Partner". A
            // name whose first space is at index 0 is kept whole, because the test requires an
            // index above zero.
            if (CrossPlatformController.ConfigurationController.SoftwareHousePartner.IndexOf(' ') > 0)
            {
                microPayment = CrossPlatformController.ConfigurationController.SoftwareHousePartner.Split(' ')[0];
            }
            else
            {
                microPayment = CrossPlatformController.ConfigurationController.SoftwareHousePartner;
            }

            var versions = new List<String>();
            versions.Add(CrossPlatformController.ConfigurationController.AbecsKernelVersion);
            versions.Add(facade.Infos.ManufacturerVersion);
            versions.Add(CrossPlatformController.ConfigurationController.StoneModuleAcquirerVersion);

            // The organization is the first word of the MicroPos pack version joined to that
            // partner word with "|"; for example, "X Y" and "Partner" give "X|Partner". The kernel
            // field joins the ABECS kernel, pinpad manufacturer and acquirer module versions with
            // "/".
            var poiReportService = new PoiReportService(
                                                        poiUri: UriProvider.PrtUri,
                                                        zenvaNia: activation.ZenvaNia,
                                                        pinpadModel: facade.Infos.Model,
                                                        pinpadSerial: facade.Infos.SerialNumber,
                                                        organization: String.Join("|", CrossPlatformController.ConfigurationController.MicroPosPackVersion.Split(' ')[0], microPayment),
                                                        kernel: String.Join("/", versions));

            // Each authorizer gets its own Pix service, separate from the one registered in
            // BasicIoC by ActivateAndGetPaymentProvider.
            var pixService = new PixService(
                facade,
                activation,
                BankServiceClientProvider.GetProvider(HostSettings.PixUrl, HostSettings.PixAuthUrl));

            var authorizer = new Authorizer(
                pinpadFacade: facade,
                merchantInfo: activation,
                poiService: poiReportService,
                pixService: pixService,
                pinpadMessages: pinpadMessages);

            return authorizer;
        }

        #endregion
    }
}
