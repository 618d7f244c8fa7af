/*
 * Converts longitude and latitude in degrees into plane coordinates around a central meridian
 * using series formulas, and converts back again. This lets distances be measured as straight
 * lines. center_L is shared state: getGaussX and getGaussY measure longitude from it, and getLong
 * adds it back, so setCenterL must come first and keep the same value for a round trip.
 * getDistance sets center_L itself, to the midpoint of its two longitudes, which also affects
 * later direct calls. Each method keeps its last result in a matching field.
 */
namespace GPSPlayer
{
    using System;
    using System.Runtime.CompilerServices;

    internal class GeomTransform
    {
        private double gauss_X;
        private double gauss_Y;
        private double earth_Long;
        private double earth_Lat;
        private double center_L;
        /// <summary>
        /// dRa scales every length, and dE1 enters the radius term √(1 − dE1²·sin²φ). dE2² scales
        /// the cos² correction terms.
        /// </summary>
        private double dRa;
        private double dE1;
        private double dE2;

        /// <summary>
        /// Projects both points about their mean longitude and returns the Euclidean distance
        /// between the plane coordinates. For example, longitudes 10 and 12 project about meridian
        /// 11 at equal offsets on either side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double getDistance(double x1, double y1, double x2, double y2)
        {
            this.setCenterL((x1 + x2) / 2.0);
            double gaussX1 = this.getGaussX(x1, y1);
            double gaussY1 = this.getGaussY(x1, y1);
            double gaussX2 = this.getGaussX(x2, y2);
            double gaussY2 = this.getGaussY(x2, y2);
            double dx = gaussX1 - gaussX2;
            dx *= dx;
            double dy = gaussY1 - gaussY2;
            dy *= dy;
            return Math.Sqrt(dx+dy);
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
        public GeomTransform()
        {
            this.dRa = 6378245.0;
            this.dE1 = 0.081813332;
            this.dE2 = 0.08208852;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setCenterL(double centerL)
        {
            this.center_L = centerL;
        }

	/// <summary>
	/// A sine series in the scaled GaussX gives the footpoint latitude footLat in radians. A series
	/// in GaussY divided by the radius term then gives the longitude offset in degrees, to which
	/// center_L is added.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getLong(double GaussX, double GaussY)
        {
            double e1Sq = this.dE1 * this.dE1;
            double e2Sq = this.dE2 * this.dE2;
            double scaledX = 1.570460641219E-07 * GaussX;
            double footLat = scaledX + (0.0025184647783 * Math.Sin(2.0 * scaledX)) + (3.6998873E-06 * Math.Sin(4.0 * scaledX)) + (7.4449E-09 * Math.Sin(6.0 * scaledX)) + (1.828E-11 * Math.Sin(8.0 * scaledX));
            double cosFoot = Math.Cos(footLat);
            double sinFoot = Math.Sin(footLat);
            // The cosine is negligible next to 1 only at a pole, where longitude is undefined and
            // 0 is returned. The check also keeps cosFoot from being a divisor there.
            if ((cosFoot + 1.0) == 1.0)
            {
                this.earth_Long = 0.0;
                return this.earth_Long;
            }
            double radius = this.dRa / Math.Sqrt(1.0 - ((e1Sq * sinFoot) * sinFoot));
            // tanFoot is the tangent of the footpoint latitude, and eta the dE2 term scaled by
            // its cosine.
            double tanFoot = sinFoot / cosFoot;
            double eta = Math.Sqrt(e2Sq) * cosFoot;
            double yRatio = GaussY / radius;
            double series = 1.0 - ((yRatio * yRatio) * ((1.0 + (2.0 * (tanFoot * tanFoot))) + (eta * eta))) / 6.0;
            series += (Math.Pow(yRatio, 4.0) * ((((5.0 + (28.0 * (tanFoot * tanFoot))) + (24.0 * Math.Pow(tanFoot, 4.0))) + (6.0 * (eta * eta))) + (8.0 * ((eta * eta) * (tanFoot * tanFoot))))) / 120.0;
            this.earth_Long = GaussY / (radius * cosFoot) * series * 180.0 / 3.14159265;
            this.earth_Long += this.center_L;
            return this.earth_Long;
        }
        
        /// <summary>
        /// Uses the same footpoint latitude as getLong and subtracts a series correction in
        /// GaussY/radius, then converts to degrees. center_L plays no part here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double getLat(double GaussX, double GaussY)
        {
            double e1Sq = this.dE1 * this.dE1;
            double e2Sq = this.dE2 * this.dE2;
            double scaledX = 1.570460641219E-07 * GaussX;
            double footLat = scaledX + (0.0025184647783 * Math.Sin(2.0 * scaledX)) + (3.6998873E-06 * Math.Sin(4.0 * scaledX)) + (7.4449E-09 * Math.Sin(6.0 * scaledX)) + (1.828E-11 * Math.Sin(8.0 * scaledX));
            double cosFoot = Math.Cos(footLat);
            double sinFoot = Math.Sin(footLat);
            if ((cosFoot + 1.0) == 1.0)
            {
                // At a pole, the sign of the sine chooses +90 or −90.
                if ((sinFoot + 1.0) > 1.0)
                {
                    this.earth_Lat = 90.0;
                }
                else
                {
                    this.earth_Lat = -90.0;
                }
                return this.earth_Lat;
            }
            double radius = this.dRa / Math.Sqrt(1.0 - ((e1Sq * sinFoot) * sinFoot));
            double tanFoot = sinFoot / cosFoot;
            double eta = Math.Sqrt(e2Sq) * cosFoot;
            double yRatio = GaussY / radius;
            double series = 1.0 - (((yRatio * yRatio) * (((5.0 + (3.0 * (tanFoot * tanFoot))) + (eta * eta)) - ((9.0 * (tanFoot * tanFoot)) * (eta * eta)))) / 12.0);
            series += (Math.Pow(yRatio, 4.0) * ((61.0 + (90.0 * (tanFoot * tanFoot))) + (45.0 * Math.Pow(tanFoot, 4.0)))) / 360.0;
            series = ((series * (yRatio * yRatio)) * (1.0 + (eta * eta))) * (tanFoot / 2.0);
            this.earth_Lat = (footLat - series) * 180.0 / 3.14159265;
            return this.earth_Lat;
        }

	/// <summary>
	/// meridianArc is a sine series in latitude that gives the coordinate along the meridian. Even
	/// powers of the longitude offset from center_L are added to it. Directly on center_L the offset
	/// is zero, so the result equals meridianArc.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getGaussX(double Long, double Lat)
        {
            double dLong = Long - this.center_L;
            double e2Sq = this.dE2 * this.dE2;
            // Converts both the latitude and the longitude offset from degrees to radians.
            Lat = (Lat * 3.141592654) / 180.0;
            dLong = (dLong * 3.141592654) / 180.0;
            double sinLat = Math.Sin(Lat);
            double cosLat = Math.Cos(Lat);
            double sinLatSq = sinLat * sinLat;
            double cosLatSq = 1.0 - sinLatSq;
            // radiusCos is dRa·cosφ divided by the radius term, the scale for the terms that depend
            // on the offset.
            double radiusCos = (this.dRa * cosLat) / Math.Sqrt(1.0 - ((this.dE1 * this.dE1) * sinLatSq));
            double meridianArc = (((6.3675584971E+06 * Lat) - (16036.4803 * Math.Sin(Lat * 2.0))) + (16.8281 * Math.Sin(Lat * 4.0))) - (0.02198 * Math.Sin(Lat * 6.0)) + (3.1E-05 * Math.Sin(Lat * 8.0));
            double etaSq = e2Sq * cosLatSq;
            double series = (((5.0 * cosLatSq) - sinLatSq) + ((etaSq * (9.0 + (4.0 * etaSq))) * cosLatSq)) + (((dLong * dLong) * ((61.0 * (cosLatSq * cosLatSq)) - (sinLatSq * ((58.0 * cosLatSq) - sinLatSq)))) / 30.0);
            this.gauss_X = ((radiusCos * (dLong * dLong)) * (dLong * dLong)) / 24.0 * series;
            this.gauss_X = (((this.gauss_X * sinLat) + meridianArc) + ((radiusCos * sinLat) * (dLong * dLong)) / 2.0);
            return this.gauss_X;
        }

	/// <summary>
	/// Returns radiusCos times the offset, plus a cubic correction. The result is odd in the
	/// offset: zero on center_L, and equal but opposite in sign on either side.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getGaussY(double Long, double Lat)
        {
            double dLong = Long - this.center_L;
            double e2Sq = this.dE2 * this.dE2;
            Lat = (Lat * 3.141592654) / 180.0;
            dLong = (dLong * 3.141592654) / 180.0;
            double sinLat = Math.Sin(Lat);
            double cosLat = Math.Cos(Lat);
            double sinLatSq = sinLat * sinLat;
            double cosLatSq = 1.0 - sinLatSq;
            double radiusCos = (this.dRa * cosLat) / Math.Sqrt(1.0 - ((this.dE1 * this.dE1) * sinLatSq));
            double etaSq = e2Sq * cosLatSq;
            double series = ((cosLatSq - sinLatSq) + (etaSq * cosLatSq)) + ((dLong * dLong) / 20.0) * (((5.0 * (cosLatSq * cosLatSq)) - (sinLatSq * (((18.0 + (58.0 * etaSq)) * cosLatSq) - sinLatSq))) + ((14.0 * etaSq) * (cosLatSq * cosLatSq)));
            this.gauss_Y = ((radiusCos * dLong) * (dLong * dLong)) / 6.0 * series;
            this.gauss_Y += radiusCos * dLong;
            return this.gauss_Y;
        }
    }
}
