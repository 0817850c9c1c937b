/*
 * XML-serializable record for one entry of the AID table. XmlElement attributes map each property
 * to its element name, which often differs from the property name. So the attribute string, not
 * the property name, fixes the wire format. The contactless zero-amount flag travels as a string
 * code, with a boolean view over it.
 */
using System;
using System.Xml.Serialization;
using Tms.Sdk.Download.TypeCodes;

namespace Tms.Sdk.Download.Tags
{
  public sealed class Aid
  {
    /// <summary>
    /// Data-set name that holds AID entries; it is the same text the EMV table report looks up.
    /// </summary>
    public const string TagName = "AIDS";

    /// <summary>
    /// Not serialized. It reads true only when the code is exactly "1", so "0", null or any other
    /// text reads false; setting it writes "1" or "0".
    /// </summary>
    [XmlIgnore]
    public bool ContactlessZeroAmount
    {
      get => ContactlessZeroAmountCode == "1";
      set => ContactlessZeroAmountCode = value ? "1" : "0";
    }

    [XmlElement("AID")]
    public string ApplicationId { get; set; }

    /// <summary>
    /// The brand identifier is an int, so deserialization fails if the element holds non-numeric
    /// text.
    /// </summary>
    [XmlElement("BrandId")]
    public int TefBrandId { get; set; }

    [XmlElement("AppName")]
    public string ApplicationName { get; set; }

    /// <summary>
    /// The length is numeric, unlike most fields here, which keep their text as sent.
    /// </summary>
    [XmlElement("AidLen")]
    public int ApplicationIdLength { get; set; }

    [XmlElement("SelFlag")]
    public string SelFlag { get; set; }

    [XmlElement("Priority")]
    public string Priority { get; set; }

    [XmlElement("TargetPer")]
    public string TargerPer { get; set; }

    [XmlElement("MaxTargetPer")]
    public string MaxTargerPer { get; set; }

    [XmlElement("FloorLimitCheck")]
    public string FloorLimitCheck { get; set; }

    [XmlElement("RandTransSel")]
    public string RandTransSel { get; set; }

    [XmlElement("VelocityCheck")]
    public string VelocityCheck { get; set; }

    [XmlElement("FloorLimit")]
    public string FloorLimit { get; set; }

    [XmlElement("Threshold")]
    public string Threshold { get; set; }

    /// <summary>
    /// The terminal action codes for denial, default and online decisions are kept as raw strings
    /// and are not parsed.
    /// </summary>
    [XmlElement("TACDenial")]
    public string TerminalActionCodeDenial { get; set; }

    [XmlElement("TACDefault")]
    public string TerminalActionCodeDefault { get; set; }

    [XmlElement("TACOnline")]
    public string TerminalActionCodeOnline { get; set; }

    [XmlElement("dDol")]
    public string DefaultDynamicDataObjectList { get; set; }

    [XmlElement("tDol")]
    public string DefaultTransactionDataObjectList { get; set; }

    [XmlElement("Version")]
    public string Version { get; set; }

    [XmlElement("RiskMainData")]
    public string RiskMainData { get; set; }

    [XmlElement("Recidx")]
    public string ApplicationIdIndex { get; set; }

    [XmlElement("ApplicationType")]
    public string ApplicationType { get; set; }

    [XmlElement("TerminalCountry")]
    public string TerminalCountryCode { get; set; }

    [XmlElement("TerminalCurrencyCode")]
    public string TerminalCurrencyCode { get; set; }

    [XmlElement("TerminalCurrencyExponent")]
    public string TerminalCurrencyExponent { get; set; }

    [XmlElement("AdditionalTerminalCapabilities")]
    public string AdditionalTerminalCapabilities { get; set; }

    [XmlElement("TerminalType")]
    public string TerminalType { get; set; }

    /// <summary>
    /// Raw code behind the ContactlessZeroAmount boolean: setting the boolean rewrites this code,
    /// and the boolean reads its value from it.
    /// </summary>
    [XmlElement("CTLSZEROAM")]
    public string ContactlessZeroAmountCode { get; set; }

    [XmlElement("TCC")]
    public string TransactionCategoryCode { get; set; }

    /// <summary>
    /// This is read as a TmsContactlessMode enum, so the element text must match one of that enum's
    /// XML names or deserialization fails.
    /// </summary>
    [XmlElement("CTLSMODE")]
    public TmsContactlessMode ContactlessMode { get; set; }

    [XmlElement("CTLSTRNLIM")]
    public string ContactlessTransactionLimit { get; set; }

    [XmlElement("CTLSFLRLIM")]
    public string ContactlessFloorLimit { get; set; }

    [XmlElement("CTLSCVMLIM")]
    public string ContactlessCvmLimit { get; set; }

    [XmlElement("CTLSAPPVER")]
    public string ContactlessApplicationVersion { get; set; }

    /// <summary>
    /// These four identifiers are ints, unlike the string fields around them, so empty or
    /// non-numeric elements stop deserialization.
    /// </summary>
    [XmlElement("AcquirerNumber")]
    public int AcquirerNumber { get; set; }

    [XmlElement("MerchantId")]
    public int MerchantId { get; set; }

    [XmlElement("TerminalId")]
    public int TerminalId { get; set; }

    [XmlElement("Mcc")]
    public int MerchantCategoryCode { get; set; }

    [XmlElement("TerminalCapabilities")]
    public string TerminalCapabilities { get; set; }

    /// <summary>
    /// Contactless counterparts of the terminal action codes above, each under its own element
    /// name.
    /// </summary>
    [XmlElement("TACDenialCTLS")]
    public string TACDenialContactless { get; set; }

    [XmlElement("TACDefaultCTLS")]
    public string TACDefaultContactless { get; set; }

    [XmlElement("TACOnlineCTLS")]
    public string TACOnlineContactless { get; set; }

    [XmlElement("MOBCVM")]
    public int MobileFunctionalitySupported { get; set; }

    [XmlElement("AdditionalTerminalCapabilitiesCTLS")]
    public string AdditionalTerminalCapabilitiesContactless { get; set; }

    [XmlElement("TerminalCapabilitiesCTLS")]
    public string TerminalCapabilitiesContactless { get; set; }

    [XmlElement("CTLSTRNLIMMobCTLS")]
    public string CTLSTRNLIMMobContactless { get; set; }

    [XmlElement("TagMandatory")]
    public string TagMandatory { get; set; }

    [XmlElement("TagMandatoryCTLS")]
    public string TagMandatoryContactless { get; set; }

    [XmlElement("TagOptional")]
    public string TagOptional { get; set; }

    [XmlElement("TagOptionalCTLS")]
    public string TagOptionalContactless { get; set; }
  }
}
