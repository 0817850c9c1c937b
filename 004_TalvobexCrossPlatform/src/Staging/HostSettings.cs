/*
 * Resolves service endpoint URIs from static settings. Environment selects a constant for each
 * property, and HasSplit overrides only the authorizer. A non-null HostUri redirects every result
 * to its scheme, host and port while keeping the original path. Each property recomputes on every
 * read, so changing these fields affects the next read with no caching. Properties that single out
 * Production send every other environment, ITG included, to their non-production constant.
 */
using System;

namespace Talvobex.CrossPlatform.Staging
{
    public sealed class HostSettings
    {
        /// <summary>
        /// Defaults to Production; as a static field, one value governs every property for the
        /// whole process.
        /// </summary>
        public static EnvironmentType Environment = EnvironmentType.Production;

        private const string AUTHORIZER_URI = "https://tef.acquirer.example";
        private const string PAGARME_AUTHORIZER_URI = "https://api.gateway.example/posconnect/v1/proxy/";
        private const string STAGING_AUTHORIZER_URI = "https://poistaging.acquirer.example/";
        private const string CERTIFICATION_AUTHORIZER_URI = "https://certification-auth-integration.acquirer.example";
        private const string INTEGRATION_AUTHORIZER_URI = "https://sandbox-auth-integration.acquirer.example";
        private const string TMS_URI = "https://tms.acquirer.example";
        private const string INTEGRATION_TMS_URI = "https://tms-itg.acquirer.example";
        private const string STAGING_TMS_URI = "https://tms-stg.acquirer.example/";
        private const string PHC_URI = "https://poihostcommunication.acquirer.example";
        private const string STAGING_PHC_URI = "https://poihostcommunication-stg.acquirer.example";
        private const string PRT_URI = "https://tms.acquirer.example/poireport/";
        private const string STAGING_PRT_URI = "https://tms-stg.acquirer.example/poireport/";
        private const string PIX_URI = "https://api.openbank.acquirer.example";
        private const string INTEGRATION_PIX_URI = "https://sandbox-api.openbank.acquirer.example";
        private const string INTEGRATION_PIX_AUTH_URI = "https://sandbox-accounts.openbank.acquirer.example/auth/realms/acquirer_bank/";
        private const string PIX_AUTH_URI = "https://accounts.openbank.acquirer.example/auth/realms/acquirer_bank/";

        /// <summary>
        /// While set (e.g. "http://127.0.0.1:5100"), every URI below keeps its path but takes its
        /// scheme, host and port from this one.
        /// </summary>
        public static string HostUri;

        private static string Local(string uri)
        {
            if (HostUri == null)
            {
                return uri;
            }

            // A HostUri that is not an absolute URI makes this throw UriFormatException on every
            // property read.
            var host = new Uri(HostUri);
            // host.Port is the scheme's default port when HostUri gives none, and UriBuilder then
            // omits it from the string.
            return new UriBuilder(uri) { Scheme = host.Scheme, Host = host.Host, Port = host.Port }.Uri.ToString();
        }

        /// <summary>
        /// When true, AuthorizerUri ignores Environment and always returns the split authorizer
        /// constant, still routed through Local.
        /// </summary>
        public static bool HasSplit;

        public static string TmsUri
        {
            get
            {
                // Certification, Sandbox and Staging share the ITG-named constant. Production and
                // ITG fall to default and get TMS_URI.
                switch (Environment)
                {
                    case EnvironmentType.Certification:
                    case EnvironmentType.Sandbox:
                    case EnvironmentType.Staging:
                        return Local(INTEGRATION_TMS_URI);
                    default:
                        return Local(TMS_URI);
                }
            }
        }

        public static string PhcUri
        {
            get
            {
                switch (Environment)
                {
                    case EnvironmentType.Production:
                        return Local(PHC_URI);
                    default:
                        return Local(STAGING_PHC_URI);
                }
            }
        }

        public static string PrtUri
        {
            get
            {
                switch (Environment)
                {
                    case EnvironmentType.Production:
                        return Local(PRT_URI);
                    default:
                        return Local(STAGING_PRT_URI);
                }
            }
        }

        /// <summary>
        /// HasSplit is checked before Environment, so it wins in every environment.
        /// </summary>
        public static string AuthorizerUri
        {
            get
            {
                if (HasSplit)
                {
                    return Local(PAGARME_AUTHORIZER_URI);
                }

                // Each non-production environment except ITG has its own authorizer. ITG falls to
                // default alongside Production.
                switch (Environment)
                {
                    case EnvironmentType.Certification:
                        return Local(CERTIFICATION_AUTHORIZER_URI);
                    case EnvironmentType.Sandbox:
                        return Local(INTEGRATION_AUTHORIZER_URI);
                    case EnvironmentType.Staging:
                        return Local(STAGING_AUTHORIZER_URI);
                    default:
                        return Local(AUTHORIZER_URI);
                }
            }
        }

        public static string PixUrl
        {
            get
            {
                // PixUrl and PixAuthUrl switch the same way, so they pair production with
                // production and sandbox with sandbox.
                switch (Environment)
                {
                    case EnvironmentType.Production:
                        return Local(PIX_URI);
                    default:
                        return Local(INTEGRATION_PIX_URI);
                }
            }
        }

        public static string PixAuthUrl
        {
            get
            {
                switch (Environment)
                {
                    case EnvironmentType.Production:
                        return Local(PIX_AUTH_URI);
                    default:
                        return Local(INTEGRATION_PIX_AUTH_URI);
                }
            }
        }
    }
}
