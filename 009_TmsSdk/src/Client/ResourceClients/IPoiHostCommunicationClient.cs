/*
 * Declares a call that turns a DateTimeRequest into a date and time, or null.
 */
namespace Tms.Sdk.Client.ResourceClients
{
    using System;
    using Tms.Sdk.Download.Tags;
    using Tms.Sdk.ServerDateTime;

    public interface IPoiHostCommunicationClient
    {
        DateTime? GetDateTime(DateTimeRequest request);
    }
}
