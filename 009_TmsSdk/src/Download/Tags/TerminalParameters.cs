/*
 * Content of one data set. A table is set only when its element appears, and the reports read the
 * table named by the data set.
 */
using System.Xml.Serialization;

namespace Tms.Sdk.Download.Tags
{
  public sealed class TerminalParameters
  {
    [XmlElement("AidTbl")]
    public AidTable AidTable { get; set; }
    
    [XmlElement("BinRngTbl")]
    public BinRangeTable BinRangeTable { get; set; }

    [XmlElement("CrdBrdTbl")]
    public CardBrandTable CardBrandTable { get; set; }
    
    [XmlElement("CapkTable")]
    public CapkTable CapkTable { get; set; }
  }
}
