/*
 * Wraps one capture operation from a transaction status response as a report that shares the
 * transaction's summary. The response code, reason and success flag are read from the capture tag
 * when accessed. The raw XML members return null.
 */
using System;
using Poi.Sdk.Common.Report;
using Poi.Sdk.Completion.Report;
using Poi.Sdk.Rejection;
using Poi.Sdk.Common.Base;
using Poi.Sdk.TransactionStatus.Tag;
using Poi.Sdk.TransactionStatus.TypeCode;

namespace Poi.Sdk.TransactionStatus.Report
{
    public sealed class CaptureStatusReport : ICaptureReport
    {
        Tag.Capture Capture { get; set; }
        public Summary Summary { get; private set; }

        public string ResponseCode
        {
            get
            {
                // The text comes from EnumDescriptionAttribute.GetDescription applied to the
                // capture's response enum.
                return EnumDescriptionAttribute.GetDescription(Capture.Rspn);
            }
        }

        public string ResponseReason
        {
            get
            {
                return Capture.RspnRsn;
            }
        }

        public bool WasSuccessful
        {
            get
            {
                // Only the Approved code from the authorization type codes counts as success. Any
                // other code gives false.
                if (Capture.Rspn == Authorization.TypeCode.ResponseCode.Approved)
                    return true;
                else
                    return false;
            }
        }

        public string XmlRequest { get { return null; } }

        public string XmlResponse { get { return null; } }

        public string Enconding { get; set; }
        public long NetworkConnOnItfTime
        {
            get
            {
                // This getter always throws, so callers must not read it.
                throw new NotImplementedException();
            }
        }

        public CaptureStatusReport(Tag.Capture capture, Summary summary)
        {
            Capture = capture;
            Summary = summary;
        }
    }
}
