/*
 * Describes the request methods that BasicHttpClient provides, in pairs: a typed overload that
 * parses the reply and a string overload that returns the raw body. Only the JSON methods accept a
 * bearer token, and GET exists only in the typed JSON form.
 */
using System;
using System.Collections.Generic;

namespace Communication.Sdk.HttpCommunication
{
    public interface IHttpClient
    {
        /// <summary>
        /// Base address that every relative resourceUri is resolved against; it is read-only
        /// through this interface.
        /// </summary>
        Uri ServiceBaseAddress { get; }

        TResponse PostAsXml<TResponse, TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null);

        string PostAsXml<TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null);


        TResponse PostAsJson<TResponse, TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null);

        string PostAsJson<TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null);

        TResponse GetAsJson<TResponse>(string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null);


        TResponse PostAsForm<TResponse, TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null);

        /// <summary>
        /// Unlike the other string overloads, timeOut and headers have no defaults here and must be
        /// passed.
        /// </summary>
        string PostAsForm<TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut, IDictionary<string, string> headers);


        TResponse PutAsJson<TResponse, TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null);

        string PutAsJson<TRequest>(TRequest request, string resourceUri, TimeSpan? timeOut = null, IDictionary<string, string> headers = null, string accessToken = null);
    }
}
