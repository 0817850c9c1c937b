/*
 * Reports terminal health to the TMS. Start stores the pinpad list, the merchant activation report
 * and optional third-party data. It then runs a background loop that builds a PingRequest from
 * memory, operating system, configuration and merchant data and sends it through the resolved
 * ITmsClient. Calling Start again kills the previous thread before a new one is started.
 */
using Talvobex.CrossPlatform;
using static Talvobex.CrossPlatform.CrossPlatformController;
using System.Collections.Generic;
using System.Net.Http;
using Tms.Sdk;
using Tms.Sdk.Client;
using Tms.Sdk.Ping;
using Tms.Sdk.Ping.Tags;
using Tms.Sdk.interfaces;

namespace Talvobex.Core.Ping
{
    sealed class PingService
    {
        /// <summary>
        /// 86,400,000 is the number of milliseconds in 24 hours; it is the pause passed to Sleep
        /// after every ping attempt.
        /// </summary>
        public const int TimeToPing = 86400000;
        private ICrossPlatformThread CurrentThread { get; set; }
        public List<PinpadData> PinpadsConnected { get; set; }
        public IActivationReport Merchant { get; set; }

        public Dictionary<string,string> ThirdPartyInformation { get; set; }

        public void Start(List<PinpadData> pinpads, IActivationReport merchant, Dictionary<string, string> thirdPartyInformation = null)
        {
            PinpadsConnected = pinpads;
            Merchant = merchant;
            ThirdPartyInformation = thirdPartyInformation;

            // The new values are stored before the old thread is killed. The old loop reads these
            // properties on each request, so it may pick them up before it stops.
            CurrentThread?.Kill();
            CurrentThread = CrossPlatformController.CrossPlatformThread.NewThread(
                () =>
                {
                    StartPinging();
                }
            );
            CurrentThread.Start();
        }

        /// <summary>
        /// The loop runs until the thread is killed. A ping that fails with an HttpRequestException
        /// is logged, and the next one goes out after the usual pause.
        /// </summary>
        private void StartPinging()
        {
            try
            {
                // The client is resolved once per thread. An HttpRequestException raised outside
                // the inner try, including one from this line, ends the loop without logging.
                var tms = BasicIoC.Resolve<ITmsClient>();

                while (true)
                {
                    // The request is rebuilt on every pass so the memory, disk and OS figures are
                    // current. Pinpads is the same list reference stored by Start.
                    var pingRequest = SetupPingRequest();
                    try
                    {
                        tms.Ping(pingRequest);
                    }
                    catch (HttpRequestException e)
                    {
                        CrossPlatformController.Logger.Warning($"Ping failed: {e.Message}");
                    }
                    // Runs after both a success and a logged failure, so a failed ping is not
                    // retried early.
                    CrossPlatformController.CrossPlatformThread.Sleep(TimeToPing);
                }
            }
            catch (HttpRequestException ) { }
        }

        private PingRequest SetupPingRequest()
        {
            var pingRequest = new PingRequest()
            {
                MemoryData = SetupMemoryData(),
                PlatformData = SetupPlatformData(),
                OperatingSystemData = SetupOperatingSystemData(),
                TerminalInfoData = SetupTerminalInfoData(),
                Pinpads = PinpadsConnected
            };
            return pingRequest;
        }

        private ComputerMemory SetupMemoryData()
        {
            return new ComputerMemory()
            {
                DriveStorageInUsePercentage = CrossPlatformController.PlatformInformation.DriveStorageInUsePercentage,
                MemoryInUsePercentage = CrossPlatformController.PlatformInformation.MemoryInUsePercentage
            };
        }

        private PlatformData SetupPlatformData()
        {
            return new PlatformData()
            {
                SystemName = CrossPlatformController.ConfigurationController.SystemName,
                ThirdPartyInformation =  ThirdPartyInformation
            };
        }

        private OperatingSystem SetupOperatingSystemData()
        {
            return new OperatingSystem()
            {
                Architecture = CrossPlatformController.PlatformInformation.Architecture,
                IsUserInteractive = CrossPlatformController.PlatformInformation.IsUserInteractive,
                Name = CrossPlatformController.PlatformInformation.OperationSystemName,
                ProcessorCount = CrossPlatformController.PlatformInformation.ProcessorCount,
                Version = CrossPlatformController.PlatformInformation.OperationSystemVersion
            };
        }

        private TerminalInfo SetupTerminalInfoData()
        {
            // Merchant must be set by Start before the first ping. A null Merchant throws here,
            // and neither handler catches that exception. Serial number and model are fixed text,
            // not read from the pinpads.
            return new TerminalInfo()
            {
                AffiliationCode = Merchant.ZenvaNia,
                SAK = Merchant.SaleAffiliationKey,
                SerialNumber = "AutoTEF",
                Model = "AutoTEF"
            };
        }
    }
}
