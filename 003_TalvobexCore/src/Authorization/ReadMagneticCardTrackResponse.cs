/*
 * Holds the three track strings of a magnetic card read; the empty constructor leaves all three
 * null.
 */
namespace Talvobex.Core.Authorization
{
    public class ReadMagneticCardTrackResponse
    {
        public string Track1 { get; set; }
        public string Track2 { get; set; }
        public string Track3 { get; set; }

        public ReadMagneticCardTrackResponse()
        {

        }
    }
}
