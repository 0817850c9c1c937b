/*
 * Base for the entry types: holds AccountId and requires GetRequest to produce an IPixRequest.
 */
using Pix.Sdk.Services.Interfaces;

namespace Pix.Sdk.Domain
{
    public abstract class PixEntryBase
    {
        public string AccountId { get; set; }

        public abstract IPixRequest GetRequest();
        
    }
}
