/*
 * Each BinRng element sits directly inside the table and is collected into BinRanges.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Tms.Sdk.Download.Tags
{
  public sealed class BinRangeTable
  {
    [XmlElement("BinRng")]
    public List<BinRange> BinRanges { get; set; }
  }
}
