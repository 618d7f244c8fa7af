/*
 * Checks how the program reads its files by driving it and then reading the state it builds. A
 * .dat written beside a video becomes the track's points. A missing or broken Config.xml is
 * rewritten with defaults. Reloading config.xml keeps the chosen index on the same video, and the
 * Yandex page carries a language code taken from the saved setting. Each test makes its files in a
 * TestApp folder that its using block disposes, and makes its program calls within Ui.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace GPSPlayer.Tests
{
    /// <summary>
    /// The rules of the files the program reads: .dat records, Config.xml and config.xml.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Base time for every record. Point times count in milliseconds from the first record, so
        /// a record at T0 plus 10 s reads as 10000.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 1, 2, 12, 0, 0);

        /// <summary>
        /// The .dat holds a first record at 10° N 10° E, a separator and then the case's record
        /// ten seconds later, followed by the case's end.
        /// </summary>
        [Theory]
        [InlineData("N37150000", "W122300000", true, "\x0C", 37.25, -122.5, 100)]
        [InlineData("S33520000", "E151120000", false, "\x03", -33.866667, 151.2, 0)]
        [InlineData("X37150000", "W122300000", true, "\x03", double.NaN, 0, 0)]
        [InlineData("N37150000", "Q122300000", true, "\x03", double.NaN, 0, 0)]
        [InlineData("N3A150000", "W122300000", false, "\x03", double.NaN, 0, 0)]
        [InlineData("N37150000", "W122300000", false, "", double.NaN, 0, 0)]
        public void DatRecord_ParsedOrSkipped(string lat, string lon, bool gSensor, string end, double expectedLat, double expectedLon, int gsX)
        {
            // Case by case: N37150000 reads as 37 + 15/60 = 37.25 and W122300000 as -(122 + 30/60)
            // = -122.5, while S33520000 and E151120000 give -33.866667 and 151.2. An unknown
            // hemisphere letter such as X or Q, a letter among the digits, or a record with no end
            // character after it leaves only the first point. Both end characters the cases use,
            // \x0C and \x03, are accepted.
            using (TestApp app = new TestApp())
            {
                string video = app.Video("trip.mp4");
                string dat = Path.ChangeExtension(video, ".dat");
                // With the G-sensor block the point reads gsX 100, gsY 50 and gsZ 1600, which is
                // what gsX, gsX / 2 and gsX * 16 give for 100; without it, all three are 0.
                string g = gSensor ? TestApp.GSensor : "";
                // The first record and its \x03 are the same in every case, so only the second
                // record's fields and its ending vary.
                File.WriteAllText(dat, TestApp.Record("N10000000", "E010000000", T0) + "\x03"
                    + TestApp.Record(lat, lon, T0.AddSeconds(10), g) + end);
                Ui.Run(() =>
                {
                    Ui.Call(app.Main, "LoadVideo", video, dat);
                    GPSTrack track = app.Get<GPSTrack>("track");

                    GPSPoint first = (GPSPoint)track.pointArray[0];
                    Assert.Equal(new double[] { 10, 10, 0 }, new[] { first.lat, first.lon, first.time });
                    // A rejected record is skipped, not stored with some default value, so the
                    // list then holds just the first point.
                    Assert.Equal(double.IsNaN(expectedLat) ? 1 : 2, track.pointArray.Count);
                    if (!double.IsNaN(expectedLat))
                    {
                        GPSPoint point = (GPSPoint)track.pointArray[1];
                        // Six decimals of precision are enough for -33.866667, which is 33 + 52/60
                        // rounded.
                        Assert.Equal(expectedLat, point.lat, 6);
                        Assert.Equal(expectedLon, point.lon, 6);
                        Assert.Equal(10000, point.time);
                        Assert.Equal(new[] { gsX, gsX / 2, gsX * 16 }, new int[] { point.gsX, point.gsY, point.gsZ });
                    }
                });
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not xml")]
        [InlineData("<Setting><PicPath value=\"/kept\" /></Setting>")]
        public void SettingConfig_MissingOrBrokenFileIsResetToDefaults(string content)
        {
            using (TestApp app = new TestApp(false))
            {
                // null leaves no Config.xml at all. The other two give a file that is not XML, and
                // one that is XML but has no Language node; even that third file's PicPath of
                // /kept is not kept.
                if (content != null)
                {
                    File.WriteAllText(app.ConfigXml, content);
                }
                Ui.Run(() =>
                {
                    // Set before SettingConfig.instance is read below, because the expected
                    // default PicPath is built from Company: the Personal folder plus "/Acme-".
                    ProjectConfig.instance.Config = new Dictionary<string, object> { { "Company", "Acme" } };
                    Assert.Equal("", SettingConfig.instance.Language);
                    Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Acme-", SettingConfig.instance.PicPath);
                });
                // The reset is also written back, so the file on disk now has Setting/Language
                // with an empty value.
                XmlDocument doc = new XmlDocument();
                doc.Load(app.ConfigXml);
                Assert.Equal("", doc.SelectSingleNode("Setting/Language").Attributes["value"].Value);
            }
        }

        /// <summary>
        /// config.xml changes between two refreshes; the index follows the file it pointed at.
        /// </summary>
        [Theory]
        [InlineData("a b c", 1, "x a b c", 2)]
        [InlineData("a b c", 1, "b c", 0)]
        [InlineData("a b c", 1, "a c", 1)]
        [InlineData("a b", -1, "b a", -1)]
        public void VideoList_SelectedIndexFollowsItsVideo(string before, int selected, string after, int expected)
        {
            // In the cases, b sits at index 1. With x put in front it moves to 2; with a removed
            // it moves to 0; with b itself removed the index stays 1, which then points at c. An
            // index of -1 stays -1 even when the order changes.
            using (TestApp app = new TestApp(false))
            {
                Ui.Run(() =>
                {
                    ListBox list = new ListBox();
                    MovieLoader movies = new MovieLoader(list, app.Dir);
                    int none = -1;
                    WriteList(app.Dir, before);
                    // The first refresh, with -1, only fills the list; the second shows how the
                    // chosen index is carried across the change in config.xml.
                    movies.refresh(ref none);
                    WriteList(app.Dir, after);
                    movies.refresh(ref selected);

                    Assert.Equal(expected, selected);
                    // The list shows only file names, in config.xml order, though config.xml holds
                    // full paths.
                    Assert.Equal(after.Split(' ').Select(name => name + ".mp4"), list.Items.Cast<string>());
                });
            }
        }

        [Theory]
        [InlineData("en", "lang=en-EN")]
        [InlineData("ja", "lang=ru-RU")]
        public void YandexPage_LanguageFollowsTheSavedLanguage(string language, string token)
        {
            // "en" gives lang=en-EN and "ja" gives lang=ru-RU. The html no longer contains
            // MapStrings.strYandexLang, so that text has been replaced by the language code.
            using (new TestApp(false))
            {
                Ui.Run(() =>
                {
                    SettingConfig.instance.Language = language;
                    string html = new Map.Map_Yandex().GetHtmlDocument();
                    Assert.Contains(token, html);
                    Assert.DoesNotContain(MapStrings.strYandexLang, html);
                });
            }
        }

        /// <summary>
        /// Writes config.xml as a root element with one Node per name, in the order given; each
        /// title is the full path of name.mp4 under dir.
        /// </summary>
        private static void WriteList(string dir, string names)
        {
            string nodes = string.Concat(names.Split(' ').Select(name => "<Node title=\"" + Path.Combine(dir, name + ".mp4") + "\" />"));
            File.WriteAllText(Path.Combine(dir, "config.xml"), "<root>" + nodes + "</root>");
        }
    }
}
