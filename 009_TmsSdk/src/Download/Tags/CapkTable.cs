/*
 * Each Capk element sits directly inside the table, with no wrapping element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Tms.Sdk.Download.Tags
{
  public sealed class CapkTable
  {
    [XmlElement("Capk")]
    public List<Capk> Capks { get; set; }
  }
}
