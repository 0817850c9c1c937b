/*
 * Requests expose AccountId, which PixRequestBase takes from the entry.
 */
namespace Pix.Sdk.Services.Interfaces
{
    public interface IPixRequest
    {
        string AccountId { get; }
    }
}
