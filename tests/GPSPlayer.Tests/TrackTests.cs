/*
 * Each test builds a small track with addPoint, whose first three arguments are latitude,
 * longitude and time and whose last is the speed. It then checks GPSTrack lookup by time and by
 * location against hand-worked numbers. Every lookup test also checks an empty track, which gives
 * -1 or false. The last test sets the thread culture and restores it, so later tests are not
 * affected.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace GPSPlayer.Tests
{
    /// <summary>
    /// The rules of GPSTrack, GeomTransform and GPSPoint that playback rests on.
    /// </summary>
    public class TrackTests
    {
        /// <summary>
        /// Points at times 0, 10 and 20 whose latitude is the time and longitude twice the time.
        /// </summary>
        private static GPSTrack Track()
        {
            GPSTrack track = new GPSTrack();
            for (int time = 0; time <= 20; time += 10)
            {
                track.addPoint(time, 2 * time, time, 0, 0, 0, 0);
            }
            return track;
        }

        [Theory]
        [InlineData(-5, 0)]
        [InlineData(10, 0)]
        [InlineData(15, 1)]
        [InlineData(25, 2)]
        public void GetIndex_GivesTheIndexBeforeTheFirstPointAtOrAfterTheTime(double time, int index)
        {
            // Time 15 lies after the point at 10 and before the one at 20, giving 1. Time 10 hits
            // a point exactly and gives the index before it, 0. Times outside the track clamp: -5
            // gives 0 and 25 gives the last index, 2.
            Assert.Equal(index, Track().getIndex(time));
            Assert.Equal(-1, new GPSTrack().getIndex(time));
        }

        [Theory]
        [InlineData(-5, 0, 0)]
        [InlineData(15, 15, 15)]
        [InlineData(25, 20, 20)]
        public void GetPointAtTime_InterpolatesInsideAndCopiesTheEndPointOutside(double time, double lat, double pointTime)
        {
            GPSPoint point = new GPSPoint();
            // At time 15, halfway from 10 to 20, the point is interpolated to lat 15, lon 30. At
            // -5 or 25 the first or last point is copied, and its own time of 0 or 20 comes with
            // it.
            Assert.True(Track().getPoint(time, point));
            Assert.Equal(lat, point.lat, 9);
            Assert.Equal(2 * lat, point.lon, 9);
            Assert.Equal(pointTime, point.time, 9);
            Assert.False(new GPSTrack().getPoint(time, point));
        }

        [Fact]
        public void GetPointAtTime_CachedSegmentFollowsPlaybackAndJumps()
        {
            GPSTrack track = new GPSTrack();
            for (int time = 0; time <= 40; time += 10)
            {
                track.addPoint(time, 0, time, 0, 0, 0, 0);
            }
            GPSPoint point = new GPSPoint();
            // Forward in the same and the next segment, then jumps back and forth.
            foreach (double time in new[] { 15, 18, 25, 35, 5, 12, 8, 39, 0.5 })
            {
                track.getPoint(time, point);
                Assert.Equal(time, point.lat, 9);
            }
        }

        [Theory]
        [InlineData(0.5, 1, 0, 1, 5)]
        [InlineData(1, 3, 1, 2, 15)]
        [InlineData(-1, -1, 0, 0, 0)]
        public void GetPointAtLocation_SnapsToTheNearestSpotOfTheRoute(double lat, double lon, double snapLat, double snapLon, double time)
        {
            // (0,0) at 0, (0,2) at 10, (2,2) at 20, as latitude and longitude.
            GPSTrack track = new GPSTrack();
            track.addPoint(0, 0, 0, 0, 0, 0, 0);
            track.addPoint(0, 2, 10, 0, 0, 0, 0);
            track.addPoint(2, 2, 20, 0, 0, 0, 0);
            GPSPoint point = new GPSPoint();

            // Lat 0.5, lon 1 falls nearest (0,1), halfway along the first leg at time 5. Lat 1,
            // lon 3 snaps to (1,2), halfway up the second leg at time 15. Lat -1, lon -1 lies
            // before the start, so it snaps to (0,0) at time 0.
            Assert.True(track.getPoint(lat, lon, point));
            Assert.Equal(snapLat, point.lat, 9);
            Assert.Equal(snapLon, point.lon, 9);
            Assert.Equal(time, point.time, 9);
            Assert.False(new GPSTrack().getPoint(lat, lon, point));
        }

        [Theory]
        [InlineData(1, 1, 1, 1, 0, 5)]
        [InlineData(-1, 0, 1, 0, 0, 0)]
        [InlineData(5, 4, 5, 2, 0, 10)]
        public void DistancePointLine_MeasuresToTheSegmentAndGivesTheClosestPoint(double lon, double lat, double distance, double resLon, double resLat, double resTime)
        {
            GPSPoint a = new GPSPoint(0, 0, 0, 0, 0, 0, 0);
            GPSPoint b = new GPSPoint(0, 2, 10, 0, 0, 0, 0);
            GPSPoint p = new GPSPoint(lat, lon, 0, 0, 0, 0, 0);
            GPSPoint res = new GPSPoint();

            // The distance is in plain degrees, not metres. (lat 1, lon 1) drops straight onto the
            // segment at lon 1, a distance of 1, at time 5. Lon -1 lies beyond a and clamps to it,
            // at time 0. (lat 4, lon 5) clamps to b at lon 2, a distance of sqrt(3²+4²)=5, at time
            // 10.
            Assert.Equal(distance, GPSTrack.distancePointLine(p, a, b, res), 9);
            Assert.Equal(new[] { resLon, resLat, resTime }, new[] { res.lon, res.lat, res.time });
        }

        [Fact]
        public void GetPointAtLocation_NearestToARepeatedPointSnapsToIt()
        {
            // (1,1) twice, then (1,3); the location lies beyond the repeated point.
            GPSTrack track = new GPSTrack();
            track.addPoint(1, 1, 0, 0, 0, 0, 0);
            track.addPoint(1, 1, 10, 0, 0, 0, 0);
            track.addPoint(1, 3, 20, 0, 0, 0, 0);
            GPSPoint point = new GPSPoint();

            // The first leg has zero length. The nearest spot is (1,1), and the time reported is
            // the earlier of the two copies, 0.
            Assert.True(track.getPoint(1, -2, point));
            Assert.Equal(new double[] { 1, 1, 0 }, new[] { point.lat, point.lon, point.time });
        }

        [Fact]
        public void BuildSpeed_SumsDistancesAndFindsSpeeds()
        {
            // One degree north along the meridian, then one degree east at latitude 1, in an hour.
            GPSTrack track = new GPSTrack();
            track.addPoint(0, 0, 0, 0, 0, 0, 20);
            track.addPoint(1, 0, 1800000, 0, 0, 0, 5);
            track.addPoint(1, 1, 3600000, 0, 0, 0, 10);
            // The times are milliseconds, so the track lasts one hour.
            track.buildSpeed();

            GPSPoint middle = (GPSPoint)track.pointArray[1];
            // One degree of meridian at the equator is about 110,576 m, matching the first
            // distance case below. One degree east at latitude 1 is about 111,300 m.
            Assert.InRange(middle.distFromSrc, 110570, 110585);
            Assert.InRange(track.getTotalDist() - middle.distFromSrc, 111290, 111320);
            Assert.Equal(track.getTotalDist() - middle.distFromSrc, middle.distToDes, 6);
            Assert.Equal(track.getTotalDist(), ((GPSPoint)track.pointArray[0]).distToDes, 6);
            // Over exactly one hour, the speed in km/h equals the total metres divided by 1000.
            Assert.Equal(track.getTotalDist() / 1000, track.getAvgSpeed(), 6);
            // The minimum and maximum come from the points' last addPoint argument.
            Assert.Equal(new double[] { 5, 20 }, new[] { track.getMinSpeed(), track.getMaxSpeed() });
        }

        /// <summary>
        /// Arcs of the Krasovsky ellipsoid: along meridians, along a parallel, and a long stretch
        /// of the equator that stays this close only when projected about the mean longitude.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, 1, 110576)]
        [InlineData(30, 45, 30, 46, 111143)]
        [InlineData(20, 60, 21, 60, 55801)]
        [InlineData(0, 0, 6, 0, 667928)]
        public void GetDistance_GivesMetresOnTheEarth(double lon1, double lat1, double lon2, double lat2, double metres)
        {
            GeomTransform transform = new GeomTransform();
            // The tolerance is 0.1%, checked in both directions. One degree of longitude at
            // latitude 60 is about half that at the equator. Six degrees of equator is about 6 ×
            // 111,321 m.
            Assert.InRange(transform.getDistance(lon1, lat1, lon2, lat2), metres * 0.999, metres * 1.001);
            Assert.InRange(transform.getDistance(lon2, lat2, lon1, lat1), metres * 0.999, metres * 1.001);
        }

        [Theory]
        [InlineData(-122.5, 37.25, "W122.500000,N37.250000")]
        [InlineData(0, 0, "E0.000000,N0.000000")]
        [InlineData(151.2, -33.5, "E151.200000,S33.500000")]
        [InlineData(-1.5, -2.25, "W1.500000,S2.250000")]
        public void GPSPointText_HemisphereLettersAndSixDecimals(double lon, double lat, string text)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The en-US culture makes the decimal separator a point. The finally block gives the
            // test thread back its own culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The text is longitude then latitude, each as a hemisphere letter and a
                // magnitude. Zero counts as E and N.
                Assert.Equal(text, new GPSPoint(lat, lon, 0, 0, 0, 0, 0).ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
