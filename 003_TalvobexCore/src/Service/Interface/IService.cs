namespace Talvobex.Core.Service.Interface
{
    /// <summary>
    /// Marks the payment services a provider hands out.
    /// </summary>
    public interface IService
    {
    }
}
