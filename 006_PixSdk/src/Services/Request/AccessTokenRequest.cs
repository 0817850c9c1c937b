/*
 * Body of an OAuth client-credentials token request in which the client proves itself with a JWT
 * assertion; only the client id and assertion vary, while grant_type and client_assertion_type
 * default to the fixed standard values.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Request
{
    [DataContract]
    public sealed class AccessTokenRequest
    {
        public AccessTokenRequest(string clientId, string clientAssertion)
        {
            ClientId = clientId;
            ClientAssertion = clientAssertion;
        }

        [DataMember(Name = "grant_type")]
        public string GrantType { get; set; } = "client_credentials";
        [DataMember(Name = "client_id", IsRequired = true)]
        public string ClientId { get; set; }
        [DataMember(Name = "client_assertion", IsRequired = true)]
        public string ClientAssertion { get; set; }
        [DataMember(Name = "client_assertion_type")]
        public string ClientAssertionType { get; set; } = "urn:ietf:params:oauth:client-assertion-type:jwt-bearer";
    }
}
