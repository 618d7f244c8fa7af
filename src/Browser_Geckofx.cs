/*
 * Hosts a Gecko web view inside a Browser control and drives a map page in it by handing script
 * calls, built as strings, to the view's Navigate method. Navigate and LoadHtml register two
 * message listeners before loading, so the page's "onJSLoaded" and "AddLineComplete" messages
 * reach the inherited JSLoad and AddLineCompleted. The map methods only send calls to page
 * functions, so that page must define them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace GPSPlayer
{
    class Browser_Geckofx : Browser
    {
        /// <summary>
        /// Static, so XPCOM is initialized once per process, and later instances skip it.
        /// </summary>
        static bool isInit = false;
        Gecko.GeckoWebBrowser webBrowser;
        public Browser_Geckofx()
        {            
            webBrowser = new Gecko.GeckoWebBrowser();
            if (!isInit)
            {
                // Loads the engine from the GeckofxBin folder beside the executable; this has to
                // happen before the view loads anything.
                Gecko.Xpcom.Initialize(Application.StartupPath + @"\GeckofxBin");
                isInit = true;
            }
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.Parent = this;
        }

        public override void Navigate(string url)
        {
            // Listeners are added before navigation so that messages the page posts while it loads
            // are caught.
            webBrowser.AddMessageEventListener("onJSLoaded", onJSLoaded);
            webBrowser.AddMessageEventListener("AddLineComplete", AddLineComplete);
            webBrowser.Navigate(url);
        }

        public override void LoadHtml(string htmlDocument)
        {
            webBrowser.AddMessageEventListener("onJSLoaded", onJSLoaded);
            webBrowser.AddMessageEventListener("AddLineComplete", AddLineComplete);
            webBrowser.LoadHtml(htmlDocument);
        }

        public override void MoveAnFlyTo(GPoint point)
        {
            if (point == null)
            {
                return;
            }
            string code = string.Format("AnFlyTo({0}, {1}, {2});", point.latitude, point.longitude, 0);
            webBrowser.Navigate(code);

            code = string.Format("setMoveCenter('{0}','{1}','{2}');", point.latitude, point.longitude, 0);
            webBrowser.Navigate(code);
        }


        public override void MoveAndCenter(GPSPoint point)
        {
            string code = string.Format("AnFlyTo({0}, {1}, {2});", 
                point.lat.ToString(CultureInfo.InvariantCulture),
                point.lon.ToString(CultureInfo.InvariantCulture),
                ((int)(point.time / 1000d)).ToString(CultureInfo.InvariantCulture));
            webBrowser.Navigate(code);
        }

        public override void ClearPoints()
        {
            string code = "ClearPline();";
            webBrowser.Navigate(code);
        }

        /// <summary>
        /// Rebuilds the line from lst alone, sending points in list order; an empty list still
        /// clears the line and sends the end call.
        /// </summary>
        public override void AddPline(List<GPoint> lst)
        {
            //先清除
            string code = "ClearPline();";
            webBrowser.Navigate(code);

            //添加
            foreach (var p in lst)
            {
                code = string.Format("AddPline('{0}','{1}');", p.latitude, p.longitude);
                webBrowser.Navigate(code);
            }
            //添加结束
            code = "AddPlineEnd();";
            webBrowser.Navigate(code);
        }

        void onJSLoaded(string s)
        {
            JSLoad();
        }

        void AddLineComplete(string s)
        {
            AddLineCompleted();
        }
    }
}
