/*
 * An EMV table download report: IReport results plus Capk and Aid lists.
 */
using System.Collections.Generic;
using Tms.Sdk.Download.Tags;
using Tms.Sdk.interfaces;

namespace Tms.Sdk.Download.Report
{
  public interface IEmvTableDownloadReport : IReport
  {
    List<Capk> Capks { get; }
    List<Aid> Aids { get; }
  }
}
