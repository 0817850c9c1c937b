/*
 * Public factory that builds a TmsClient from the three service URIs.
 */
namespace Tms.Sdk.Client
{
  public class TmsProvider
  {
    public static ITmsClient Get(string tmsUri, string phcUri, string prtUri)
    {
      return new TmsClient(tmsUri, phcUri, prtUri);
    }
  }
}
