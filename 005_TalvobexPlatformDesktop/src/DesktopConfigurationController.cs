using System;
using System.Reflection;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.VersionAttribute;

[assembly: TalvobexPackVersion("Talvobex 1.0.0")]
[assembly: StoneModuleAcquirerVersion("PoiSdk 1.0.0")]
[assembly: AbecsKernelVersion("Abecs 1.08")]

namespace Talvobex.Platform.Desktop
{
    /// <summary>
    /// Configuration of the desktop platform: the running program's name, the partner set at
    /// activation, and the versions this assembly carries in its version attributes.
    /// </summary>
    public class DesktopConfigurationController : IConfigurationController
    {
        private static readonly Assembly Versions = typeof(DesktopConfigurationController).Assembly;

        public string SystemName
        {
            get
            {
                var name = Assembly.GetEntryAssembly()?.GetName().Name ?? "Talvobex";
                return name.Length > CrossPlatformController.SystemNameLimitLength ? name.Substring(0, CrossPlatformController.SystemNameLimitLength) : name;
            }
        }

        public string SoftwareHousePartner { get; set; } = string.Empty;

        public string MicroPosPackVersion => Versions.GetCustomAttribute<TalvobexPackVersionAttribute>().Version;

        public string StoneModuleAcquirerVersion => Versions.GetCustomAttribute<StoneModuleAcquirerVersionAttribute>().Version;

        public string AbecsKernelVersion => Versions.GetCustomAttribute<AbecsKernelVersionAttribute>().Version;

        /// <summary>
        /// Reads the setting from the process environment; null when it is not set.
        /// </summary>
        public string GetAppSettings(string Name) => Environment.GetEnvironmentVariable(Name);
    }
}
