using System;
using System.Collections.Generic;
using System.Drawing;

namespace GPSPlayer
{
    internal class ProjectConfig
    {
        /// <summary>
        /// Shared instance through which the rest of the program sets and reads the settings.
        /// </summary>
        internal static ProjectConfig instance = new ProjectConfig();

        Dictionary<string, object> _Config;

        internal Dictionary<string, object> Config
        {
            // Private getter: outside code can replace the dictionary but reads values only
            // through the typed properties.
            private get { return _Config; }
            set { _Config = value; }
        }
        /// <summary>
        /// Computed on each read, so a replaced dictionary or changed entries show on the next
        /// access.
        /// </summary>
        internal Icon Icon
        {
            get { return GetIcon(); }
        }
        internal Image Logo
        {
            get { return GetLogo(); }
        }
        internal string Title
        {
            get { return GetTitle(); }
        }

        internal string Company
        {
            get { return GetCompany(); }
        }
        internal string Version
        {
            get { return GetVersion(); }
        }
        internal string Copyright
        {
            get { return GetCopyright(); }
        }
        internal bool StartPage
        {
            get { return GetStartPage(); }
        }
        Icon GetIcon()
        {
            if (Config.ContainsKey("Icon"))
            {
                // Direct cast, so a value of another type under this key throws
                // InvalidCastException instead of yielding null.
                return (Icon)Config["Icon"];
            }
            else
            {
                return null;
            }
        }
        Image GetLogo()
        {
            if (Config.ContainsKey("StartImage"))
            {
                return (Image)Config["StartImage"];
            }
            else
            {
                return null;
            }
        }
        string GetTitle()
        {
            if (Config.ContainsKey("Title"))
            {
                return (string)Config["Title"];
            }
            else
            {
                // Fallback title used when the dictionary has no Title key.
                return "GPS播放器";
            }
        }
        string GetCompany()
        {
            if (Config.ContainsKey("Company"))
            {
                return (string)Config["Company"];
            }
            else
            {
                // A missing Company gives an empty string, not null.
                return "";
            }
        }
        string GetVersion()
        {
            if (Config.ContainsKey("Version"))
            {
                return (string)Config["Version"];
            }
            else
            {
                return "GPS播放器 V1.1";
            }
        }
        string GetCopyright()
        {
            if (Config.ContainsKey("Copyright"))
            {
                return (string)Config["Copyright"];
            }
            else
            {
                return "GpsLogPlayer版本1.1--www.vendor.example";
            }
        }
        bool GetStartPage()
        {
            if (Config.ContainsKey("StartPage"))
            {
                // Unboxing needs an actual bool stored; a string such as "true" throws.
                return (bool)Config["StartPage"];
            }
            else
            {
                return false;
            }
        }
    }
}
