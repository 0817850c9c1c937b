/*
 * Empty marker interface for the POI SDK's response types.
 */
namespace Poi.Sdk.Common.Base
{
    public interface IResponse
    {
    }
}
