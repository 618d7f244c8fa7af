/*
 * The fixes that ES_GR_GetGPSInfos in GPSReader.dll reads from a video file: one record a fix,
 * with the hemisphere letters apart from the positive latitude and longitude in degrees, the speed
 * in km/h and the G-sensor axes in g.
 */
using System.Runtime.InteropServices;

namespace GPSPlayer
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ES_GR_GPSInfo
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public int second;
        public char ns;
        public char ew;
        public double lat;
        public double lon;
        public double speed;
        public double x;
        public double y;
        public double z;
    }

    /// <summary>
    /// Room for an hour at one fix a second; the reader's count tells how many are filled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ES_GR_GPSInfos
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3600)]
        public ES_GR_GPSInfo[] infos;
    }
}
