/*
 * Holds the key and salt used in request signatures, set once in the static constructor: one pair
 * when HostSettings.Environment differs from its default value, the other pair otherwise.
 */
namespace Tms.Sdk.Common.Security
{
    using Talvobex.CrossPlatform.Staging;

    internal static class ClientKey
    {
        internal static string Key { get; private set; }
        internal static string Salt { get; private set; }

        static ClientKey()
        {
            if (HostSettings.Environment != default(EnvironmentType))
            {
                Key = "<integration-client-key>";
                Salt = "<integration-client-salt>";
            }
            else
            {
                Key = "<client-key>";
                Salt = "<client-salt>";
            }
        }
    }
}
