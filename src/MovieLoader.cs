/*
 * The video list: an ArrayList of MovieInfo read from config.xml in the data folder, whose
 * /root/Node elements name each video by their title attribute. refresh rebuilds the items and
 * the list box's items in file order.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace GPSPlayer
{
    public class MovieLoader : ArrayList
    {
        private ListBox listBox;
        private string basedir;

        public MovieLoader(ListBox listBox, string basedir)
        {
            this.listBox = listBox;
            this.basedir = basedir;
        }

        /// <summary>
        /// The index follows the video it pointed at when that video is still listed; when it is
        /// gone the index is left as it is for the caller to adjust.
        /// </summary>
        public void refresh(ref int curSelVideoIndex)
        {
            string curFile = null;
            if (curSelVideoIndex >= 0 && curSelVideoIndex < Count)
                curFile = ((MovieInfo)this[curSelVideoIndex]).filename;

            Clear();
            listBox.Items.Clear();
            string filepath = basedir + "/config.xml";
            if (File.Exists(filepath))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(filepath);
                foreach (XmlNode node in doc.SelectNodes("/root/Node"))
                {
                    XmlAttribute attr = node.Attributes["title"];
                    if (attr == null)
                        continue;
                    if (attr.Value == curFile)
                        curSelVideoIndex = Count;
                    Add(new MovieInfo(attr.Value));
                    listBox.Items.Add(Path.GetFileName(attr.Value));
                }
            }
        }
    }

    public class MovieInfo
    {
        public string filename;
        public string dir;
        /// <summary>
        /// The file's last write time, or new DateTime(0) when the file is missing.
        /// </summary>
        public DateTime date;

        public MovieInfo(string filename)
        {
            this.filename = filename;
            dir = Path.GetDirectoryName(filename);
            date = File.Exists(filename) ? File.GetLastWriteTime(filename) : new DateTime(0);
        }
    }
}
