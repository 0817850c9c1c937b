/*
 * Implementers build their request from their own state; BuildRequest takes no arguments.
 */
namespace Poi.Sdk.Common.Base
{
    public interface IRequest
    {
        void BuildRequest();
    }
}
