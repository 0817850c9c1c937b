/*
 * Exposes an EMV table download exchange without computing anything up front. The AID and CAPK
 * lists are read again from the response's configuration data sets on each property access.
 * Success means the response carries no rejection data.
 */
using System.Collections.Generic;
using System.Linq;
using Tms.Sdk.Common.Base;
using Tms.Sdk.Common.Tags.TypeCodes;
using Tms.Sdk.Download.Tags;
using Tms.Sdk.interfaces;

namespace Tms.Sdk.Download.Report
{
  internal sealed class EmvTableDownloadReport : IEmvTableDownloadReport
  {
    private DownloadRequest Request { get; }
    private AbstractResponse Response { get; }

    /// <summary>
    /// Takes the AID table from the first data set named AIDS. When the download was rejected, the
    /// list is null.
    /// </summary>
    public List<Aid> Aids => WasSuccessful ? Response.ConfigurationData.AcceptorConfiguration.DataSet
                                .Where(x => x.Identification.Name.Equals("AIDS"))
                                .FirstOrDefault().Content.TerminalParameters.AidTable.Aids : null;

    public List<Capk> Capks => WasSuccessful ? Response.ConfigurationData.AcceptorConfiguration.DataSet
                                .Where(x => x.Identification.Name.Equals("CAPKS"))
                                .FirstOrDefault().Content.TerminalParameters.CapkTable.Capks : null;

    public TmsRejectReasonCode ResponseCode => !WasSuccessful ? Response?.RejectionData.Reject.RejectReason ?? TmsRejectReasonCode.Undefined :
                                                 TmsRejectReasonCode.Undefined;

    public string ResponseReason => !WasSuccessful ? Response?.RejectionData.Reject.AdditionalInformation : null;

    public bool WasSuccessful => Response.RejectionData == null;

    /// <summary>
    /// Each raw XML value depends only on its own object, so the request XML is available even when
    /// the response is null.
    /// </summary>
    public string XmlRequest => Request?.GetAsIso20022RawXml();

    public string XmlResponse => Response?.GetAsIso20022RawXml();

    internal EmvTableDownloadReport(DownloadRequest request, AbstractResponse response)
    {
      Request = request;
      Response = response;
    }
  }
}
