/*
 * Maps the token endpoint's reply; in OAuth, access_token is the issued token and expires_in its
 * lifetime in seconds, while the other fields are kept as returned.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Response
{
    [DataContract]
    public sealed class AccessTokenResponse
    {
        [DataMember(Name = "access_token")]
        public string? AccessToken { get; set; }
        [DataMember(Name = "expires_in")]
        public int ExpiresIn { get; set; }
        [DataMember(Name = "not-before-policy")]
        public int NotBeforePolicy { get; set; }
        [DataMember(Name = "refresh_expires_in")]
        public int RefreshExpiresIn { get; set; }
        [DataMember(Name = "scope")]
        public string? Scope { get; set; }
        [DataMember(Name = "token_type")]
        public string? TokenType { get; set; }
    }
}
