  /*
   * Wraps a card-brand download exchange, where a response without rejection data counts as
   * success. On success the constructor gathers card brands and BIN ranges from the matching data
   * sets and gives each brand the ranges carrying its id. On rejection, the code and text come
   * from the reject block and BrandCollection stays null.
   */
  using System.Collections.Generic;
  using System.Linq;
  using Tms.Sdk.Common.Tags.TypeCodes;
  using Tms.Sdk.Download.Tags;
  using Tms.Sdk.interfaces;

  namespace Tms.Sdk.Download.Report
  {
    internal sealed class CardBrandDownloadReport : ICardBrandDownloadReport
    {
      private DownloadRequest Request { get; }
      private Common.Base.AbstractResponse Response { get; }

      public IList<CardBrand> BrandCollection { get; }

      /// <summary>
      /// A rejected response yields its reject reason, or Undefined when none is given; a
      /// successful one always reports Undefined.
      /// </summary>
      public TmsRejectReasonCode ResponseCode => !WasSuccessful ? Response?.RejectionData.Reject.RejectReason ?? TmsRejectReasonCode.Undefined :
                                                      TmsRejectReasonCode.Undefined;

      public string ResponseReason => !WasSuccessful ? Response?.RejectionData.Reject.AdditionalInformation : null;

      public bool WasSuccessful => Response.RejectionData == null;

      public string XmlRequest => Response == null ? null : Request.GetAsIso20022RawXml();

      public string XmlResponse => Response == null ? null : Response.GetAsIso20022RawXml();

      internal CardBrandDownloadReport(DownloadRequest request, Common.Base.AbstractResponse response)
      {
        Request = request;
        Response = response;

        if (WasSuccessful)
        {
          var tables = Response.ConfigurationData.AcceptorConfiguration.DataSet
                               .Where(x => x.Identification.Name.Equals(CardBrand.TagName))
                               .SelectMany(c => c.Content.TerminalParameters.CardBrandTable.CardBrands)
                               .ToList();

          var ranges = Response.ConfigurationData.AcceptorConfiguration.DataSet
                               .Where(x => x.Identification.Name.Equals(BinRange.TagName))
                               .SelectMany(c => c.Content.TerminalParameters.BinRangeTable.BinRanges)
                               .ToList();

          // Ranges are matched by id: a brand with Id 7 gets every range whose TefBrandId is 7,
          // and an empty list when none match.
          foreach (var card in tables)
          {
            card.Ranges = ranges.Where(x => x.TefBrandId == card.Id).ToList();
          }

          BrandCollection = tables;
        }
      }
    }
  }
