/*
 * XML record for one CAPK table entry. Properties without an XmlElement attribute are serialized
 * under their own names.
 */
using System.Xml.Serialization;

namespace Tms.Sdk.Download.Tags
{
  public sealed class Capk
  {
    public const string TagName = "CAPKS";

    /// <summary>
    /// Not serialized. It reads true only when the code is exactly "1", and setting it writes "1"
    /// or "0".
    /// </summary>
    [XmlIgnore]
    public bool CheckSumStatus
    {
      get => CheckSumStatusCode == "1";
      set => CheckSumStatusCode = value ? "1" : "0";
    }

    [XmlElement("CapkIdx")]
    public string CapkIndex { get; set; }

    public string CheckSum { get; set; }

    [XmlElement("CheckSumStatus")]
    public string CheckSumStatusCode { get; set; }

    public decimal DataSetVersion { get; set; }

    public string Exponent { get; set; }

    public string Modulus { get; set; }

    [XmlElement("RID")]
    public string RecordedIdentification { get; set; }

    [XmlElement("RecIdx")]
    public string CapkIndexInTable { get; set; }

    /// <summary>
    /// The property is nullable, so an absent length element leaves it null.
    /// </summary>
    [XmlElement("ExponentLen")]
    public int? ExponentLength { get; set; }

    [XmlElement("ModulusLen")]
    public int? ModulusLength { get; set; }

    public int AcquirerNumber { get; set; }
  }
}
