/*
 * Checks a download manager for a newer pinpad package, downloads it to the temp folder, checks
 * its size and hands it to the pinpad update service. UpdateIfExistNewVersion drives the flow: it
 * builds a release request, validates the report, compares the offered version with the service's
 * current one, then downloads, size-checks and installs. FilePath is shared state; the download,
 * the size check and the install each append the pack extension to it, so it must be set before
 * DownloadNewVersion runs. The version string is returned when an install was attempted, otherwise
 * null.
 */
using System;
using System.Net;
using System.IO;
using Serilog;
using Pinpad.Sdk;
using PoiDownloadManager.Sdk;
using PoiDownloadManager.Sdk.Model;
using PoiDownloadManager.Sdk.Provider;
using PoiDownloadManager.Sdk.Model.Entry;
using PoiDownloadManager.Sdk.Model.Report;
using Talvobex.Platform.Desktop.Resources;
using Talvobex.Platform.Desktop.PinpadWifi;
using Talvobex.CrossPlatform;

namespace Talvobex.Platform.Desktop.PinpadWifi
{
    public sealed class DesktopPinpadWifiUpdate
    {
        public IPinpadUpdateService PinpadUpdateService { get; set; }

        public IPoiDownloadManagerClient PdmClient { get; private set; }

        /// <summary>
        /// Holds the temp folder at construction and the download path without its extension once a
        /// new version is found.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopPinpadWifiUpdate"/> class.
        /// </summary>
        /// <param name="pinpadUpdateService">Pinpad update service.</param>
        public DesktopPinpadWifiUpdate(IPinpadUpdateService pinpadUpdateService)
        {
            FilePath = System.IO.Path.GetTempPath();

            PinpadUpdateService = pinpadUpdateService;
            var any = "https://poidownloadmanager-staging.example:10443";
            PdmClient = PoiDownloadManagerProvider.Get(any);
        }

        /// <summary>
        /// Updates if exist new version.
        /// </summary>
        /// <param name="zenvaNia">Zenvania.</param>
        public string UpdateIfExistNewVersion(String zenvaNia = "ZenvaNia")
        {
            var newReleaseRequest = SetupNewReleaseRequest(zenvaNia);
            var report = PdmClient.GetNewRelease(newReleaseRequest);
            // Validate throws, rather than returning false, for a null report or a package size
            // that is not a positive integer, so those cases reach the caller.
            if (!Validate(report))
            {
                return null;
            }
            if (!VerifyIfVersionAlreadyExist(report))
            {
                var url = report.NewVersion.SourceUrl;
                // The file name comes from a resource format filled with the offered version; the
                // extension is added later.
                FilePath = System.IO.Path.GetTempPath() + string.Format(PinpadTerminalResources.DownloadPackPrefix,report.NewVersion.Version);
                var fileSize = int.Parse(report.NewVersion.PackageSize);
                // The size check runs only after a successful download, and installing needs the
                // file length to equal PackageSize.
                if (DownloadNewVersion(url) && !IsFileCorrupted(FilePath,fileSize))
                {
                    InstallUpdate();
                    return report.NewVersion.Version;
                }
            }
            return null;
        }

        private void InstallUpdate()
        {
            var load = PinpadUpdateService.Load(FilePath + PinpadTerminalResources.DownloadPackExtension);

            // Update runs only when Load succeeds; otherwise nothing is installed, yet the caller
            // still receives the version string.
            if (load == true)
            {
                PinpadUpdateService.Update();
            }
        }

        private INewReleaseEntry SetupNewReleaseRequest(string zenvaNia)
        {
            return new ReleaseEntryData
            {
                IsPartial = false,
                SerialNumber = PinpadTerminalResources.TerminalModel,
                TerminalModel = PinpadTerminalResources.TerminalModel,
                CurrentVersion = new Version(0,0,0),
                ZenvaNia = zenvaNia
            };
        }

        private bool VerifyIfVersionAlreadyExist(IGetNewReleaseReport report)
        {
            // Version.Parse throws on a malformed string, and equality compares every component:
            // 1.2 and 1.2.0 differ because the build is -1 versus 0.
            return Version.Parse(report.NewVersion.Version) == PinpadUpdateService.CurrentApplicationVersion;
        }

        private bool IsFileCorrupted(string localFileName,int originalFileSize)
        {
            // Starts as corrupted, so a missing file counts as corrupted; for example PackageSize
            // 2048 with a 2047-byte file returns true.
            var newFileSize = true;
            localFileName += PinpadTerminalResources.DownloadPackExtension;
            if (File.Exists(localFileName))
            {
                using (var f = File.OpenRead(localFileName))
                {
                    if (originalFileSize == f.Length)
                    {
                        newFileSize = false;
                    }
                    f.Close();
                }
            }           
            return newFileSize;
        }

        internal bool DownloadNewVersion(String downloadUrl)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Any exception from the download is logged and turned into a false result.
                    client.DownloadFile(downloadUrl, FilePath + PinpadTerminalResources.DownloadPackExtension);
                }
                return true;
            }
            catch(Exception ex)
            {
                CrossPlatformController.Logger.Error(ex);
            }
            return false;
        }

        internal bool Validate(IGetNewReleaseReport report)
       {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }
            if (report.Success)
            {
                if (report.NewVersion == null || String.IsNullOrEmpty(report.NewVersion.SourceUrl))
                {
                    // A successful report without a source URL is treated as no usable release.
                    return false;
                }
            }
            if (report.Success == false || report.NewVersion == null)
            {
                return false;
            }
            int packageSize;
            // TryParse leaves 0 on failure, so "abc", "0" and negative sizes all throw below.
            int.TryParse(report.NewVersion.PackageSize, out packageSize);
            if (packageSize <= 0)
            {
                throw new ArgumentException("report.NewVersion.PackageSize has unparseable.");
            }
            return true;
        }
    }

    public class ReleaseEntryData : INewReleaseEntry
    {
        public Version CurrentBackupVersion { get; set; }

        public Version CurrentVersion { get; set; }

        public Boolean IsPartial { get; set; }

        public String SerialNumber { get; set; }

        public String ZenvaNia { get; set; }

        public String TerminalModel { get; set; }
    }
}
