/*
 * Reads the client id, private key path and client name from process environment variables once,
 * in the static constructor, and exposes them internally.
 */
using System;

namespace Pix.Sdk.Security
{
    public static class ClientKey
    {
        internal static string Id { get; private set; }
        internal static string PrivateKeyPath { get; private set; }
        internal static string ClientName { get; private set; }

        static ClientKey()
        {
            Id = Environment.GetEnvironmentVariable("CLIENT_PIX_ID", EnvironmentVariableTarget.Process);
            PrivateKeyPath = Environment.GetEnvironmentVariable("CLIENT_PIX_SECRET_PATH",
                EnvironmentVariableTarget.Process);
            ClientName = Environment.GetEnvironmentVariable("CLIENT_PIX_NAME", EnvironmentVariableTarget.Process);
            // Only id and key path are required; if either is missing, the first access to any
            // member fails with TypeInitializationException wrapping this exception.
            if (string.IsNullOrEmpty(PrivateKeyPath) || string.IsNullOrEmpty(Id))
            {
                throw new ArgumentNullException("environment variables CLIENT_PIX_ID or CLIENT_PIX_SECRET_PATH not set correctly");
            }
        }
    }
}
