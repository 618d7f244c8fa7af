/*
 * Holds a latitude and longitude pair kept as strings.
 */
namespace GPSPlayer
{
    public class GPoint
    {
        public string latitude;
        public string longitude;

        public GPoint(string lat, string lon)
        {
            latitude = lat;
            longitude = lon;
        }
    }
}
