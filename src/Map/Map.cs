/*
 * Base type for map providers that each return a complete HTML page.
 */
namespace GPSPlayer.Map
{
    public abstract class Map
    {
        public abstract string GetHtmlDocument();
    }
}
