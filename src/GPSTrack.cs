/*
 * Stores a recorded route as a time-ordered list of points and answers playback queries on it.
 * Points are appended with addPoint, and every time scan assumes their times ascend in list order.
 * getIndex and getPoint(time) find the segment that brackets a time, and getPoint interpolates
 * along it. lastSegIndex remembers the last segment used, so steady forward playback skips the
 * full scan. getPoint(lat, lon) snaps a location onto the nearest spot of the polyline. buildSpeed
 * must run after all points are added: it fills the distance and speed figures the getters return,
 * and stamps each point with its distance from the start and to the end.
 */
namespace GPSPlayer {
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    internal class GPSTrack
    {
        /// <summary>
        /// totalDist and the three speed fields are set only by buildSpeed and keep their default
        /// of zero until it has run.
        /// </summary>
        private double totalDist;
	private double maxSpeed;
        private double minSpeed;
        private double avgSpeed;
        /// <summary>
        /// End index of the segment last used by getPoint(time). Its starting value of zero fails
        /// the cache test, so the first call always scans.
        /// </summary>
        private int lastSegIndex;
        private DateTime startTime;
        private GeomTransform distTransformer;
        /// <summary>
        /// Every read casts items to GPSPoint, so only GPSPoint objects may be added, in ascending
        /// time order.
        /// </summary>
        public ArrayList pointArray;

	[MethodImpl(MethodImplOptions.NoInlining)]
        public void addPoint(double lat, double lon, double time, short gsx, short gsy, short gsz, double speed)
        {
            this.pointArray.Add(new GPSPoint(lat, lon, time, gsx, gsy, gsz, speed));
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
        public void setStartTime(DateTime time)
        {
            this.startTime = time;
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime getStartTime()
        {
            return this.startTime;
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
        public bool isEmpty()
        {
            return (this.pointArray.Count <= 0);
        }

	/// <summary>
	/// Finds the first point whose time is at or after the argument and returns the index before
	/// it. With times 0, 10 and 20, time 15 gives 1 and time 10 gives 0. Times up to the first
	/// point give 0, times past the end give the last index, and an empty list gives -1.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public int getIndex(double time)
        {
            for (int i = 0; i < this.pointArray.Count; i++)
            {
                GPSPoint point = (GPSPoint) this.pointArray[i];
                if (point.time >= time)
                {
                    if (i == 0)
                    {
                        return i;
                    }
                    return (i - 1);
                }
            }
            return (this.pointArray.Count - 1);
        }

	/// <summary>
	/// Writes the position at time into the supplied point and returns false only for an empty
	/// track. Outside the recorded span it copies the first or last point, including that point's
	/// own time.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public bool getPoint(double time, GPSPoint point)
        {
            if (this.pointArray.Count <= 0)
            {
                return false;
            }
            // The cached segment needs a point on each side, so this path runs only for 1 ≤
            // lastSegIndex ≤ Count−2. It tries the cached segment, then the next one.
            if ((0 < this.lastSegIndex) && (this.lastSegIndex < (this.pointArray.Count - 1)))
            {
                GPSPoint segStart = (GPSPoint) this.pointArray[this.lastSegIndex - 1];
                GPSPoint segEnd = (GPSPoint) this.pointArray[this.lastSegIndex];
                GPSPoint nextEnd = (GPSPoint) this.pointArray[this.lastSegIndex + 1];
                if ((segEnd.time >= time) && (segStart.time < time))
                {
                    point.lon = segStart.lon + (((segEnd.lon - segStart.lon) * (time - segStart.time)) / (segEnd.time - segStart.time));
                    point.lat = segStart.lat + (((segEnd.lat - segStart.lat) * (time - segStart.time)) / (segEnd.time - segStart.time));
                    point.time = time;
                    return true;
                }
                // Time has moved into the following segment, so the cache advances by one to
                // follow playback.
                if ((nextEnd.time >= time) && (segEnd.time < time))
                {
                    point.lon = segEnd.lon + (((nextEnd.lon - segEnd.lon) * (time - segEnd.time)) / (nextEnd.time - segEnd.time));
                    point.lat = segEnd.lat + (((nextEnd.lat - segEnd.lat) * (time - segEnd.time)) / (nextEnd.time - segEnd.time));
                    point.time = time;
                    this.lastSegIndex++;
                    return true;
                }
            }
            for (int i = 0; i < this.pointArray.Count; i++)
            {
                GPSPoint after = (GPSPoint) this.pointArray[i];
                if (after.time >= time)
                {
                    if (i == 0)
                    {
                        point.lon = after.lon;
                        point.lat = after.lat;
                        point.time = after.time;
                        return true;
                    }
                    GPSPoint before = (GPSPoint) this.pointArray[i - 1];
                    // Interpolates by the fraction of elapsed time. With neighbours at times 10
                    // and 20 and latitudes 10 and 20, time 15 gives 10 + 10·5/10 = 15.
                    point.lon = before.lon + (((after.lon - before.lon) * (time - before.time)) / (after.time - before.time));
                    point.lat = before.lat + (((after.lat - before.lat) * (time - before.time)) / (after.time - before.time));
                    point.time = time;
                    // i is at least 1 here, so the cached segment always has a start point.
                    this.lastSegIndex = i;
                    return true;
                }
            }
            GPSPoint last = (GPSPoint) this.pointArray[this.pointArray.Count - 1];
            point.lon = last.lon;
            point.lat = last.lat;
            point.time = last.time;
            return true;
        }

	/// <summary>
	/// Tests every segment with distancePointLine in raw longitude–latitude units and keeps the
	/// closest. The result's time is interpolated along the winning segment. res is reused on each
	/// pass, and it is copied into point only when a segment beats the best so far. A track of one
	/// point has no segment, so that point is taken as a segment from itself to itself.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public bool getPoint(double lat, double lon, GPSPoint point)
        {
            if (this.pointArray.Count <= 0)
            {
                return false;
            }
            GPSPoint p = new GPSPoint();
            p.lon = lon;
            p.lat = lat;
            // Starts at double.MaxValue, so any finite distance from the first segment replaces
            // it.
            double minDist = double.MaxValue;
            GPSPoint res = new GPSPoint();
            if (this.pointArray.Count == 1)
            {
                distancePointLine(p, (GPSPoint) this.pointArray[0], (GPSPoint) this.pointArray[0], point);
            }
            for (int i = 1; i < this.pointArray.Count; i++)
            {
                double dist = distancePointLine(p, (GPSPoint) this.pointArray[i - 1], (GPSPoint) this.pointArray[i], res);
                if (dist < minDist)
                {
                    minDist = dist;
                    point.lon = res.lon;
                    point.lat = res.lat;
                    point.time = res.time;
                }
            }

            return true;
        }

	/// <summary>
	/// The first pass takes the minimum and maximum of the stored point speeds. It also sums
	/// segment lengths into totalDist and stamps each point's running total. The second pass needs
	/// the finished total to set distToDes. getDistance receives longitude before latitude.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public void buildSpeed()
        {
            if (this.pointArray.Count > 0)
            {
                int i;
                GPSPoint item;
                GPSPoint first = (GPSPoint) this.pointArray[0];
                this.maxSpeed = first.speed;
                this.totalDist = 0.0;
                this.minSpeed = first.speed;
                for (i = 1; i < this.pointArray.Count; i++)
                {
                    item = (GPSPoint) this.pointArray[i];
                    GPSPoint prev = (GPSPoint) this.pointArray[i - 1];
                    if (this.maxSpeed < item.speed)
                    {
                        this.maxSpeed = item.speed;
                    }
                    if (this.minSpeed > item.speed)
                    {
                        this.minSpeed = item.speed;
                    }
                    this.totalDist += this.distTransformer.getDistance(item.lon, item.lat, prev.lon, prev.lat);
                    item.distFromSrc = this.totalDist;
                }
                for (i = 0; i < this.pointArray.Count; i++)
                {
                    item = (GPSPoint) this.pointArray[i];
                    item.distToDes = this.totalDist - item.distFromSrc;
                }
                GPSPoint last = (GPSPoint) this.pointArray[this.pointArray.Count - 1];
                // Divides total distance times 3600 by the time between the first and last point.
                // For example, 5 over times 0 and 1800 gives 5·3600/1800 = 10. Without such a
                // time span, as with a single point, the average is zero.
                this.avgSpeed = (last.time > first.time) ? (this.totalDist * 3600.0) / (last.time - first.time) : 0.0;
            }
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getMaxSpeed()
        {
            return this.maxSpeed;
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getMinSpeed()
        {
            return this.minSpeed;
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getAvgSpeed()
        {
            return this.avgSpeed;
        }

	[MethodImpl(MethodImplOptions.NoInlining)]
        public double getTotalDist()
        {
            return this.totalDist;
        }

	/// <summary>
	/// Returns the distance from p to segment AB in plain longitude–latitude coordinates. It writes
	/// the closest point into res, with the time interpolated. When A equals B, res is A.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public static double distancePointLine(GPSPoint p, GPSPoint A, GPSPoint B, GPSPoint res)
        {
            // t is the projection parameter (p−A)·(B−A)/|B−A|². When t ≤ 0 the result clamps to A,
            // and when t ≥ 1 it clamps to B. When A equals B, t is not defined and the result is A.
            double t = (((p.lon - A.lon) * (B.lon - A.lon)) + ((p.lat - A.lat) * (B.lat - A.lat))) / (((B.lon - A.lon) * (B.lon - A.lon)) + ((B.lat - A.lat) * (B.lat - A.lat)));
            if (A.equals(B) || t <= 0.0)
            {
                res.lon = A.lon;
                res.lat = A.lat;
                res.time = A.time;
                return p.distance(A);
            }
            if (t >= 1.0)
            {
                res.lon = B.lon;
                res.lat = B.lat;
                res.time = B.time;
                return p.distance(B);
            }
            res.lon = A.lon + (t * (B.lon - A.lon));
            res.lat = A.lat + (t * (B.lat - A.lat));
            res.time = A.time + (t * (B.time - A.time));
            // cross is the cross product over |B−A|², so |cross|·|B−A| is the perpendicular
            // distance. For A=(0,0), B=(2,0) and p=(1,1): t=0.5, res=(1,0), cross=−0.5, distance
            // 0.5·2=1.
            double cross = (((A.lat - p.lat) * (B.lon - A.lon)) - ((A.lon - p.lon) * (B.lat - A.lat))) / (((B.lon - A.lon) * (B.lon - A.lon)) + ((B.lat - A.lat) * (B.lat - A.lat)));
            return (Math.Abs(cross) * Math.Sqrt(((B.lon - A.lon) * (B.lon - A.lon)) + ((B.lat - A.lat) * (B.lat - A.lat))));
        }

	/// <summary>
	/// Starts with an empty list, a zero start time and a GeomTransform of its own, which
	/// buildSpeed uses.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
        public GPSTrack()
        {
            this.startTime = new DateTime(0L);
            this.distTransformer = new GeomTransform();
            this.pointArray = new ArrayList();
        }
    }
}
