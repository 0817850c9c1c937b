/*
 * Forwards four URI strings from HostSettings, reading them anew on every get rather than caching
 * them.
 */
using Talvobex.CrossPlatform.Staging;

namespace Talvobex.Core.Provider
{
    sealed class UriProvider
    {
        public static string AuthorizationUri { get => HostSettings.AuthorizerUri; }
        public static string TmsUri { get => HostSettings.TmsUri; }
        public static string PhcUri { get => HostSettings.PhcUri; }

        public static string PrtUri { get => HostSettings.PrtUri; }
    }
}
