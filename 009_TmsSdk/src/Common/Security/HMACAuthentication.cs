/*
 * Builds the Authorization value from terminal data and request details. The nonce is fixed at
 * construction. Method, Uri, Content and Timestamp must be set before GenerateHash, which hashes
 * the uppercased raw signature with SHA-256. It returns key, signature, nonce and timestamp joined
 * by colons.
 */
namespace Tms.Sdk.Common.Security
{
    using System;
    using System.Text;
    using Org.BouncyCastle.Crypto.Digests;

    public class HMACAuthentication
    {
        string rawSignature;
        string nonce { get; }
        TerminalData TerminalData { get; }
        public string Timestamp { get; set; }
        public string Method { get; set; }
        public Uri Uri { get; set; }
        public byte[] Content { get; set; }

        public HMACAuthentication(TerminalData terminalData)
        {
            TerminalData = terminalData ?? throw new ArgumentNullException(nameof(terminalData));
            // Computed once here, so every GenerateHash on this object reuses the same nonce.
            nonce = GenerateNonce();
        }

        public string GenerateHash()
        {
            var signature = GenerateSignature();
            return $"{ClientKey.Key}:{signature}:{nonce}:{Timestamp}";
        }

        string GenerateNonce()
        {
            var terminalInfo = TerminalData.ZenvaNia + TerminalData.SerialNumber + TerminalData.TerminalModel + DateTime.UtcNow.ToString("yyyyMMddHHmmssffff");
            var nonceHash = Encrypt(terminalInfo);
            return Convert.ToBase64String(nonceHash);
        }

        string GenerateSignature()
        {
            var rawSignature = GenerateRawSignature();
            var signatureHash = Encrypt(rawSignature);
            return Convert.ToBase64String(signatureHash);
        }

        string GenerateRawSignature()
        {
            // Content must be set first: ToBase64String throws ArgumentNullException on null.
            var contentToBase64 = Convert.ToBase64String(Content);
            // The salt is appended with no separator, and the whole string, Base64 parts included,
            // is uppercased before hashing; null Method, Uri or Timestamp contribute empty text.
            rawSignature = $"{ClientKey.Key}:{Method}:{Uri}:{Timestamp}:{nonce}:{contentToBase64}{ClientKey.Salt}".ToUpper();
            return rawSignature;
        }

        /// <summary>
        /// Returns a 32-byte SHA-256 digest, so each Base64 result, nonce and signature alike, is
        /// 44 characters.
        /// </summary>
        static byte[] Encrypt(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            var digest = new Sha256Digest();
            digest.BlockUpdate(bytes, 0, bytes.Length);
            var result = new byte[digest.GetDigestSize()];
            digest.DoFinal(result, 0);
            return result;
        }
    }
}
