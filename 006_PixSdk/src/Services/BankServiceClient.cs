/*
 * Calls a Pix banking API for one client key and handles authentication before each operation.
 * Every public operation first runs VerifyAuth, which reuses a cached bearer token until it
 * expires. When no usable token is cached, VerifyAuth signs a client JWT with the RSA private key
 * read from ClientKey.PrivateKeyPath and exchanges it at the auth server's token endpoint. The
 * operation then casts its entry's request to the concrete type and sends it through a
 * per-operation Impl method, which picks the endpoint and extra headers. It then wraps request and
 * response in a report. The cached token and its expiry are instance state shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Security.Claims;
using System.Security.Cryptography;

using Communication.Sdk.HttpCommunication;

using Microsoft.IdentityModel.Tokens;

using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

using Pix.Sdk.Domain;
using Pix.Sdk.Report;
using Pix.Sdk.Security;
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Services.Response;
using Pix.Sdk.Services.Structure;
using Pix.Sdk.Services.Types;

namespace Pix.Sdk.Services
{
    internal sealed class BankServiceClient : IBankServiceClient
    {
        private readonly IHttpClient _pixClient;
        private readonly IHttpClient _authPixClient;

        /// <summary>
        /// UTC expiry of the cached token, taken from its ValidTo. It starts at DateTime.MinValue,
        /// so together with the null token the first call always fetches a token.
        /// </summary>
        private DateTime _expiration;
        /// <summary>
        /// Bearer token passed to every API call; it stays null until VerifyAuth has stored one.
        /// </summary>
        private string _accessToken;

        /// <summary>
        /// One handler serves two jobs: it serializes the signed client JWT and parses the access
        /// token the auth server returns.
        /// </summary>
        private readonly JwtSecurityTokenHandler _jwtHandler = new JwtSecurityTokenHandler();

        /// <summary>
        /// Takes already-built clients. The auth client's ServiceBaseAddress is read later in
        /// CreateToken to form the JWT audience.
        /// </summary>
        internal BankServiceClient(IHttpClient pixClient, IHttpClient authPixClient)
        {
            _pixClient = pixClient;
            _authPixClient = authPixClient;
        }

        /// <summary>
        /// The API address must be absolute, because new Uri(string) rejects relative strings,
        /// while the auth address is parsed with UriKind.RelativeOrAbsolute.
        /// </summary>
        public BankServiceClient(string pixUri, string authPixUri)
        {
            _pixClient = new BasicHttpClient(new Uri(pixUri));
            _authPixClient = new BasicHttpClient(new Uri(authPixUri, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Builds the signed client assertion sent to the token endpoint. JwtPayload takes (issuer,
        /// audience, claims, notBefore, expires, issuedAt), so the client id is the issuer and the
        /// trimmed auth base address is the audience. nbf and iat are now, and the value named
        /// notBefore becomes the expiry, 15 minutes after now. A fresh dashless GUID as jti makes
        /// each assertion distinct.
        /// </summary>
        private string CreateToken()
        {
            // The key file is read again on every call, so a missing or unreadable key surfaces
            // here through CreateSecurityKey's exceptions.
            var header = new JwtHeader(new SigningCredentials(CreateSecurityKey(ClientKey.PrivateKeyPath), "RS256"));
            var id = ClientKey.Id;
            var issuer = _authPixClient.ServiceBaseAddress.ToString();
            var issuedAt = DateTime.UtcNow;
            var notBefore = issuedAt.AddMinutes(15);

            var claims = new List<Claim>
            {
                new Claim("realm", "stone_back"),
                new Claim("sub", id),
                new Claim("jti", Guid.NewGuid().ToString().Replace("-", "")),
                new Claim("clientId", id),
                new Claim("iat", id)
            };

            // Removes the final character of the base address string, so an address ending in '/'
            // is used without it as the audience.
            var payload = new JwtPayload(id, issuer.Remove(issuer.Length - 1, 1), claims, issuedAt, notBefore, issuedAt);
            return _jwtHandler.WriteToken(new JwtSecurityToken(header, payload));
        }

        /// <summary>
        /// Loads a PEM file into an RsaSecurityKey. The PEM may hold a full key pair, of which only
        /// the private half is kept, or a lone key parameter. Anything else leaves privateKey null
        /// and raises PemException. The key is then converted to RSAParameters and imported into a
        /// new RSA instance.
        /// </summary>
        private RsaSecurityKey CreateSecurityKey(string privateKeyPath)
        {
            if (!File.Exists(privateKeyPath))
            {
                throw new FileNotFoundException("The certification file does not exist at the specified path");
            }

            AsymmetricKeyParameter privateKey = null;

            // Disposing the reader at the end of the block also closes the file stream, before the
            // key is converted.
            using (var bc = new StreamReader(new FileStream(privateKeyPath, FileMode.Open, FileAccess.Read)))
            {
                var pem = new PemReader(bc);
                var generatedObject = pem.ReadObject();

                if (generatedObject is AsymmetricCipherKeyPair)
                {
                    privateKey = ((AsymmetricCipherKeyPair)generatedObject).Private;
                }
                else
                {
                    privateKey = generatedObject as AsymmetricKeyParameter;
                }
            }

            if (privateKey == null)
            {
                throw new PemException("Unable to read the private key, check the documentation for correct key generation");
            }

            // The key must be an RSA private key carrying CRT parameters, because the as-cast
            // yields null for any other key type.
            var parameters = DotNetUtilities.ToRSAParameters(privateKey as RsaPrivateCrtKeyParameters);
            var rsa = RSA.Create();
            rsa.ImportParameters(parameters);

            return new RsaSecurityKey(rsa);
        }

        /// <summary>
        /// Verify if the token are valid, otherwise call auth server
        /// </summary>
        private void VerifyAuth()
        {
            // Refreshes only when no token is cached or the current UTC time has reached its
            // expiry; otherwise the cached token is left as it is.
            if (string.IsNullOrWhiteSpace(_accessToken) || (DateTime.UtcNow >= _expiration))
            {
                // The User-Agent is the configured client name followed by " | AutoTEF PIX", or
                // just "AutoTEF PIX" when no name is set.
                var headers = new Dictionary<string, string>
                {
                    { "User-Agent", string.IsNullOrEmpty(ClientKey.ClientName) ? "AutoTEF PIX" : $"{ClientKey.ClientName} | AutoTEF PIX" }
                };

                var clientToken = CreateToken();

                var request = new AccessTokenRequest(ClientKey.Id, clientToken);
                // Sends the client id and the signed assertion as form fields to the token
                // endpoint path on the auth client.
                var response = _authPixClient.PostAsForm<AccessTokenResponse, AccessTokenRequest>(request,
                                                                                                  Endpoints.GetAccessTokenResource(),
                                                                                                  default,
                                                                                                  headers);

                // Parses the returned access token only to read its expiry. ValidTo is in UTC,
                // which matches the DateTime.UtcNow comparison above.
                var token = _jwtHandler.ReadJwtToken(response.AccessToken);

                // Both fields are set together, so the stored expiry always belongs to the stored
                // token.
                if (token != null)
                {
                    _expiration = token.ValidTo;
                    _accessToken = response.AccessToken;
                }
            }
        }

        /// <summary>
        /// Pix Payment Service
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Create Pix Report</returns>
        public CreatePixReport CreateTransaction(CreatePixEntry entry)
        {
            // Must run before the request is sent, because the Impl method passes _accessToken to
            // the API client.
            VerifyAuth();

            // The entry's request is cast to the concrete request type; an entry returning any
            // other type throws InvalidCastException here.
            var request = (PaymentPixRequest)entry.GetRequest();
            var response = CreateTransactionImpl(request);

            // The report pairs the outgoing request with the parsed response.
            return new CreatePixReport(request, response);
        }

        /// <summary>
        /// Check Status Pix Service
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Check Status Pix Report</returns>
        public CheckStatusPixReport CheckStatus(CheckStatusPixEntry entry)
        {
            // Ensures a valid token before CheckStatusImpl reads it.
            VerifyAuth();

            var request = (CheckStatusPixRequest)entry.GetRequest();
            var response = CheckStatusImpl(request);

            return new CheckStatusPixReport(request, response);
        }

        /// <summary>
        /// Request refund transaction
        /// </summary>
        /// <param name="entry">Entry</param>
        /// <returns>Give Back Pix Report</returns>
        public GiveBackPixReport GivebackTransaction(GiveBackPixEntry entry)
        {
            // Ensures a valid token before the refund PUT.
            VerifyAuth();

            var request = (GiveBackPixRequest)entry.GetRequest();
            var response = GivebackTransactionImpl(request);

            return new GiveBackPixReport(request, response);
        }

        /// <summary>
        /// Pix Get Dinamic Qr Code Service
        /// </summary>
        /// <param name="entry">Transaction ID</param>
        /// <returns>Get Qr Code Dinamic Report</returns>
        public GetDinamicQrCodeReport GetDinamicQrCode(GetDinamicQrCodeEntry entry)
        {
            // Ensures a valid token before the QR code lookup.
            VerifyAuth();

            var request = (GetDinamicQrCodeRequest)entry.GetRequest();
            var response = GetDinamicQrCodeImpl(request);

            return new GetDinamicQrCodeReport(request, response);
        }

        /// <summary>
        /// Pix Create Dinamic Qr Code Service
        /// </summary>
        /// <param name="entry">Create Dinamic Qr Code Entry</param>
        /// <returns>Create Dinamic Qr Code Report</returns>
        public CreateDinamicQrCodeReport CreateDinamicQrCode(CreateDinamicQrCodeEntry entry)
        {
            // Ensures a valid token before the QR code creation POST.
            VerifyAuth();

            var request = (CreateDinamicQrCodeRequest)entry.GetRequest();
            var response = CreateDinamicQrCodeImpl(request);

            return new CreateDinamicQrCodeReport(request, response);
        }

        /// <summary>
        /// Creates a new transaction POST: api/v1/cob/
        /// </summary>
        /// <param name="request">Payment Pix Request</param>
        /// <returns>PixResponse</returns>
        private PaymentPixResponse CreateTransactionImpl(PaymentPixRequest request)
        {
            // A new GUID is generated as the idempotency key on each call, so every call to
            // CreateTransaction carries a different key.
            var headers = new Dictionary<string, string>() { { "x-stone-idempotency-key", Guid.NewGuid().ToString() } };

            return Post<PaymentPixResponse, PaymentPixRequest>(request, Endpoints.GetPaymentResource(), headers);
        }

        /// <summary>
        /// Consult a transaction GET: api/v1/cob/{0}
        /// </summary>
        /// <param name="request">Check Status Pix Request</param>
        /// <returns>CheckStatusPixResponse</returns>
        private CheckStatusPixResponse CheckStatusImpl(CheckStatusPixRequest request)
        {
            // Starts empty; Get adds the account and User-Agent headers to it.
            var headers = new Dictionary<string, string>();

            // The transaction id goes into the path, and GetCheckStatusResource throws
            // ArgumentNullException when it is null.
            return Get<CheckStatusPixResponse, CheckStatusPixRequest>(request, Endpoints.GetCheckStatusResource(request.TransactionId), headers);
        }

        /// <summary>
        /// Request refund transaction PUT: api/v1/pix/{e2eId}/devolucao/{id}
        /// </summary>
        /// <param name="request">Give Back Request</param>
        /// <returns>GiveBackPixResponse</returns>
        private GiveBackPixResponse GivebackTransactionImpl(GiveBackPixRequest request)
        {
            // As with payment creation, each refund call gets its own new idempotency key.
            var headers = new Dictionary<string, string>() { { "x-stone-idempotency-key", Guid.NewGuid().ToString() } };

            // Both identifiers are required, because GetGivebackResource throws when either is
            // null.
            return Put<GiveBackPixResponse, GiveBackPixRequest>(request, Endpoints.GetGivebackResource(request.EndTwoEndIdentification, request.TransactionId), headers);
        }

        /// <summary>
        /// Get Dinamic QrCodes GET: api/v1/pix_payment_invoices
        /// </summary>
        /// <param name="request">Get Dinamic Qr Code Request</param>
        /// <returns>GetDinamicQrCodePixResponse</returns>
        private GetListResponse<DinamicQrCodeStructure> GetDinamicQrCodeImpl(GetDinamicQrCodeRequest request)
        {
            var headers = new Dictionary<string, string>();

            // The account and transaction ids go into the query string. The response is a list of
            // QR code records, not a single record.
            return Get<GetListResponse<DinamicQrCodeStructure>, GetDinamicQrCodeRequest>(request, Endpoints.GetDinamicQrCodeResource(request.AccountId, request.TransactionId), headers);
        }

        /// <summary>
        /// Create Dinamic Qr Code Service POST: api/v1/pix_payment_invoices/{id}
        /// </summary>
        /// <param name="request">Create Dinamic Qr Code Request</param>
        /// <returns>CreateDinamicQrCodeResponse</returns>
        private CreateDinamicQrCodeResponse CreateDinamicQrCodeImpl(CreateDinamicQrCodeRequest request)
        {
            var headers = new Dictionary<string, string>();

            // The account id forms the last path segment.
            return Post<CreateDinamicQrCodeResponse, CreateDinamicQrCodeRequest>(request, Endpoints.GetCreateDinamicQrCodeResource(request.AccountId), headers);
        }

        /// <summary>
        /// Generic POST Method
        /// </summary>
        /// <typeparam name="TResponse">Response Type</typeparam>
        /// <typeparam name="TRequest">Request Type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="resource">Endpoint</param>
        /// <param name="headers">Header</param>
        /// <returns>A response object</returns>
        private TResponse Post<TResponse, TRequest>(TRequest request, string resource, IDictionary<string, string> headers)
           where TResponse : IPixResponse
           where TRequest : IPixRequest
        {
            // Adds to the caller's dictionary with Add, which throws if a key already exists.
            // Callers therefore pass a dictionary without these two keys; each Impl method builds
            // a fresh one.
            headers.Add("x-stone-account-id", request.AccountId);
            // This User-Agent is fixed and differs from the one VerifyAuth sends to the auth
            // server.
            headers.Add("User-Agent", "AutoTEF PIX 2");

            // The request body is sent as JSON together with the cached bearer token set by
            // VerifyAuth.
            return _pixClient.PostAsJson<TResponse, TRequest>(request, resource, default, headers, _accessToken);
        }

        /// <summary>
        /// GET Method
        /// </summary>
        /// <typeparam name="TResponse">Response Type</typeparam>
        /// <typeparam name="TRequest">Request Type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="resource">Endpoint</param>
        /// <param name="headers">Header</param>
        /// <returns>A response object</returns>
        private TResponse Get<TResponse, TRequest>(TRequest request, string resource, IDictionary<string, string> headers)
           where TResponse : IPixResponse
           where TRequest : IPixRequest
        {
            // Only AccountId is read from the request. No body is sent, so all other inputs must
            // already be part of resource.
            headers.Add("x-stone-account-id", request.AccountId);
            headers.Add("User-Agent", "AutoTEF PIX 2");

            return _pixClient.GetAsJson<TResponse>(resource, default, headers, _accessToken);
        }

        /// <summary>
        /// Generic PUT Method
        /// </summary>
        /// <typeparam name="TResponse">Response Type</typeparam>
        /// <typeparam name="TRequest">Request Type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="resource">Endpoint</param>
        /// <param name="headers">Header</param>
        /// <returns>A response object</returns>
        private TResponse Put<TResponse, TRequest>(TRequest request, string resource, IDictionary<string, string> headers)
           where TResponse : IPixResponse
           where TRequest : IPixRequest
        {
            // Same header rule as Post: the dictionary must not already contain these keys.
            headers.Add("x-stone-account-id", request.AccountId);
            headers.Add("User-Agent", "AutoTEF PIX 2");

            // The request body is sent as JSON with the cached bearer token.
            return _pixClient.PutAsJson<TResponse, TRequest>(request, resource, default, headers, _accessToken);
        }
    }
}
