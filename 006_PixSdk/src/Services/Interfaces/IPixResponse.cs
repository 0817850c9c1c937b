namespace Pix.Sdk.Services.Interfaces
{
    /// <summary>
    /// Marks the bodies the bank answers with.
    /// </summary>
    public interface IPixResponse
    {
    }
}
