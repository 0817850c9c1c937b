namespace Talvobex.Core.Domain.Cancel.Interface
{
    /// <summary>
    /// Base for all cancellation entries.
    /// </summary>
    public interface ICancelEntry
    {
    }
}
