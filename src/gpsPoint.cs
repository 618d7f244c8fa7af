/*
 * One recorded trip sample: position in degrees, time, speed and three g-sensor axis readings.
 */
using System;

namespace GPSPlayer
{
    public class GPSPoint
    {
        public double lon;
        public double lat;
        public double time;
        public double speed;

        /// <summary>
        /// Neither constructor sets these two fields, so they stay 0 until assigned.
        /// </summary>
        public double distFromSrc;
        public double distToDes;

        public short gsX, gsY, gsZ;


        public GPSPoint()
        {

        }

        /// <summary>
        /// The parameters take lat before lon, the reverse of the field order.
        /// </summary>
        public GPSPoint(double lat, double lon, double time,
            short gsx, short gsy, short gsz, double speed)
        {
            this.lon = lon;
            this.lat = lat;
            this.time = time;
            this.gsX = gsx;
            this.gsY = gsy;
            this.gsZ = gsz;
            this.speed = speed;
        }

        public bool equals(GPSPoint other)
        {
            // An exact double comparison of position only; time, speed and g-sensor values are
            // ignored.
            return other.lat == this.lat && other.lon == this.lon;
        }

        public double distance(GPSPoint other)
        {
            // Planar distance in raw degrees with no earth scaling: (0,0) to (3,4) gives 5.
            return Math.Sqrt((other.lon - lon) * (other.lon - lon) + (other.lat - lat) * (other.lat - lat));
        }

        /// <summary>
        /// Signs become hemisphere letters, and zero counts as E or N. Longitude comes first with
        /// six decimals in the current culture's format: lon -122.5, lat 37.25 gives
        /// W122.500000,N37.250000.
        /// </summary>
        public override string ToString()
        {
            if (lon >= 0)
            {
                if (lat >= 0)
                {
                    return string.Format("E{0:F6},N{1:F6}", lon, lat);
                }
                else
                {
                    return string.Format("E{0:F6},S{1:F6}", lon, -lat);
                }
            }
            else
            {
                if (lat >= 0)
                {
                    return string.Format("W{0:F6},N{1:F6}", -lon, lat);
                }
                else
                {
                    return string.Format("W{0:F6},S{1:F6}", -lon, -lat);
                }
            }
        }
    }
}
