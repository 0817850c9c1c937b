/*
 * Contactless modes, each with the digit it is written as in XML; Undefined maps to an empty
 * string and Unsupported to "0". The magnetic stripe members have no XmlEnum, so XmlSerializer
 * writes their member names instead of a digit.
 */
namespace Tms.Sdk.Download.TypeCodes
{
  using System.Xml.Serialization;

  public enum TmsContactlessMode
  {
    [XmlEnum("")]
    Undefined,

    #region Without outcomeParameterSet

    [XmlEnum("0")]
    Unsupported,

    #endregion

    #region Visa

    VisaMagneticStripe,
    [XmlEnum("1")]
    VisaChipOption1,
    [XmlEnum("2")]
    VisaChip,

    #endregion

    #region Mastercard

    MasterMagneticStripe,
    [XmlEnum("3")]
    MasterChipOption1,
    [XmlEnum("4")]
    MasterChip,

    #endregion

    #region Amex

    AmexMagneticStripe,
    [XmlEnum("5")]
    AmexChipOption1,
    [XmlEnum("6")]
    AmexChip,

    #endregion

    #region Common kernels

    [XmlEnum("7")]
    PureContactless,

    #endregion

    #region Discover

    [XmlEnum("8")]
    DiscoverDPASSOption1,
    [XmlEnum("9")]
    DiscoverDPASS

    #endregion
  }
}
