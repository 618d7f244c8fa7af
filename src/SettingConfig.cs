/*
 * A lazily created singleton keeps the picture folder and language as value attributes under a
 * Setting root in Config.xml beside the executable. Nothing is cached: every property get or set
 * loads the file, and a set saves it straight back. If the file is missing at construction, or any
 * read or write throws, a default file is written and the operation is retried, which replaces all
 * stored values.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace GPSPlayer
{
    public class SettingConfig
    {
        public static SettingConfig _instance;

        public static SettingConfig instance
        {
            get
            {
                // The first access creates the instance, and with it the config file if that file
                // does not exist yet.
                if (_instance == null)
                {
                    _instance = new SettingConfig();
                }
                return _instance;
            }
        }

        private string xmlPath;

        private SettingConfig()
        {
            xmlPath = Path.GetFullPath(Application.StartupPath + "/Config.xml");
            if (!File.Exists(xmlPath))
            {
                CreateConfig(xmlPath);
            }
        }


        public string PicPath
        {
            get { return GetPicPath(); }
            set { SetPicPath(value); }
        }

        public string Language
        {
            get { return GetLanguage(); }
            set { SetLanguage(value); }
        }

        /// <summary>
        /// Writes a Setting root whose PicPath is the user's Personal folder path plus the Company
        /// value and a hyphen, with an empty Language; Save replaces any existing file.
        /// </summary>
        private void CreateConfig(string path)
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);

            doc.AppendChild(xmldecl);
            XmlElement root = doc.CreateElement("Setting");
            doc.AppendChild(root);

            //默认保存图片的路径
            string picPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/" + ProjectConfig.instance.Company + "-";

            XmlElement nodePicPath = doc.CreateElement("PicPath");
            nodePicPath.SetAttribute("value", picPath);

            XmlElement nodeLanguage = doc.CreateElement("Language");
            nodeLanguage.SetAttribute("value", "");

            root.AppendChild(nodePicPath);
            root.AppendChild(nodeLanguage);

            doc.Save(path);
        }

        private string GetNodeValue(string path, string attr)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops Load from fetching external resources referenced by the
                // file.
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                XmlNode node = doc.SelectSingleNode(path);
                // A missing element or attribute gives null and throws here, which the catch
                // handles the same way as an unreadable file.
                return node.Attributes[attr].Value;
            }
            catch (Exception)
            {
                // After resetting to defaults the same method is called again, so the retry
                // returns the default value.
                CreateConfig(xmlPath);
                return GetNodeValue(path, attr);
            }
        }

        private void SetNodeValue(string path, string attr, string value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                XmlNode node = doc.SelectSingleNode(path);
                node.Attributes[attr].Value = value;
                doc.Save(xmlPath);
            }
            catch (Exception)
            {
                // The reset discards the other stored setting before this value is written into
                // the fresh file.
                CreateConfig(xmlPath);
                SetNodeValue(path, attr, value);
            }
        }

        private string GetPicPath()
        {
            return GetNodeValue("Setting/PicPath", "value");
        }

        private void SetPicPath(string value)
        {
            SetNodeValue("Setting/PicPath", "value", value);
        }

        private string GetLanguage()
        {
            // Returns an empty string right after the file has been created.
            return GetNodeValue("Setting/Language", "value");
        }

        private void SetLanguage(string value)
        {
            SetNodeValue("Setting/Language", "value", value);
        }
        

    }

}
