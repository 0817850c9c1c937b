using System.Xml.Serialization;

namespace Tms.Sdk.Download.TypeCodes
{
  /// <summary>
  ///   Code which specifies the CardBrand processing capability
  /// </summary>
  public enum CardBrandType
  {
    /// <summary>
    /// An empty element reads as Undefined. Other values are numeric strings.
    /// </summary>
    [XmlEnum("")]
    Undefined,
    [XmlEnum("1")]
    Debit,
    [XmlEnum("2")]
    Credit,
    [XmlEnum("3")]
    Van,   
  }
}
