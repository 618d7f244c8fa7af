/*
 * Drives each user job through the handlers the forms use, called by name, and checks what a user
 * would see: labels, list items, player state, files written, and the browser's recorded page and
 * script calls. Every test works inside a TestApp. Job01 and Job03 start the whole program through
 * RunProgram, whose timer passes each visible form to a callback and closes the main window; the
 * rest call handlers within Ui.Run. The map browser is read through Page, LastScript and
 * AddPlineCount, which keep the last load, the last script call and the number of AddPline calls
 * since that load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AxWMPLib;
using Gecko;
using WMPLib;
using Xunit;

namespace GPSPlayer.Tests
{
    /// <summary>
    /// One test for each job of jobs.md, through the handlers the program joins it by.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Base time for the records. The offsets from it, 10 s and 20 s, become the track times
        /// that the map tick looks up.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 1, 2, 12, 0, 0);

        [Fact]
        public void Job01_Start_SavedLanguageIsUsedForTheMainWindow()
        {
            using (new TestApp(false))
            {
                string culture = null;
                string fileMenu = null;
                bool partsShown = false;
                Exception shrinkError = null;
                Ui.Run(() =>
                {
                    SettingConfig.instance.Language = "en";
                    // Set to zh-CN so that an English File menu can only come from the saved
                    // language, which the main window's UI culture then follows.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                });
                // The callback copies what it sees into locals, and these are checked after
                // RunProgram returns.
                RunProgram(new Dictionary<string, object>(), form =>
                {
                    if (form is MainForm)
                    {
                        culture = Thread.CurrentThread.CurrentUICulture.Name;
                        fileMenu = Ui.Get<ToolStripMenuItem>(form, "fileToolStripMenuItem").Text;
                        partsShown = new[] { "listBoxVideos", "axWindowsMediaPlayer1", "buttonPlay", "labelLat" }
                            .All(name => Ui.Get<Control>(form, name).Visible);
                        // As when the window is minimized, the read-out has no room for any text.
                        TableLayoutPanel readOut = Ui.Get<TableLayoutPanel>(form, "tableLayoutPanelBottom2");
                        // Undocked so that the 2 by 2 size holds, and laid out so the cells really
                        // shrink before the size handler runs; that handler must not throw when no
                        // text fits.
                        readOut.Dock = DockStyle.None;
                        readOut.Size = new Size(2, 2);
                        readOut.PerformLayout();
                        shrinkError = Record.Exception(() => Ui.Call(form, "MainForm_SizeChanged", form, EventArgs.Empty));
                    }
                });
                Assert.Equal("en", culture);
                Assert.Equal("File", fileMenu);
                Assert.True(partsShown);
                Assert.Null(shrinkError);
            }
        }

        [Fact]
        public void Job03_Branding_StartPageFirstThenTitleAndIconOnEveryForm()
        {
            using (new TestApp(false))
            {
                Icon icon = SystemIcons.Information;
                Bitmap startImage = new Bitmap(4, 4);
                Image shownImage = null;
                bool startBeforeMain = false;
                string title = null;
                Icon[] icons = null;
                RunProgram(new Dictionary<string, object>
                {
                    { "Title", "Acme Trips" }, { "Icon", icon }, { "StartImage", startImage }, { "StartPage", true }
                }, form =>
                {
                    if (form is StartForm)
                    {
                        shownImage = Ui.Get<PictureBox>(form, "pictureBoxStart").Image;
                        // FormsControler's instance is still null while the start form is visible,
                        // which shows the start page comes before the main forms are made.
                        startBeforeMain = Ui.Get<FormsControler>(typeof(FormsControler), "instance") == null;
                        // Closed here, because RunProgram's timer closes forms other than the main
                        // window only after ten seconds.
                        form.Close();
                    }
                    if (form is MainForm)
                    {
                        title = form.Text;
                        FormsControler forms = FormsControler.Instance;
                        // The one Icon object from the config must be set on the main window and
                        // on both windows that FormsControler holds.
                        icons = new[] { form.Icon, forms.mapForm.Icon, forms.gSensorForm.Icon };
                    }
                });
                Assert.Same(startImage, shownImage);
                Assert.True(startBeforeMain);
                Assert.Equal("Acme Trips", title);
                Assert.All(icons, i => Assert.Same(icon, i));
            }
        }

        [Fact]
        public void Job04_Import_EachFileOnceInConfigXmlAndListedWithDate()
        {
            using (TestApp app = new TestApp())
            {
                string a = app.Video("trips/a.mp4");
                string b = app.Video("trips/b.ts");
                File.SetLastWriteTime(b, new DateTime(2020, 5, 6, 7, 8, 9));
                // a is given twice, yet config.xml and the list each get it once, in first-seen
                // order; b's .ts extension is accepted as well.
                app.Import(a, b, a);
                Ui.Run(() =>
                {
                    Assert.Equal(new[] { a, b }, Titles(app));
                    Assert.Equal(new[] { "a.mp4", "b.ts" }, app.Get<ListBox>("listBoxVideos").Items.Cast<string>());
                    // The listed date is the file's last write time, as set above.
                    Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), ((MovieInfo)app.Main.movieList[1]).date);
                });
            }
        }

        [Fact]
        public void Job05_DropFolder_ImportsVideosFoundRecursively()
        {
            using (TestApp app = new TestApp())
            {
                // These are the five videos the import must find, at three depths, including the
                // upper-case .AVI. The extra .dat, .txt and .mkv files must be left out.
                string[] videos = { "drop/a.mp4", "drop/f.wmv", "drop/sub/c.AVI", "drop/sub/e.tp", "drop/sub/deeper/d.ts" };
                foreach (string name in videos.Concat(new[] { "drop/a.dat", "drop/b.txt", "drop/sub/g.mkv" }))
                {
                    app.Video(name);
                }
                Ui.Run(() =>
                {
                    // The drop carries only the folder, so each video has to be found by walking
                    // into sub and sub/deeper.
                    DataObject data = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(app.Dir, "drop") });
                    DragEventArgs drop = new DragEventArgs(data, 0, 10, 10, DragDropEffects.Link, DragDropEffects.Link);
                    Ui.Call(app.Main, "MainForm_DragDrop", app.Main, drop);

                    // Compared after sorting, so the order in which the walk adds files does not
                    // matter.
                    Assert.Equal(videos.Select(v => Path.Combine(app.Dir, v)).OrderBy(v => v), Titles(app).OrderBy(v => v));
                    Assert.Equal(5, app.Get<ListBox>("listBoxVideos").Items.Count);
                });
            }
        }

        [Fact]
        public void Job06_Remove_PlayingVideoGoneAndNextOneLoaded()
        {
            using (TestApp app = new TestApp())
            {
                string record = TestApp.Record("N37150000", "W122300000", T0);
                string a = app.Trip("a.mp4", record);
                string b = app.Trip("b.mp4", record);
                string c = app.Trip("c.mp4", record);
                Ui.Run(() =>
                {
                    ListBox list = app.Get<ListBox>("listBoxVideos");
                    list.SelectedIndex = 1;
                    // Double-clicking b starts it, so the removal below takes away the video that
                    // is playing.
                    Ui.Call(app.Main, "listBoxVideos_DoubleClick", list, EventArgs.Empty);
                    // Adds a to the selection while b stays selected, so one remove drops both a
                    // and b.
                    list.SetSelected(0, true);
                    Ui.Call(app.Main, "tableLayoutPanelRemove_MouseUp", list, Click());

                    Assert.Equal(new[] { c }, Titles(app));
                    Assert.Equal(new[] { "c.mp4" }, list.Items.Cast<string>());
                    AxWindowsMediaPlayer player = app.Get<AxWindowsMediaPlayer>("axWindowsMediaPlayer1");
                    // With the playing video gone, the one left, c, is loaded and playing.
                    Assert.Equal(c, player.URL);
                    Assert.Equal(WMPPlayState.wmppsPlaying, player.playState);

                    // The last one, playing, leaves no media, and the map timer goes on ticking.
                    list.SetSelected(0, true);
                    Ui.Call(app.Main, "tableLayoutPanelRemove_MouseUp", list, Click());
                    Ui.Call(app.Main, "timerMap_Tick", app.Main, EventArgs.Empty);
                    Assert.Empty(Titles(app));
                    Assert.Equal("", player.URL);
                });
            }
        }

        [Fact]
        public void Job07_PlayWithDat_TickShowsPositionDistancesGSensorAndMovesMap()
        {
            using (TestApp app = new TestApp())
            {
                // Latitude steps through 37.25, 37.5 and 37.75 at 0, 10 and 20 s, with longitude
                // fixed at -122.5.
                app.Trip("trip.mp4",
                    TestApp.Record("N37150000", "W122300000", T0, TestApp.GSensor),
                    TestApp.Record("N37300000", "W122300000", T0.AddSeconds(10), TestApp.GSensor),
                    TestApp.Record("N37450000", "W122300000", T0.AddSeconds(20), TestApp.GSensor));
                Ui.Run(() =>
                {
                    Ui.Call(app.Main, "LoadVideo", 0);
                    // At 15 s the labels show the record at 10 s, 37.5, while the map script gets
                    // 37.625, halfway between 37.5 and 37.75.
                    PlayAt(app, 15);

                    Assert.Equal("¨°0N37.500000'", app.Get<Label>("labelLat").Text);
                    Assert.Equal("¨°W122.500000'", app.Get<Label>("labelLon").Text);
                    // 0.25 degree of latitude is about 27.75 km.
                    Assert.InRange(int.Parse(app.Get<Label>("labelCurrentDist").Text), 27650, 27850);
                    // The total covers the whole track, 0.5 degree of latitude, which is about
                    // twice the current distance.
                    Assert.InRange(int.Parse(app.Get<Label>("labelTotalDist").Text), 55300, 55700);
                    // The G-sensor values 100, 50 and 1600 from each record are shown divided by
                    // 100.
                    Assert.Equal(new[] { "X:   1.00", "Y:   0.50", "Z:  16.00" }, GSensorTexts(app));
                    Assert.Equal("AnFlyTo(37.625, -122.5, 15);", Gecko(app).LastScript);
                });
            }
        }

        [Fact]
        public void Job08_PlayWithGpsInside_TrackFromNmeaOrNoGpsWarning()
        {
            using (TestApp app = new TestApp())
            {
                // Three RMC sentences at 0, 10 and 20 s give the same positions as Job07, since
                // 3715.0000 is 37 degrees 15 minutes. Their speeds are 10, 10 and 20 knots. They
                // are passed to app.Video with gps.mp4 instead of being written to a .dat.
                string nmea = TestApp.Rmc(T0, "3715.0000,N", "12230.0000,W", "10.0")
                    + TestApp.Rmc(T0.AddSeconds(10), "3730.0000,N", "12230.0000,W", "10.0")
                    + TestApp.Rmc(T0.AddSeconds(20), "3745.0000,N", "12230.0000,W", "20.0");
                app.Import(app.Video("gps.mp4", 60, "\0\x01" + nmea), app.Video("plain.mp4"));
                Ui.Run(() =>
                {
                    Ui.Call(app.Main, "LoadVideo", 0);
                    PlayAt(app, 15);
                    Assert.Equal("¨°0N37.500000'", app.Get<Label>("labelLat").Text);
                    Assert.Equal("¨°W122.500000'", app.Get<Label>("labelLon").Text);
                    // 10 knots are 18.52 km/h.
                    Assert.Equal("18", app.Get<Label>("labelSpeed").Text);

                    // plain.mp4 has no track data of either kind, so loading it raises exactly one
                    // message box, with the hint text.
                    List<string> boxes = Ui.CloseDialogs(() => Ui.Call(app.Main, "LoadVideo", 1));
                    Assert.Equal(new[] { "Hint: This video has no GPS data." }, boxes);
                });
            }
        }

        [Fact]
        public void Job09_PlaybackControls_ChangePlayerState()
        {
            using (TestApp app = new TestApp())
            {
                app.Trip("a.mp4", TestApp.Record("N37150000", "W122300000", T0));
                Ui.Run(() =>
                {
                    AxWindowsMediaPlayer player = app.Get<AxWindowsMediaPlayer>("axWindowsMediaPlayer1");
                    Ui.Call(app.Main, "LoadVideo", 0);
                    // LoadVideo starts playback, so the first press pauses and the second plays
                    // again.
                    Ui.Call(app.Main, "DoButtonPlayPress");
                    Assert.Equal(WMPPlayState.wmppsPaused, player.playState);
                    Ui.Call(app.Main, "DoButtonPlayPress");
                    Assert.Equal(WMPPlayState.wmppsPlaying, player.playState);

                    Ui.Call(app.Main, "musicBar1_OnValueChanged", app.Get<PlayBarEX.MusicBar>("musicBar1"), 50.0);
                    Assert.InRange(player.Ctlcontrols.currentPosition, 30, 31);

                    // Fast and slow act while held: mouse down starts the scan, and the matching
                    // mouse-up handler returns to playing.
                    Ui.Call(app.Main, "buttonFast_MouseDown", app.Main, Click());
                    Assert.Equal(WMPPlayState.wmppsScanForward, player.playState);
                    Ui.Call(app.Main, "DoButtonFastMouseUp");
                    Ui.Call(app.Main, "buttonSlow_MouseDown", app.Main, Click());
                    Assert.Equal(WMPPlayState.wmppsScanReverse, player.playState);
                    Ui.Call(app.Main, "DoButtonSlowMouseUp");
                    Assert.Equal(WMPPlayState.wmppsPlaying, player.playState);

                    // The volume press mutes, and the full-screen button acts on mouse up.
                    Ui.Call(app.Main, "DoButtonVolumnPress");
                    Assert.True(player.settings.mute);
                    Ui.Call(app.Main, "buttonFull_MouseUp", app.Main, Click());
                    Assert.True(player.fullScreen);
                });
            }
        }

        [Fact]
        public void Job10_Screenshot_JpegInPictureFolderAndNamedInMessage()
        {
            using (TestApp app = new TestApp())
            {
                string pictures = Path.Combine(app.Dir, "pictures");
                app.Trip("a.mp4", TestApp.Record("N37150000", "W122300000", T0));
                Ui.Run(() =>
                {
                    SettingConfig.instance.PicPath = pictures;
                    Ui.Call(app.Main, "LoadVideo", 0);
                    // This press pauses the video that LoadVideo started, so the frame is taken
                    // from a paused player.
                    Ui.Call(app.Main, "DoButtonPlayPress");
                    List<string> boxes = Ui.CloseDialogs(() => Ui.Call(app.Main, "buttonCap_MouseUp", app.Main, Click()));

                    string picture = Directory.GetFiles(pictures, "*.jpg").Single();
                    // FF D8 is the JPEG start-of-image marker, so the file holds JPEG data and is
                    // not just named .jpg.
                    Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(picture).Take(2));
                    // The single message box names the picture file.
                    Assert.Contains(Path.GetFileName(picture), boxes.Single());
                });
            }
        }

        [Fact]
        public void Job11_OpenPictureFolder_CreatesItAndHandsItToExplorer()
        {
            using (TestApp app = new TestApp())
            {
                string pictures = Path.Combine(app.Dir, "pictures");
                // An explorer earlier on PATH than the stand-in notes what it was given.
                string bin = Path.Combine(app.Dir, "bin");
                string note = Path.Combine(app.Dir, "explorer.txt");
                Directory.CreateDirectory(bin);
                // A shell script named explorer writes its arguments into the note. chmod makes it
                // runnable, and the PATH value with its ':' separator puts its folder first.
                File.WriteAllText(Path.Combine(bin, "explorer"), "#!/bin/sh\necho \"$*\" > '" + note + "'\n");
                Process.Start("chmod", "+x " + Path.Combine(bin, "explorer")).WaitForExit();
                string path = Environment.GetEnvironmentVariable("PATH");
                Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                try
                {
                    Ui.Run(() =>
                    {
                        SettingConfig.instance.PicPath = pictures;
                        Ui.Call(app.Main, "buttonPic_MouseUp", app.Main, Click());
                        Assert.True(Directory.Exists(pictures));
                        // The explorer runs as a separate process, so the note is awaited for up
                        // to 5000 ms.
                        Assert.True(Ui.WaitFor(() => File.Exists(note) && File.ReadAllText(note).Length > 0, 5000));
                    });
                    // The argument passed is exactly the picture folder.
                    Assert.Equal(pictures, File.ReadAllText(note).Trim());
                }
                finally
                {
                    // PATH is restored even when an assertion fails, so later tests in the same
                    // process find the usual explorer.
                    Environment.SetEnvironmentVariable("PATH", path);
                }
            }
        }

        /// <summary>
        /// The form is not shown: its Load takes a font file from beside the executable, which
        /// here is the test host's folder.
        /// </summary>
        [Theory]
        [InlineData("OnOK", true, true, 0)]
        [InlineData("OnOK", false, false, 1)]
        [InlineData("OnCancel", true, false, 0)]
        public void Job12_Settings_OkSavesAnExistingFolderAndTheLanguage(string button, bool folderExists, bool saved, int warnings)
        {
            // OK with an existing folder saves both the folder and English as en. OK with a
            // missing folder shows one warning and saves neither, not even the language. Cancel
            // saves nothing and warns nothing.
            using (TestApp app = new TestApp(false))
            {
                string pictures = Path.Combine(app.Dir, "pictures");
                if (folderExists)
                {
                    Directory.CreateDirectory(pictures);
                }
                Ui.Run(() =>
                {
                    // The starting values, app.Dir and ja, differ from what the form is given, so
                    // the asserts can tell whether anything was saved.
                    SettingConfig.instance.PicPath = app.Dir;
                    SettingConfig.instance.Language = "ja";
                    using (SettingForm form = new SettingForm())
                    {
                        Ui.Get<TextBox>(form, "textBoxPic").Text = pictures;
                        Ui.Get<ComboBox>(form, "comboBoxLanguage").Text = "English";
                        // OnOK and OnCancel are called directly, and the message boxes they raise
                        // are counted.
                        List<string> boxes = Ui.CloseDialogs(() => Ui.Call(form, button));
                        Assert.Equal(warnings, boxes.Count);
                    }
                    Assert.Equal(saved ? pictures : app.Dir, SettingConfig.instance.PicPath);
                    Assert.Equal(saved ? "en" : "ja", SettingConfig.instance.Language);
                });
            }
        }

        [Theory]
        [InlineData("zh-CN", "html/BaiduMap.htm")]
        [InlineData("en-US", "Yandex Map")]
        public void Job13_MapWindow_ShowsPageDrawsRouteAndReenablesList(string culture, string page)
        {
            using (TestApp app = new TestApp())
            {
                Ui.Run(() =>
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                    MapForm map = app.Forms.mapForm;
                    // Two points are given, so the load should make two AddPline calls; the first
                    // point is also where the map centres.
                    map.lineArray = new List<GPoint> { new GPoint("37.25", "-122.5"), new GPoint("37.5", "-122.5") };
                    map.firstPoint = map.lineArray[0];
                    // Disabled first, so the check below shows that the map load enables the list
                    // again.
                    app.Main.VideoListEnable(false);
                    ToolStripMenuItem menu = app.Get<ToolStripMenuItem>("mapToolStripMenuItem");
                    menu.PerformClick();
                    Assert.True(map.Visible);
                    Assert.True(menu.Checked);

                    // onJSLoaded is raised from the browser's 100 ms load timer, so isJSLoaded
                    // turns true only after that tick, not during the click.
                    Assert.True(Ui.WaitFor(() => map.isJSLoaded));
                    Assert.EndsWith(page, Gecko(app).Page);
                    // Loading resets the count to 0, so 2 means one AddPline per point after the
                    // load.
                    Assert.Equal(2, Gecko(app).AddPlineCount);
                    // The centring call on the first point comes last, after the route is drawn.
                    Assert.Equal("setMoveCenter('37.25','-122.5','0');", Gecko(app).LastScript);
                    Assert.True(app.Get<TableLayoutPanel>("tableLayoutPanelList").Enabled);

                    map.Close();
                    Assert.False(map.Visible);
                    Assert.False(menu.Checked);
                });
            }
        }

        [Fact]
        public void Job14_GSensorWindow_ShowsValuesAndHides()
        {
            using (TestApp app = new TestApp())
            {
                Ui.Run(() =>
                {
                    GSensorForm gSensor = app.Forms.gSensorForm;
                    ToolStripMenuItem menu = app.Get<ToolStripMenuItem>("gSensorToolStripMenuItem");
                    menu.PerformClick();
                    Assert.True(gSensor.Visible);
                    Assert.True(menu.Checked);

                    Image ball = Ui.Get<PictureBox>(gSensor, "pictureBoxBall").Image;
                    // SetValue takes hundredths: 123, -45 and 1500 show as 1.23, -0.45 and 15.00,
                    // each padded to seven characters after the axis label.
                    gSensor.SetValue(123, -45, 1500);
                    Assert.Equal(new[] { "X:   1.23", "Y:  -0.45", "Z:  15.00" }, GSensorTexts(app));
                    // The ball image that a value replaces is released.
                    Assert.Throws<ArgumentException>(() => ball.Width);

                    gSensor.Close();
                    Assert.False(gSensor.Visible);
                    Assert.False(menu.Checked);
                });
            }
        }

        [Fact]
        public void Job15_About_ShowsTitleVersionCopyrightAndCompany()
        {
            using (TestApp app = new TestApp())
            {
                string[] texts = null;
                Ui.Run(() =>
                {
                    // Set after the main window is up, so the About box must read ProjectConfig
                    // when it opens, not at startup.
                    ProjectConfig.instance.Config = new Dictionary<string, object>
                    {
                        { "Title", "Acme Trips" }, { "Version", "9.9" }, { "Copyright", "(c) Acme" }, { "Company", "Acme" },
                        { "Icon", SystemIcons.Information }
                    };
                    Ui.CloseDialogs(() => app.Get<ToolStripMenuItem>("aboutToolStripMenuItem").PerformClick(), form =>
                    {
                        texts = new[] { "labelTitle", "labelVersion", "labelCopyright", "labelCompany" }
                            .Select(name => Ui.Get<Label>(form, name).Text).ToArray();
                    });
                });
                Assert.Equal(new[] { "Acme Trips", "9.9", "(c) Acme", "Acme" }, texts);
            }
        }

        [Fact]
        public void Job16_Exit_ClosesTheMainWindow()
        {
            using (TestApp app = new TestApp())
            {
                Ui.Run(() =>
                {
                    // IsDisposed being true shows that Exit closed the main window for good, not
                    // only hid it.
                    app.Get<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick();
                    Assert.True(app.Main.IsDisposed);
                });
            }
        }

        /// <summary>
        /// Runs Program.DoRun on the forms thread. A timer shows each open form to look and closes
        /// the main window, which ends the run, or after ten seconds every form. The data folder
        /// the program makes is removed again.
        /// </summary>
        private static void RunProgram(Dictionary<string, object> config, Action<Form> look)
        {
            string data = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/GPSPlayer";
            // Remembered so that only a data folder this run created is removed, and only when it
            // is empty.
            bool hadData = Directory.Exists(data);
            Ui.Run(() =>
            {
                Stopwatch watch = Stopwatch.StartNew();
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
                {
                    timer.Interval = 50;
                    timer.Tick += (sender, e) =>
                    {
                        // ToList copies the visible forms first, since closing a form inside the
                        // loop changes Application.OpenForms.
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                        {
                            look(form);
                            // The main window is closed on the first tick after look has seen it;
                            // any other form stays open until ten seconds have passed.
                            if (form is MainForm || watch.Elapsed.TotalSeconds > 10)
                            {
                                form.Close();
                            }
                        }
                    };
                    timer.Start();
                    // The timer is started before this call, because DoRun returns only when the
                    // run ends.
                    Program.DoRun(config);
                }
            });
            if (!hadData && Directory.Exists(data) && !Directory.EnumerateFileSystemEntries(data).Any())
            {
                Directory.Delete(data);
            }
        }

        private static List<string> Titles(TestApp app)
        {
            XmlDocument doc = new XmlDocument();
            // Reads config.xml from the main form's basedir and returns each Node's title in file
            // order.
            doc.Load(Path.Combine(app.Main.basedir, "config.xml"));
            return doc.SelectNodes("/root/Node").Cast<XmlNode>().Select(n => n.Attributes["title"].Value).ToList();
        }

        /// <summary>
        /// Holds the player at the given second and lets the map timer tick once.
        /// </summary>
        private static void PlayAt(TestApp app, double seconds)
        {
            AxWindowsMediaPlayer player = app.Get<AxWindowsMediaPlayer>("axWindowsMediaPlayer1");
            // Paused first, so the position set next is still the one the tick reads.
            player.Ctlcontrols.pause();
            player.Ctlcontrols.currentPosition = seconds;
            Ui.Call(app.Main, "timerMap_Tick", app.Main, EventArgs.Empty);
        }

        private static string[] GSensorTexts(TestApp app)
        {
            return new[] { "labelX", "labelY", "labelZ" }.Select(name => Ui.Get<Label>(app.Forms.gSensorForm, name).Text).ToArray();
        }

        private static GeckoWebBrowser Gecko(TestApp app)
        {
            // The browser control is the member named webBrowser of the map form's browser.
            return Ui.Get<GeckoWebBrowser>(app.Forms.mapForm.browser, "webBrowser");
        }

        private static MouseEventArgs Click()
        {
            // A single left-button click at 5,5, for the handlers that take a MouseEventArgs.
            return new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
        }
    }
}
