/*
 * One BIN range, tied to a card brand by TefBrandId.
 */
using System.Xml.Serialization;

namespace Tms.Sdk.Download.Tags
{
  public sealed class BinRange
  {
    public const string TagName = "BINS";

    public decimal MinRange { get; set; }
    public decimal MaxRange { get; set; }
    public short TefBrandId { get; set; }
    public short DataSetVersion { get; set; }

    /// <summary>
    /// Both bounds are inclusive: with 400000 to 499999, the numbers 400000 and 499999 match but
    /// 500000 does not.
    /// </summary>
    public bool IsWithin(decimal givenNumber)
    {
      return givenNumber >= MinRange && givenNumber <= MaxRange;
    }
  }
}
