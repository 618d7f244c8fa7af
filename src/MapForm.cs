/*
 * Hosts a Geckofx browser that shows the route map, loading a local HTML page or a generated
 * Yandex page depending on the UI culture. Callers set firstPoint and lineArray; when the page
 * reports its script loaded, the handler draws the line or clears points and then moves to
 * firstPoint. A finished line re-enables the main form's video list. Closing is cancelled, and
 * FormsControler is told the map is no longer shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;
using System.Threading;

namespace GPSPlayer
{
    [ComVisible(true)]
    public partial class MapForm : Form
    {
        public GPoint firstPoint;
        public List<GPoint> lineArray;

        /// <summary>
        /// Set to true only by the script-load handler; nothing here resets it.
        /// </summary>
        public bool isJSLoaded;
        public Browser browser;

        public MapForm()
        {
            browser = new Browser_Geckofx();

            InitializeComponent();

            this.Icon = ProjectConfig.instance.Icon;
        }

        private void MapForm_Load(object sender, EventArgs e)
        {
            browser.Dock = DockStyle.Fill;
            browser.Parent = this;
            // Handlers are attached before Navigate or LoadHtml, so the load notification already
            // has a receiver.
            browser.JSLoadEvent += new Browser.JSLoadHandler(browser_JSLoadEvent);
            browser.AddLineCompletedEvent += new Browser.AddLineCompletedHandler(browser_AddLineCompletedEvent);

            if (IsChinese())
            {
                browser.Navigate(new Uri(Path.GetFullPath("html/BaiduMap.htm"), UriKind.Absolute).AbsoluteUri);
            }
            else
            {
                browser.LoadHtml(new Map.Map_Yandex().GetHtmlDocument());
            }
        }

        private void browser_JSLoadEvent()
        {
            isJSLoaded = true;
            // A null list neither draws nor clears, while an empty list clears the points.
            if (lineArray != null)
            {
                if (lineArray.Count > 0)
                {
                    browser.AddPline(lineArray);
                }
                else
                {
                    browser.ClearPoints();
                }
            }
            browser.MoveAnFlyTo(firstPoint);
        }

        private void browser_AddLineCompletedEvent()
        {
            FormsControler.Instance.mainForm.VideoListEnable(true);
        }

        private void MapForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling keeps this form object alive instead of disposing it when the user closes
            // the window; a close for any other reason, such as the program's exit, goes ahead.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            FormsControler.Instance.isMapFormShow = false;
            FormsControler.Instance.ShowForm();
        }

        public static bool IsChinese()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // After walking to the neutral ancestor, the name is compared with zh-CHS, the
            // neutral parent of zh-CN.
            while (!culture.IsNeutralCulture)
                culture = culture.Parent;
            return (culture.Name == "zh-CHS");
        }

    }
}
