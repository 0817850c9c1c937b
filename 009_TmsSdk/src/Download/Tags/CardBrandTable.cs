/*
 * Each CrdBrd element sits directly inside the table and is collected into CardBrands.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Tms.Sdk.Download.Tags
{
  public sealed class CardBrandTable
  {
    [XmlElement("CrdBrd")]
    public List<CardBrand> CardBrands { get; set; }
  }
}
