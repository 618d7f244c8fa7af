/*
 * Stand-in for the Windows Media Player ActiveX control (AxWMPLib/WMPLib), which exists only on
 * Windows. It decodes no video: it reads the duration and picture size from the file's MP4 boxes,
 * keeps a play clock that follows play, pause, stop and the scan calls, and paints the file name,
 * the position and the play state on a black area.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsScanForward = 4,
        wmppsScanReverse = 5,
        wmppsBuffering = 6,
        wmppsWaiting = 7,
        wmppsMediaEnded = 8,
        wmppsTransitioning = 9,
        wmppsReady = 10,
        wmppsReconnecting = 11,
        wmppsLast = 12
    }

    /// <summary>
    /// The loaded media: duration in seconds and picture size. A size that the file does not give
    /// is the player's own client size.
    /// </summary>
    public class WMPMedia
    {
        private Control owner;
        private int width;
        private int height;

        public WMPMedia(Control owner, double duration, int width, int height)
        {
            this.owner = owner;
            this.duration = duration;
            this.width = width;
            this.height = height;
        }

        public double duration { get; private set; }

        public int imageSourceWidth
        {
            get { return width > 0 ? width : owner.ClientSize.Width; }
        }

        public int imageSourceHeight
        {
            get { return height > 0 ? height : owner.ClientSize.Height; }
        }

        /// <summary>
        /// Reads mvhd (timescale, duration) and the first tkhd with a picture size from the moov
        /// box. A file without them, or one that cannot be read, gives duration 0 and no size.
        /// </summary>
        public static WMPMedia FromFile(Control owner, string path)
        {
            // Only the MP4 moov box is read here, so any other format, or a URL that is not a
            // local file, gives duration 0; the real control plays many formats and network
            // streams.
            double duration = 0;
            int width = 0;
            int height = 0;
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long moovStart, moovEnd;
                    if (FindBox(fs, 0, fs.Length, "moov", out moovStart, out moovEnd))
                    {
                        duration = ReadDuration(fs, moovStart, moovEnd);
                        ReadPictureSize(fs, moovStart, moovEnd, out width, out height);
                    }
                }
            }
            catch (Exception)
            {
                duration = 0;
                width = 0;
                height = 0;
            }
            return new WMPMedia(owner, duration, width, height);
        }

        private static double ReadDuration(Stream s, long start, long end)
        {
            long boxStart, boxEnd;
            if (!FindBox(s, start, end, "mvhd", out boxStart, out boxEnd))
            {
                return 0;
            }
            byte[] head = ReadBytes(s, boxStart, 1);
            if (head == null)
            {
                return 0;
            }
            ulong timescale, length;
            if (head[0] == 1)
            {
                // version(1) flags(3) creation(8) modification(8) timescale(4) duration(8)
                byte[] b = ReadBytes(s, boxStart + 20, 12);
                if (b == null || boxStart + 32 > boxEnd)
                {
                    return 0;
                }
                timescale = BigEndian(b, 0, 4);
                length = BigEndian(b, 4, 8);
            }
            else
            {
                // version(1) flags(3) creation(4) modification(4) timescale(4) duration(4)
                byte[] b = ReadBytes(s, boxStart + 12, 8);
                if (b == null || boxStart + 20 > boxEnd)
                {
                    return 0;
                }
                timescale = BigEndian(b, 0, 4);
                length = BigEndian(b, 4, 4);
            }
            if (timescale == 0)
            {
                return 0;
            }
            return (double)length / timescale;
        }

        private static void ReadPictureSize(Stream s, long start, long end, out int width, out int height)
        {
            width = 0;
            height = 0;
            long pos = start;
            long trakStart, trakEnd;
            while (FindBox(s, pos, end, "trak", out trakStart, out trakEnd))
            {
                long tkhdStart, tkhdEnd;
                if (FindBox(s, trakStart, trakEnd, "tkhd", out tkhdStart, out tkhdEnd) && tkhdEnd - tkhdStart >= 8)
                {
                    // The box ends with width and height as 16.16 fixed point.
                    byte[] b = ReadBytes(s, tkhdEnd - 8, 8);
                    if (b != null)
                    {
                        int w = (int)(BigEndian(b, 0, 4) >> 16);
                        int h = (int)(BigEndian(b, 4, 4) >> 16);
                        if (w > 0 && h > 0)
                        {
                            width = w;
                            height = h;
                            return;
                        }
                    }
                }
                pos = trakEnd;
            }
        }

        /// <summary>
        /// Finds the first box of the given type among the boxes laid between start and end, and
        /// gives where its payload starts and where the box ends.
        /// </summary>
        private static bool FindBox(Stream s, long start, long end, string type, out long payloadStart, out long boxEnd)
        {
            long pos = start;
            while (pos + 8 <= end)
            {
                byte[] header = ReadBytes(s, pos, 8);
                if (header == null)
                {
                    break;
                }
                long size = (long)BigEndian(header, 0, 4);
                string name = Encoding.ASCII.GetString(header, 4, 4);
                long headerLength = 8;
                if (size == 1)
                {
                    byte[] large = ReadBytes(s, pos + 8, 8);
                    if (large == null)
                    {
                        break;
                    }
                    size = (long)BigEndian(large, 0, 8);
                    headerLength = 16;
                }
                else if (size == 0)
                {
                    size = end - pos;
                }
                if (size < headerLength || size > end - pos)
                {
                    break;
                }
                if (name == type)
                {
                    payloadStart = pos + headerLength;
                    boxEnd = pos + size;
                    return true;
                }
                pos += size;
            }
            payloadStart = 0;
            boxEnd = 0;
            return false;
        }

        private static byte[] ReadBytes(Stream s, long offset, int count)
        {
            if (offset < 0 || offset + count > s.Length)
            {
                return null;
            }
            s.Seek(offset, SeekOrigin.Begin);
            byte[] b = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = s.Read(b, done, count - done);
                if (n <= 0)
                {
                    return null;
                }
                done += n;
            }
            return b;
        }

        private static ulong BigEndian(byte[] b, int offset, int count)
        {
            ulong v = 0;
            for (int i = 0; i < count; i++)
            {
                v = (v << 8) | b[offset + i];
            }
            return v;
        }
    }

    public class WMPSettings
    {
        /// <summary>
        /// Stored only: this stub plays no sound, so muting changes nothing, unlike the control,
        /// where it silences the audio.
        /// </summary>
        public bool mute { get; set; }
    }

    /// <summary>
    /// The play clock and play state. The position is a base position plus rate times the time
    /// since the base was set: rate 1 playing, 5 scanning forward, -5 scanning in reverse, 0
    /// otherwise.
    /// </summary>
    public class WMPControls
    {
        private const double ScanRate = 5;

        private Stopwatch watch = Stopwatch.StartNew();
        private double basePosition;
        private double baseTime;
        private double rate;
        private WMPPlayState state = WMPPlayState.wmppsUndefined;
        private double duration;

        public event EventHandler StateChanged;

        public WMPPlayState State
        {
            get
            {
                Update(Now);
                return state;
            }
        }

        public double currentPosition
        {
            get
            {
                double now = Now;
                Update(now);
                return state == WMPPlayState.wmppsUndefined ? 0 : Math.Max(0, basePosition + rate * (now - baseTime));
            }
            set
            {
                if (state == WMPPlayState.wmppsUndefined)
                {
                    return;
                }
                double position = Math.Max(0, value);
                if (duration > 0)
                {
                    position = Math.Min(position, duration);
                }
                Rebase(position, rate);
                OnStateChanged();
            }
        }

        public void play()
        {
            Run(WMPPlayState.wmppsPlaying, 1);
        }

        public void pause()
        {
            Run(WMPPlayState.wmppsPaused, 0);
        }

        public void stop()
        {
            if (state == WMPPlayState.wmppsUndefined)
            {
                return;
            }
            Rebase(0, 0);
            state = WMPPlayState.wmppsStopped;
            OnStateChanged();
        }

        public void fastForward()
        {
            Run(WMPPlayState.wmppsScanForward, ScanRate);
        }

        public void fastReverse()
        {
            Run(WMPPlayState.wmppsScanReverse, -ScanRate);
        }

        /// <summary>
        /// A new file (Ready at 0), or no file (Undefined).
        /// </summary>
        internal void Load(bool hasMedia, double mediaDuration)
        {
            duration = hasMedia ? mediaDuration : 0;
            Rebase(0, 0);
            state = hasMedia ? WMPPlayState.wmppsReady : WMPPlayState.wmppsUndefined;
            OnStateChanged();
        }

        private double Now
        {
            get { return watch.Elapsed.TotalSeconds; }
        }

        private void Run(WMPPlayState newState, double newRate)
        {
            if (state == WMPPlayState.wmppsUndefined)
            {
                return;
            }
            double position = currentPosition;
            Rebase(position, newRate);
            state = newState;
            OnStateChanged();
        }

        private void Rebase(double position, double newRate)
        {
            basePosition = position;
            baseTime = Now;
            rate = newRate;
        }

        /// <summary>
        /// Applies the ends of the media: running forward past the end stops at 0, running in
        /// reverse down to 0 goes on playing from 0. It raises no StateChanged; the player's
        /// refresh timer reads the state.
        /// </summary>
        private void Update(double now)
        {
            if (rate < 0)
            {
                double reachZero = baseTime + basePosition / -rate;
                if (now < reachZero)
                {
                    return;
                }
                basePosition = 0;
                baseTime = reachZero;
                rate = 1;
                state = WMPPlayState.wmppsPlaying;
            }
            if (rate > 0 && duration > 0)
            {
                double reachEnd = baseTime + (duration - basePosition) / rate;
                if (now < reachEnd)
                {
                    return;
                }
                // At the end this stub goes straight to Stopped at 0, while the control first
                // reports MediaEnded and then Stopped.
                Rebase(0, 0);
                state = WMPPlayState.wmppsStopped;
            }
        }

        private void OnStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }
    }
}

namespace AxWMPLib
{
    using WMPLib;

    /// <summary>
    /// Unlike the Windows Media Player control, which decodes and shows the video with sound, this
    /// stub draws only the file name, the position over the duration and the play state as text on
    /// black.
    /// </summary>
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private string url = "";
        private WMPControls controls = new WMPControls();
        private WMPMedia media;
        private WMPSettings mediaSettings = new WMPSettings();
        private Timer refreshTimer = new Timer();

        public AxWindowsMediaPlayer()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ForeColor = Color.White;
            uiMode = "full";
            refreshTimer.Interval = 250;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            controls.StateChanged += new EventHandler(controls_StateChanged);
        }

        /// <summary>
        /// Kept but never applied, unlike AxHost, which restores the control's saved properties
        /// from it.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public string URL
        {
            get { return url; }
            set
            {
                url = value ?? "";
                if (url.Length > 0)
                {
                    media = WMPMedia.FromFile(this, url);
                    // The file is left Ready at 0 rather than started, whereas the control, with
                    // settings.autoStart true by default, begins playing when URL is set.
                    controls.Load(true, media.duration);
                }
                else
                {
                    // As with the control, no media is loaded and currentMedia is null.
                    media = null;
                    controls.Load(false, 0);
                }
            }
        }

        public WMPControls Ctlcontrols
        {
            get { return controls; }
        }

        public WMPPlayState playState
        {
            get { return controls.State; }
        }

        public WMPMedia currentMedia
        {
            get { return media; }
        }

        public WMPSettings settings
        {
            get { return mediaSettings; }
        }

        /// <summary>
        /// Only stored; the control switches its video to full screen when this is set true.
        /// </summary>
        public bool fullScreen { get; set; }

        /// <summary>
        /// Only stored; no buttons or seek bar are drawn whatever the mode, while the control's
        /// full mode shows its own controls.
        /// </summary>
        public string uiMode { get; set; }

        /// <summary>
        /// Empty in this stub; in AxHost this pair brackets the designer's setup of the ActiveX
        /// control.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            WMPPlayState state = controls.State;
            double position = controls.currentPosition;
            string text = string.Format("{0}\n{1} / {2}\n{3}",
                url.Length > 0 ? Path.GetFileName(url) : "(no media)",
                Clock(position), Clock(media == null ? 0 : media.duration), state);
            using (Brush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(text, Font, brush, 8, 8);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                refreshTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private static string Clock(double seconds)
        {
            int s = (int)seconds;
            return string.Format("{0:d2}:{1:d2}", s / 60, s % 60);
        }

        private void controls_StateChanged(object sender, EventArgs e)
        {
            WMPPlayState state = controls.State;
            refreshTimer.Enabled = state == WMPPlayState.wmppsPlaying ||
                state == WMPPlayState.wmppsScanForward || state == WMPPlayState.wmppsScanReverse;
            Invalidate();
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            controls_StateChanged(sender, e);
        }
    }
}
