/*
 * Deployment targets that HostSettings switches on to pick service endpoints.
 */
namespace Talvobex.CrossPlatform.Staging
{
    public enum EnvironmentType
    {
        Production,
        Certification,
        Staging,
        Sandbox,
        ITG
    }
}
