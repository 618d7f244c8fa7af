/*
 * Stand-in for the Geckofx browser control (Gecko.Xpcom, Gecko.GeckoWebBrowser), which needs
 * Firefox's native engine. It runs no page and no script: it shows what it was last given, and
 * plays the map page's part of the contract by raising "onJSLoaded" after a page load and
 * "AddLineComplete" when the script call AddPlineEnd() comes in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// There is no engine to start.
    /// </summary>
    public static class Xpcom
    {
        public static void Initialize(string binDirectory)
        {
        }
    }

    public class GeckoWebBrowser : Control
    {
        private static readonly Regex ScriptCall = new Regex(@"^\s*([A-Za-z_$][A-Za-z0-9_$]*)\s*\(.*\)\s*;\s*$", RegexOptions.Singleline);
        private static readonly Regex Title = new Regex(@"<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        private Dictionary<string, List<Action<string>>> listeners = new Dictionary<string, List<Action<string>>>();
        private Timer loadTimer = new Timer();
        private string page = "";
        private string lastScript = "";
        private int plineCount;

        public GeckoWebBrowser()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            ForeColor = Color.Black;
            loadTimer.Interval = 100;
            loadTimer.Tick += new EventHandler(loadTimer_Tick);
        }

        /// <summary>
        /// The page address, or the page's title for loaded HTML.
        /// </summary>
        public string Page
        {
            get { return page; }
        }

        public string LastScript
        {
            get { return lastScript; }
        }

        public int AddPlineCount
        {
            get { return plineCount; }
        }

        public void AddMessageEventListener(string name, Action<string> handler)
        {
            List<Action<string>> list;
            if (!listeners.TryGetValue(name, out list))
            {
                list = new List<Action<string>>();
                listeners[name] = list;
            }
            list.Add(handler);
        }

        /// <summary>
        /// A script call such as "AnFlyTo(1, 2, 0);" is recorded, and AddPlineEnd() raises
        /// "AddLineComplete"; anything else is a page address, and its load raises "onJSLoaded".
        /// </summary>
        public void Navigate(string url)
        {
            url = url ?? "";
            Match m = ScriptCall.Match(url);
            if (m.Success)
            {
                lastScript = url.Trim();
                string function = m.Groups[1].Value;
                if (function == "ClearPline")
                {
                    plineCount = 0;
                }
                else if (function == "AddPline")
                {
                    plineCount++;
                }
                Invalidate();
                if (function == "AddPlineEnd")
                {
                    Raise("AddLineComplete");
                }
                return;
            }
            StartLoad(url);
        }

        public void LoadHtml(string html)
        {
            Match m = Title.Match(html ?? "");
            string title = m.Success ? m.Groups[1].Value.Trim() : "";
            StartLoad(title.Length > 0 ? title : "(html)");
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            string text = string.Format("Page: {0}\nScript: {1}\nAddPline calls: {2}", page, lastScript, plineCount);
            using (Brush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(text, Font, brush, new RectangleF(8, 8, Math.Max(1, ClientSize.Width - 16), Math.Max(1, ClientSize.Height - 16)));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                loadTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the new page with no script calls yet, and raises its load a moment later.
        /// </summary>
        private void StartLoad(string newPage)
        {
            page = newPage;
            lastScript = "";
            plineCount = 0;
            Invalidate();
            loadTimer.Stop();
            loadTimer.Start();
        }

        private void loadTimer_Tick(object sender, EventArgs e)
        {
            loadTimer.Stop();
            Raise("onJSLoaded");
        }

        private void Raise(string name)
        {
            List<Action<string>> list;
            if (!listeners.TryGetValue(name, out list))
            {
                return;
            }
            foreach (Action<string> handler in list.ToArray())
            {
                handler("");
            }
        }
    }
}
