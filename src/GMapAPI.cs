/*
 * Controls the map page in a WebBrowser by calling script functions named
 * MapStrings.strClearRoute, MapStrings.strAddRoute and MapStrings.strFinishRoute in the browser's
 * current document.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GPSPlayer
{
    public class GMapAPI
    {
        private WebBrowser webBrowser;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GMapAPI(WebBrowser web)
        {
            webBrowser = web;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void clearPoints()
        {
            webBrowser.Document.InvokeScript(MapStrings.strClearRoute);
        }

        /// <summary>
        /// Calls the clear function first, then sends each point as latitude and longitude in list
        /// order. The finishing function is called once, after the last point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void addPline(List<GPoint> lst)
        {
            webBrowser.Document.InvokeScript(MapStrings.strClearRoute);
            foreach (GPoint p in lst)
            {
                webBrowser.Document.InvokeScript(MapStrings.strAddRoute, new object[] { p.latitude, p.longitude });
            }
            webBrowser.Document.InvokeScript(MapStrings.strFinishRoute);
        }
    }
}
