namespace Talvobex.Core.Domain.Capture.Interface
{
    /// <summary>
    /// Base for all capture entries.
    /// </summary>
    public interface ICaptureEntry
    {
    }
}
