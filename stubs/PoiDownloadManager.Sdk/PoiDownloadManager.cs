// Stand-in for the client of the server that pushes firmware to Wi-Fi pinpads: it always answers
// that there is no new release.
using PoiDownloadManager.Sdk.Model;
using PoiDownloadManager.Sdk.Model.Entry;
using PoiDownloadManager.Sdk.Model.Report;

namespace PoiDownloadManager.Sdk.Model
{
    public class NewVersion
    {
        public string SourceUrl { get; set; }
        public string Version { get; set; }
        public string PackageSize { get; set; }
    }
}

namespace PoiDownloadManager.Sdk.Model.Entry
{
    public interface INewReleaseEntry
    {
    }
}

namespace PoiDownloadManager.Sdk.Model.Report
{
    public interface IGetNewReleaseReport
    {
        bool Success { get; }
        NewVersion NewVersion { get; }
    }

    internal sealed class NoNewReleaseReport : IGetNewReleaseReport
    {
        public bool Success => false;
        public NewVersion NewVersion => null;
    }
}

namespace PoiDownloadManager.Sdk
{
    public interface IPoiDownloadManagerClient
    {
        IGetNewReleaseReport GetNewRelease(INewReleaseEntry entry);
    }

    internal sealed class PoiDownloadManagerClient : IPoiDownloadManagerClient
    {
        public IGetNewReleaseReport GetNewRelease(INewReleaseEntry entry) => new NoNewReleaseReport();
    }
}

namespace PoiDownloadManager.Sdk.Provider
{
    public static class PoiDownloadManagerProvider
    {
        public static IPoiDownloadManagerClient Get(string baseUrl) => new PoiDownloadManagerClient();
    }
}
