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
            double num = 0.0;
            double getterX = this.getGaussX(x1, y1);
            double num3 = this.getGaussY(x1, y1);
            double num4 = this.getGaussX(x2, y2);
            double num5 = this.getGaussY(x2, y2);
            double num6 = getterX - num4;
            num6 *= num6;
            double num7 = num3 - num5;
            num7 *= num7;
            num = Math.Sqrt(num6+num7);
            return num;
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
	/// A sine series in the scaled GaussX gives a footpoint latitude num3 in radians. A series in
	/// GaussY divided by the radius term num7 then gives the longitude offset in degrees, to which
	/// center_L is added.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getLong(double GaussX, double GaussY)
        {
            double num = this.dE1 * this.dE1;
            double num2 = this.dE2 * this.dE2;
            double num6 = 1.570460641219E-07 * GaussX;
            double num3 = num6 + (0.0025184647783 * Math.Sin(2.0 * num6)) + (3.6998873E-06 * Math.Sin(4.0 * num6)) + (7.4449E-09 * Math.Sin(6.0 * num6)) + (1.828E-11 * Math.Sin(8.0 * num6));
            double num4 = Math.Cos(num3);
            double num5 = Math.Sin(num3);
            // The cosine is negligible next to 1 only at a pole, where longitude is undefined and
            // 0 is returned. The check also keeps num4 from being a divisor there.
            if ((num4 + 1.0) == 1.0)
            {
                this.earth_Long = 0.0;
                return this.earth_Long;
            }
            double num7 = Math.Sqrt(1.0 - ((num * num5) * num5));
            num7 = this.dRa / num7;
            // num5 becomes the tangent of the footpoint latitude, and num8 the dE2 term scaled by
            // its cosine.
            num5 /= num4;
            double num8 = Math.Sqrt(num2) * num4;
            double num9 = GaussY / num7;
            double num10 = 1.0 - ((num9 * num9) * ((1.0 + (2.0 * (num5 * num5))) + (num8 * num8))) / 6.0;
            num10 += (Math.Pow(num9, 4.0) * ((((5.0 + (28.0 * (num5 * num5))) + (24.0 * Math.Pow(num5, 4.0))) + (6.0 * (num8 * num8))) + (8.0 * ((num8 * num8) * (num5 * num5))))) / 120.0;
            this.earth_Long = GaussY / (num7 * num4) * num10 * 180.0 / 3.14159265;
            this.earth_Long += this.center_L;
            return this.earth_Long;
        }
        
        /// <summary>
        /// Uses the same footpoint latitude as getLong and subtracts a series correction in
        /// GaussY/num7, then converts to degrees. center_L plays no part here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double getLat(double GaussX, double GaussY)
        {
            double num = this.dE1 * this.dE1;
            double num2 = this.dE2 * this.dE2;
            double num6 = 1.570460641219E-07 * GaussX;
            double num3 = num6 + (0.0025184647783 * Math.Sin(2.0 * num6)) + (3.6998873E-06 * Math.Sin(4.0 * num6)) + (7.4449E-09 * Math.Sin(6.0 * num6)) + (1.828E-11 * Math.Sin(8.0 * num6));
            double num4 = Math.Cos(num3);
            double num5 = Math.Sin(num3);
            if ((num4 + 1.0) == 1.0)
            {
                // At a pole, the sign of the sine chooses +90 or −90.
                if ((num5 + 1.0) > 1.0)
                {
                    this.earth_Lat = 90.0;
                }
                else
                {
                    this.earth_Lat = -90.0;
                }
                return this.earth_Lat;
            }
            double num7 = Math.Sqrt(1.0 - ((num * num5) * num5));
            num7 = this.dRa / num7;
            num5 /= num4;
            double num8 = Math.Sqrt(num2) * num4;
            double num9 = GaussY / num7;
            double num10 = 1.0 - (((num9 * num9) * (((5.0 + (3.0 * (num5 * num5))) + (num8 * num8)) - ((9.0 * (num5 * num5)) * (num8 * num8)))) / 12.0);
            num10 += (Math.Pow(num9, 4.0) * ((61.0 + (90.0 * (num5 * num5))) + (45.0 * Math.Pow(num5, 4.0)))) / 360.0;
            num10 = ((num10 * (num9 * num9)) * (1.0 + (num8 * num8))) * (num5 / 2.0);
            this.earth_Lat = (num3 - num10) * 180.0 / 3.14159265;
            return this.earth_Lat;
        }

	/// <summary>
	/// num8 is a sine series in latitude that gives the coordinate along the meridian. Even powers
	/// of the longitude offset from center_L are added to it. Directly on center_L the offset is
	/// zero, so the result equals num8.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getGaussX(double Long, double Lat)
        {
            double num = Long - this.center_L;
            double num2 = this.dE2 * this.dE2;
            // Converts both the latitude and the longitude offset from degrees to radians.
            Lat = (Lat * 3.141592654) / 180.0;
            num = (num * 3.141592654) / 180.0;
            double num3 = Math.Sin(Lat);
            double num4 = Math.Cos(Lat);
            double num5 = num3 * num3;
            double num6 = 1.0 - num5;
            // num7 is dRa·cosφ divided by the radius term, the scale for the terms that depend on
            // the offset.
            double num7 = (this.dRa * num4) / Math.Sqrt(1.0 - ((this.dE1 * this.dE1) * num5));
            double num8 = (((6.3675584971E+06 * Lat) - (16036.4803 * Math.Sin((double) (Lat * 2.0)))) + (16.8281 * Math.Sin((double) (Lat * 4.0)))) - (0.02198 * Math.Sin((double) (Lat * 6.0))) + (3.1E-05 * Math.Sin((double) (Lat * 8.0)));
            double num9 = num2 * num6;
            double num10 = (((5.0 * num6) - num5) + ((num9 * (9.0 + (4.0 * num9))) * num6)) + (((num * num) * ((61.0 * (num6 * num6)) - (num5 * ((58.0 * num6) - num5)))) / 30.0);
            this.gauss_X = ((num7 * (num * num)) * (num * num)) / 24.0 * num10;
            this.gauss_X = (((this.gauss_X * num3) + num8) + ((num7 * num3) * (num * num)) / 2.0);
            return this.gauss_X;
        }

	/// <summary>
	/// Returns num7 times the offset, plus a cubic correction. The result is odd in the offset:
	/// zero on center_L, and equal but opposite in sign on either side.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getGaussY(double Long, double Lat)
        {
            double num = Long - this.center_L;
            double num2 = this.dE2 * this.dE2;
            Lat = (Lat * 3.141592654) / 180.0;
            num = (num * 3.141592654) / 180.0;
            double num3 = Math.Sin(Lat);
            double num4 = Math.Cos(Lat);
            double num5 = num3 * num3;
            double num6 = 1.0 - num5;
            double num7 = (this.dRa * num4) / Math.Sqrt(1.0 - ((this.dE1 * this.dE1) * num5));
            double num8 = num2 * num6;
            double num9 = ((num6 - num5) + (num8 * num6)) + ((num * num) / 20.0) * (((5.0 * (num6 * num6)) - (num5 * (((18.0 + (58.0 * num8)) * num6) - num5))) + ((14.0 * num8) * (num6 * num6)));
            this.gauss_Y = ((num7 * num) * (num * num)) / 6.0 * num9;
            this.gauss_Y += num7 * num;
            return this.gauss_Y;
        }
    }
}
