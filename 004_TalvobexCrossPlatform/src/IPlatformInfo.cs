/*
 * Host facts for diagnostics; the nullable members, interactivity and the memory and drive usage
 * percentages, return null when unavailable.
 */
namespace Talvobex.CrossPlatform
{
    public interface IPlatformInfo
    {
        string OperationSystemName { get; }

        bool? IsUserInteractive { get; }

        string OperationSystemVersion { get; }

        uint ProcessorCount { get; }

        string Architecture { get; }

        uint? MemoryInUsePercentage { get; }

        uint? DriveStorageInUsePercentage { get; }
    }
}
