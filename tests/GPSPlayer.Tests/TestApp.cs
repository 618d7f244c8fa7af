using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

namespace GPSPlayer.Tests
{
    /// <summary>
    /// A temporary folder with Config.xml pointed at by SettingConfig, and, when asked for, the
    /// main window as FormsControler builds it, with its data folder inside the temporary folder.
    /// </summary>
    internal sealed class TestApp : IDisposable
    {
        /// <summary>
        /// The G-sensor text of a .dat record: 16 triples x=0100 y=0050 z=1600, summed /1600:
        /// 1.00, 0.50 and 16.00 g.
        /// </summary>
        public static readonly string GSensor = string.Concat(Enumerable.Repeat("010000501600", 16));

        public readonly string Dir;
        public readonly string ConfigXml;
        public MainForm Main;
        private Dictionary<string, object> projectConfig;

        public TestApp(bool withMainForm = true)
        {
            Dir = Path.Combine(Path.GetTempPath(), "GPSPlayer.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            ConfigXml = Path.Combine(Dir, "Config.xml");
            Ui.Run(() =>
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                projectConfig = Ui.Get<Dictionary<string, object>>(ProjectConfig.instance, "_Config");
                ProjectConfig.instance.Config = new Dictionary<string, object>();
                UseSettingsFile(ConfigXml);
                if (withMainForm)
                {
                    Ui.Set(typeof(FormsControler), "instance", null);
                    Main = FormsControler.Instance.mainForm;
                    Main.basedir = Path.Combine(Dir, "data");
                    Main.Show();
                }
            });
        }

        public FormsControler Forms
        {
            get { return FormsControler.Instance; }
        }

        public T Get<T>(string field)
        {
            return Ui.Get<T>(Main, field);
        }

        /// <summary>
        /// SettingConfig reads and writes the given file. Its constructor is skipped: it would
        /// write Config.xml beside the test host.
        /// </summary>
        public static void UseSettingsFile(string path)
        {
            SettingConfig config = (SettingConfig)FormatterServices.GetUninitializedObject(typeof(SettingConfig));
            Ui.Set(config, "xmlPath", path);
            SettingConfig._instance = config;
        }

        /// <summary>
        /// Closes and forgets the program's forms and settings, puts back the caller's
        /// configuration and deletes the folder.
        /// </summary>
        public void Dispose()
        {
            Ui.Run(() =>
            {
                FormsControler forms = Ui.Get<FormsControler>(typeof(FormsControler), "instance");
                if (forms != null)
                {
                    forms.mapForm?.Dispose();
                    forms.gSensorForm?.Dispose();
                    forms.mainForm.Dispose();
                }
                Ui.Set(typeof(FormsControler), "instance", null);
                SettingConfig._instance = null;
                ProjectConfig.instance.Config = projectConfig;
            });
            for (int i = 0; i < 20 && Directory.Exists(Dir); i++)
            {
                try
                {
                    Directory.Delete(Dir, true);
                }
                catch (IOException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Writes a file that the player stand-in reads as a video of the given length and
        /// picture size (an MP4 moov box with mvhd and tkhd), followed by the given text.
        /// </summary>
        public string Video(string name, int seconds = 60, string text = "")
        {
            string path = Path.Combine(Dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] mvhd = Box("mvhd", Int(0), Int(0), Int(0), Int(1000), Int(seconds * 1000));
            byte[] tkhd = Box("tkhd", Int(320 << 16), Int(240 << 16));
            using (FileStream fs = File.Create(path))
            {
                byte[] moov = Box("moov", mvhd, Box("trak", tkhd));
                fs.Write(moov, 0, moov.Length);
                byte[] tail = Encoding.ASCII.GetBytes(text);
                fs.Write(tail, 0, tail.Length);
            }
            return path;
        }

        /// <summary>
        /// A video with a .dat of the given records beside it, imported and listed.
        /// </summary>
        public string Trip(string name, params string[] records)
        {
            string video = Video(name);
            File.WriteAllText(Path.ChangeExtension(video, ".dat"), string.Join("\x03", records) + "\x03", Encoding.ASCII);
            Import(video);
            return video;
        }

        /// <summary>
        /// Adds the videos to config.xml as the import does and refreshes the list.
        /// </summary>
        public void Import(params string[] videos)
        {
            Ui.Run(() =>
            {
                foreach (string video in videos)
                {
                    Ui.Call(Main, "importVideo", video);
                }
                int index = Ui.Get<int>(Main, "curSelVideoIndex");
                Main.movieList.refresh(ref index);
                Ui.Set(Main, "curSelVideoIndex", index);
            });
        }

        /// <summary>
        /// One .dat record: hemisphere letters with degrees and minutes times 10000, eight other
        /// characters, the G-sensor text and the time.
        /// </summary>
        public static string Record(string lat, string lon, DateTime time, string gsensor = "")
        {
            return lat + lon + "00000000" + gsensor + time.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// A $GPRMC sentence with its checksum, speed in knots.
        /// </summary>
        public static string Rmc(DateTime time, string lat, string lon, string knots)
        {
            string body = "GPRMC," + time.ToString("HHmmss") + ",A," + lat + "," + lon + "," + knots + ",0.0," + time.ToString("ddMMyy") + ",,";
            int sum = 0;
            foreach (char c in body)
            {
                sum ^= c;
            }
            return "$" + body + "*" + sum.ToString("X2") + "\r\n";
        }

        private static byte[] Box(string type, params byte[][] parts)
        {
            List<byte> box = new List<byte>();
            foreach (byte[] part in parts)
            {
                box.AddRange(part);
            }
            box.InsertRange(0, Encoding.ASCII.GetBytes(type));
            box.InsertRange(0, Int(box.Count + 4));
            return box.ToArray();
        }

        private static byte[] Int(int value)
        {
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}
