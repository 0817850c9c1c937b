/*
 * Connection kinds; there are no XmlEnum attributes, so any serialized value is the member name.
 */
namespace Tms.Sdk.Ping.Tags.TypeCode
{
  public enum CommunicationType
  {
    Undefined,
    Usb,    
    Bluetooth,    
    WiFi
  }
}
