/*
 * Builds a new BankServiceClient from the two URIs on each call and returns it as
 * IBankServiceClient.
 */
using Pix.Sdk.Services;

namespace Pix.Sdk.Providers
{
    public static class BankServiceClientProvider
    {
        public static IBankServiceClient GetProvider(string pixUri, string AuthPixUri)
        {
            return new BankServiceClient(pixUri, AuthPixUri);
        }
    }
}
