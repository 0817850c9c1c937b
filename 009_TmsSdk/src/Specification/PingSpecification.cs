/*
 * Validates a PingRequest before it is sent, checking parents before their fields so no null is
 * dereferenced. The checks run in order: the request itself, TerminalInfoData, its SAK and
 * AffiliationCode, then PlatformData and its SystemName. Missing objects throw
 * ArgumentNullException and blank strings throw ArgumentException, where blank means null, empty
 * or whitespace. Operating system, memory and pin-pad data are optional as far as this check goes.
 */
using System;
using System.Linq.Expressions;
using Tms.Sdk.Ping;

namespace Tms.Sdk.Specification
{
    internal sealed class PingSpecification : Specification<PingRequest>
    {
        protected override Expression<Action<PingRequest>> ToExpression()
        {
            return pingRequest => Validate(pingRequest);
        }

        protected override void Validate(PingRequest entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("pingRequest");
            }
            if (entry.TerminalInfoData == null)
            {
                throw new ArgumentNullException("pingRequest.MerchantData");
            }
            if (string.IsNullOrWhiteSpace(entry.TerminalInfoData.SAK))
            {
                throw new ArgumentException("pingRequest.TerminalInfoData.SAK cannot be empty.");
            }
            if (string.IsNullOrWhiteSpace(entry.TerminalInfoData.AffiliationCode))
            {
                throw new ArgumentException("pingRequest.TerminalInfoData.AffiliationCode cannot be empty.");
            }
            if (entry.PlatformData == null)
            {
                throw new ArgumentNullException("pingRequest.PlatformData");
            }
            if (string.IsNullOrWhiteSpace(entry.PlatformData.SystemName))
            {
                throw new ArgumentException("pingRequest.PlatformData.SystemName cannot be empty.");
            }
        }
    }
}
