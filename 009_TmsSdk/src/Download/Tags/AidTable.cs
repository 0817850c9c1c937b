/*
 * Each Aid element sits directly inside the table, with no wrapping list element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Tms.Sdk.Download.Tags
{
  public sealed class AidTable
  {
    [XmlElement("Aid")]
    public List<Aid> Aids { get; set; }
  }
}
