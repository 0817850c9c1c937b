namespace Talvobex.Core.Domain.Reversal.Interface
{
    /// <summary>
    /// Base for all reversal entries.
    /// </summary>
    public interface IReversalEntry
    {
    }
}
