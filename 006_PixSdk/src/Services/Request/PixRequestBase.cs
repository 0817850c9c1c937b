/*
 * Keeps the entry a request was built from so subclasses can read it; neither the entry nor
 * AccountId is part of the data contract.
 */
using Pix.Sdk.Domain;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Request
{
    [DataContract]
    public abstract class PixRequestBase
    {
        protected PixRequestBase(PixEntryBase basePixEntry)
        {
            _entry = basePixEntry;
        }

        protected PixEntryBase _entry;

        [IgnoreDataMember]
        public virtual string AccountId => _entry.AccountId;
    }
}
