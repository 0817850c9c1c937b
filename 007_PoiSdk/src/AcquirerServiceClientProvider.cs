/*
 * Each call returns a new acquirer service client built for the given URI string.
 */
using Poi.Sdk.Client;

namespace Poi.Sdk
{
    public abstract class AcquirerServiceClientProvider
    {
        public static IAcquirerServiceClient Get(string poiUri)
        {
            return new AcquirerServiceClient(poiUri);
        }
    }
}
