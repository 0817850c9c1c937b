/*
 * Contract for reading the system name, three component version strings and named app settings;
 * SoftwareHousePartner is its only writable member.
 */
namespace Talvobex.CrossPlatform
{
    public interface IConfigurationController
    {
        string SystemName { get; }

        string SoftwareHousePartner { get; set; }

        string MicroPosPackVersion { get; }

        string StoneModuleAcquirerVersion { get; }

        string AbecsKernelVersion { get; }

        string GetAppSettings(string Name);
    }
}
