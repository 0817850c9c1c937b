namespace Talvobex.Core.Domain.Status.Interface
{
    /// <summary>
    /// Base for all status entries.
    /// </summary>
    public interface IStatusEntry
    {
    }
}
