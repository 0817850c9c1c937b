using System;

namespace Talvobex.CrossPlatform.Staging
{
    /// <summary>
    /// Picks service endpoints from the static Environment and HasSplit. Both are process-wide, so
    /// a change affects every later read.
    /// </summary>
    public sealed class HostSettings
    {
        /// <summary>
        /// Defaults to Production when nothing sets it.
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
        /// When true, AuthorizerUri returns the gateway proxy whatever the Environment is.
        /// </summary>
        public static bool HasSplit;

        /// <summary>
        /// Certification, Sandbox and Staging all use the integration TMS host, so STAGING_TMS_URI
        /// is never returned here.
        /// </summary>
        public static string TmsUri
        {
            get
            {
                switch (Environment)
                {
                    case EnvironmentType.Certification:
                    case EnvironmentType.Sandbox:
                    case EnvironmentType.Staging:
                        return INTEGRATION_TMS_URI;
                    default:
                        return TMS_URI;
                }
            }
        }

        /// <summary>
        /// Every environment other than Production gets the staging host.
        /// </summary>
        public static string PhcUri
        {
            get
            {
                switch (Environment)
                {
                    case EnvironmentType.Production:
                        return PHC_URI;
                    default:
                        return STAGING_PHC_URI;
                }
            }
        }

        /// <summary>
        /// Every environment other than Production gets the staging report path.
        /// </summary>
        public static string PrtUri
        {
            get
            {
                switch (Environment)
                {
                    case EnvironmentType.Production:
                        return PRT_URI;
                    default:
                        return STAGING_PRT_URI;
                }
            }
        }

        /// <summary>
        /// HasSplit is checked before Environment, so it takes precedence.
        /// </summary>
        public static string AuthorizerUri
        {
            get
            {
                if (HasSplit)
                {
                    return PAGARME_AUTHORIZER_URI;
                }

                switch (Environment)
                {
                    case EnvironmentType.Certification:
                        return CERTIFICATION_AUTHORIZER_URI;
                    case EnvironmentType.Sandbox:
                        return INTEGRATION_AUTHORIZER_URI;
                    case EnvironmentType.Staging:
                        return STAGING_AUTHORIZER_URI;
                    // Production, and any value outside the enum, falls back to the production
                    // authorizer.
                    default:
                        return AUTHORIZER_URI;
                }
            }
        }

        /// <summary>
        /// Every environment other than Production gets the sandbox host.
        /// </summary>
        public static string PixUrl
        {
            get
            {
                switch (Environment)
                {
                    case EnvironmentType.Production:
                        return PIX_URI;
                    default:
                        return INTEGRATION_PIX_URI;
                }
            }
        }

        /// <summary>
        /// Every environment other than Production gets the sandbox auth realm.
        /// </summary>
        public static string PixAuthUrl
        {
            get
            {
                switch (Environment)
                {
                    case EnvironmentType.Production:
                        return PIX_AUTH_URI;
                    default:
                        return INTEGRATION_PIX_AUTH_URI;
                }
            }
        }
    }
}
