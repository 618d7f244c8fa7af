/*
 * Plays a chosen video in the embedded Windows Media Player control and shows the GPS track and
 * three-axis sensor readings that belong to it. When a list entry is opened, LoadVideo reads the
 * samples either from a .dat text file beside the video or through the native ES_GR_GetGPSInfos
 * call. It fills a GPSTrack and the map form's polyline. After that, timerMap_Tick maps the
 * player's current position to a track point and updates the seek bar, labels, map and g-sensor
 * form. The video list is kept as Node elements in config.xml under basedir and is reloaded
 * through movieList after each import or removal. MainForm_Load must run before any list action
 * because it creates movieList, and every resize repositions the bottom controls by measuring
 * text.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PlayBarEX;
using WMPLib;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Xml;
using System.Reflection;

namespace GPSPlayer
{
    /// <summary>
    /// One instance owns the player, the loaded track and the index of the loaded list entry, and
    /// these fields are shared by the loading, timer, button and list handlers.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// LoadVideo(string) passes an unmanaged buffer the size of ES_GR_GPSInfos. It then copies
        /// the struct back from that buffer and walks the first count entries of its infos array.
        /// </summary>
        [DllImport("GPSReader.dll")]
        public static extern void ES_GR_GetGPSInfos(string path, IntPtr pInfo, ref int count);

        public MainForm()
        {
            // All int.Parse and double.Parse calls in the .dat parser use this culture, so the
            // digits are read the same way whatever culture the user has set.
            cultureInfo = new CultureInfo("zh-CN");
            // The folder is only computed here; MainForm_Load creates it before MovieLoader and
            // importVideo read or write config.xml inside it.
            basedir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\GPSPlayer";
            // -1 means nothing is loaded yet, so the first double-click on any entry never takes
            // the same-entry branch and always goes through LoadVideo.
            curSelVideoIndex = -1;
            InitializeComponent();
            // Set after InitializeComponent, so the title and icon from ProjectConfig replace
            // whatever the resources applied to the form.
            this.Text = ProjectConfig.instance.Title;
            this.Icon = ProjectConfig.instance.Icon;
        }

        /// <summary>
        /// 清楚任何使用的资源
        /// </summary>
        /// <param name="disposing">托管资源或非托管资源被销毁,true,只有托管资源被销毁,false</param>
        protected override void Dispose(bool disposing)
        {
            // timerMap, toolTip1 and myMenu1 are constructed with components as their container,
            // so disposing it here releases them along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.myMenu1 = new GPSPlayer.MyMenu(this.components);
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gSensorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanelWorkArea = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelTop = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelPlayer = new System.Windows.Forms.TableLayoutPanel();
            this.panelPlayer = new System.Windows.Forms.Panel();
            this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.musicBar1 = new PlayBarEX.MusicBar();
            this.labelCurrentTime = new System.Windows.Forms.Label();
            this.labelTotalTime = new System.Windows.Forms.Label();
            this.tableLayoutPanelList = new System.Windows.Forms.TableLayoutPanel();
            this.listBoxVideos = new System.Windows.Forms.ListBox();
            this.tableLayoutPanelListButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelAdd = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxAdd = new System.Windows.Forms.PictureBox();
            this.panelButtonsSpace = new System.Windows.Forms.Panel();
            this.tableLayoutPanelRemove = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxRemove = new System.Windows.Forms.PictureBox();
            this.panelBottom1 = new System.Windows.Forms.Panel();
            this.panelBottom13 = new System.Windows.Forms.Panel();
            this.buttonMap = new System.Windows.Forms.PictureBox();
            this.buttonSetting = new System.Windows.Forms.PictureBox();
            this.buttonPic = new System.Windows.Forms.PictureBox();
            this.buttonCap = new System.Windows.Forms.PictureBox();
            this.panelBottom12 = new System.Windows.Forms.Panel();
            this.buttonVolumn = new System.Windows.Forms.PictureBox();
            this.buttonFull = new System.Windows.Forms.PictureBox();
            this.buttonFast = new System.Windows.Forms.PictureBox();
            this.buttonPlay = new System.Windows.Forms.PictureBox();
            this.buttonSlow = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanelBottom2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelBottom21 = new System.Windows.Forms.Panel();
            this.tableLayoutPanelBottom212 = new System.Windows.Forms.TableLayoutPanel();
            this.labelLat = new System.Windows.Forms.Label();
            this.labelLon = new System.Windows.Forms.Label();
            this.pictureBoxBottom21 = new System.Windows.Forms.PictureBox();
            this.panelBottom22 = new System.Windows.Forms.Panel();
            this.labelBottom222 = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelBottom221 = new System.Windows.Forms.Label();
            this.tableLayoutPanelBottom23 = new System.Windows.Forms.TableLayoutPanel();
            this.labelBottom231 = new System.Windows.Forms.Label();
            this.tableLayoutPanelBottom232 = new System.Windows.Forms.TableLayoutPanel();
            this.labelCurrentDist = new System.Windows.Forms.Label();
            this.labelBottom2322 = new System.Windows.Forms.Label();
            this.labelBottom233 = new System.Windows.Forms.Label();
            this.tableLayoutPanelBottom234 = new System.Windows.Forms.TableLayoutPanel();
            this.labelTotalDist = new System.Windows.Forms.Label();
            this.labelBottom2342 = new System.Windows.Forms.Label();
            this.timerMap = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.myMenu1.SuspendLayout();
            this.tableLayoutPanelWorkArea.SuspendLayout();
            this.tableLayoutPanelTop.SuspendLayout();
            this.tableLayoutPanelPlayer.SuspendLayout();
            this.panelPlayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelList.SuspendLayout();
            this.tableLayoutPanelListButtons.SuspendLayout();
            this.tableLayoutPanelAdd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAdd)).BeginInit();
            this.tableLayoutPanelRemove.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemove)).BeginInit();
            this.panelBottom1.SuspendLayout();
            this.panelBottom13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonMap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCap)).BeginInit();
            this.panelBottom12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonVolumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFull)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonPlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSlow)).BeginInit();
            this.tableLayoutPanelBottom2.SuspendLayout();
            this.panelBottom21.SuspendLayout();
            this.tableLayoutPanelBottom212.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBottom21)).BeginInit();
            this.panelBottom22.SuspendLayout();
            this.tableLayoutPanelBottom23.SuspendLayout();
            this.tableLayoutPanelBottom232.SuspendLayout();
            this.tableLayoutPanelBottom234.SuspendLayout();
            this.SuspendLayout();
            // 
            // myMenu1
            // 
            resources.ApplyResources(this.myMenu1, "myMenu1");
            this.myMenu1.ForeColor = System.Drawing.Color.White;
            this.myMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.myMenu1.Name = "myMenu1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importToolStripMenuItem,
            this.settingToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            resources.ApplyResources(this.settingToolStripMenuItem, "settingToolStripMenuItem");
            this.settingToolStripMenuItem.Click += new System.EventHandler(this.settingToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mapToolStripMenuItem,
            this.gSensorToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // mapToolStripMenuItem
            // 
            this.mapToolStripMenuItem.Name = "mapToolStripMenuItem";
            resources.ApplyResources(this.mapToolStripMenuItem, "mapToolStripMenuItem");
            this.mapToolStripMenuItem.Click += new System.EventHandler(this.mapToolStripMenuItem_Click);
            // 
            // gSensorToolStripMenuItem
            // 
            this.gSensorToolStripMenuItem.Name = "gSensorToolStripMenuItem";
            resources.ApplyResources(this.gSensorToolStripMenuItem, "gSensorToolStripMenuItem");
            this.gSensorToolStripMenuItem.Click += new System.EventHandler(this.gSensorToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // tableLayoutPanelWorkArea
            // 
            resources.ApplyResources(this.tableLayoutPanelWorkArea, "tableLayoutPanelWorkArea");
            this.tableLayoutPanelWorkArea.Controls.Add(this.tableLayoutPanelTop, 0, 0);
            this.tableLayoutPanelWorkArea.Controls.Add(this.panelBottom1, 0, 1);
            this.tableLayoutPanelWorkArea.Controls.Add(this.tableLayoutPanelBottom2, 0, 2);
            this.tableLayoutPanelWorkArea.Name = "tableLayoutPanelWorkArea";
            // 
            // tableLayoutPanelTop
            // 
            resources.ApplyResources(this.tableLayoutPanelTop, "tableLayoutPanelTop");
            this.tableLayoutPanelTop.Controls.Add(this.tableLayoutPanelPlayer, 0, 0);
            this.tableLayoutPanelTop.Controls.Add(this.tableLayoutPanelList, 1, 0);
            this.tableLayoutPanelTop.Name = "tableLayoutPanelTop";
            // 
            // tableLayoutPanelPlayer
            // 
            this.tableLayoutPanelPlayer.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.tableLayoutPanelPlayer, "tableLayoutPanelPlayer");
            this.tableLayoutPanelPlayer.Controls.Add(this.panelPlayer, 0, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanelPlayer.Name = "tableLayoutPanelPlayer";
            // 
            // panelPlayer
            // 
            this.panelPlayer.BackColor = System.Drawing.Color.Transparent;
            this.panelPlayer.Controls.Add(this.axWindowsMediaPlayer1);
            resources.ApplyResources(this.panelPlayer, "panelPlayer");
            this.panelPlayer.Name = "panelPlayer";
            // 
            // axWindowsMediaPlayer1
            // 
            resources.ApplyResources(this.axWindowsMediaPlayer1, "axWindowsMediaPlayer1");
            this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
            this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.musicBar1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelCurrentTime, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelTotalTime, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // musicBar1
            // 
            this.musicBar1.BackColor = System.Drawing.Color.Transparent;
            this.musicBar1.BarWidth = 4;
            resources.ApplyResources(this.musicBar1, "musicBar1");
            this.musicBar1.MaxValue = 100;
            this.musicBar1.Name = "musicBar1";
            this.musicBar1.Value = 0;
            this.musicBar1.OnValueChanged += new PlayBarEX.MusicBar.ValueChanged(this.musicBar1_OnValueChanged);
            // 
            // labelCurrentTime
            // 
            resources.ApplyResources(this.labelCurrentTime, "labelCurrentTime");
            this.labelCurrentTime.ForeColor = System.Drawing.Color.White;
            this.labelCurrentTime.Name = "labelCurrentTime";
            // 
            // labelTotalTime
            // 
            resources.ApplyResources(this.labelTotalTime, "labelTotalTime");
            this.labelTotalTime.ForeColor = System.Drawing.Color.White;
            this.labelTotalTime.Name = "labelTotalTime";
            // 
            // tableLayoutPanelList
            // 
            this.tableLayoutPanelList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(44)))), ((int)(((byte)(47)))));
            resources.ApplyResources(this.tableLayoutPanelList, "tableLayoutPanelList");
            this.tableLayoutPanelList.Controls.Add(this.listBoxVideos, 0, 1);
            this.tableLayoutPanelList.Controls.Add(this.tableLayoutPanelListButtons, 0, 2);
            this.tableLayoutPanelList.Name = "tableLayoutPanelList";
            // 
            // listBoxVideos
            // 
            this.listBoxVideos.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(44)))), ((int)(((byte)(47)))));
            this.listBoxVideos.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.listBoxVideos, "listBoxVideos");
            this.listBoxVideos.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBoxVideos.ForeColor = System.Drawing.Color.White;
            this.listBoxVideos.FormattingEnabled = true;
            this.listBoxVideos.Name = "listBoxVideos";
            this.listBoxVideos.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxVideos.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxVideos_DrawItem);
            this.listBoxVideos.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxVideos_MeasureItem);
            this.listBoxVideos.DoubleClick += new System.EventHandler(this.listBoxVideos_DoubleClick);
            // 
            // tableLayoutPanelListButtons
            // 
            this.tableLayoutPanelListButtons.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanelListButtons, "tableLayoutPanelListButtons");
            this.tableLayoutPanelListButtons.Controls.Add(this.tableLayoutPanelAdd, 0, 0);
            this.tableLayoutPanelListButtons.Controls.Add(this.panelButtonsSpace, 1, 0);
            this.tableLayoutPanelListButtons.Controls.Add(this.tableLayoutPanelRemove, 2, 0);
            this.tableLayoutPanelListButtons.Name = "tableLayoutPanelListButtons";
            // 
            // tableLayoutPanelAdd
            // 
            resources.ApplyResources(this.tableLayoutPanelAdd, "tableLayoutPanelAdd");
            this.tableLayoutPanelAdd.Controls.Add(this.pictureBoxAdd, 1, 1);
            this.tableLayoutPanelAdd.Name = "tableLayoutPanelAdd";
            this.toolTip1.SetToolTip(this.tableLayoutPanelAdd, resources.GetString("tableLayoutPanelAdd.ToolTip"));
            this.tableLayoutPanelAdd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tableLayoutPanelAdd_MouseDown);
            this.tableLayoutPanelAdd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tableLayoutPanelAdd_MouseUp);
            // 
            // pictureBoxAdd
            // 
            resources.ApplyResources(this.pictureBoxAdd, "pictureBoxAdd");
            this.pictureBoxAdd.Image = global::GPSPlayer.Properties.Resources.add;
            this.pictureBoxAdd.Name = "pictureBoxAdd";
            this.pictureBoxAdd.TabStop = false;
            // 
            // panelButtonsSpace
            // 
            resources.ApplyResources(this.panelButtonsSpace, "panelButtonsSpace");
            this.panelButtonsSpace.Name = "panelButtonsSpace";
            // 
            // tableLayoutPanelRemove
            // 
            resources.ApplyResources(this.tableLayoutPanelRemove, "tableLayoutPanelRemove");
            this.tableLayoutPanelRemove.Controls.Add(this.pictureBoxRemove, 1, 1);
            this.tableLayoutPanelRemove.Name = "tableLayoutPanelRemove";
            this.toolTip1.SetToolTip(this.tableLayoutPanelRemove, resources.GetString("tableLayoutPanelRemove.ToolTip"));
            this.tableLayoutPanelRemove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tableLayoutPanelRemove_MouseDown);
            this.tableLayoutPanelRemove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tableLayoutPanelRemove_MouseUp);
            // 
            // pictureBoxRemove
            // 
            resources.ApplyResources(this.pictureBoxRemove, "pictureBoxRemove");
            this.pictureBoxRemove.Image = global::GPSPlayer.Properties.Resources.remove;
            this.pictureBoxRemove.Name = "pictureBoxRemove";
            this.pictureBoxRemove.TabStop = false;
            // 
            // panelBottom1
            // 
            resources.ApplyResources(this.panelBottom1, "panelBottom1");
            this.panelBottom1.Controls.Add(this.panelBottom13);
            this.panelBottom1.Controls.Add(this.panelBottom12);
            this.panelBottom1.Name = "panelBottom1";
            // 
            // panelBottom13
            // 
            resources.ApplyResources(this.panelBottom13, "panelBottom13");
            this.panelBottom13.BackColor = System.Drawing.Color.Transparent;
            this.panelBottom13.Controls.Add(this.buttonMap);
            this.panelBottom13.Controls.Add(this.buttonSetting);
            this.panelBottom13.Controls.Add(this.buttonPic);
            this.panelBottom13.Controls.Add(this.buttonCap);
            this.panelBottom13.Name = "panelBottom13";
            // 
            // buttonMap
            // 
            this.buttonMap.Image = global::GPSPlayer.Properties.Resources.map_32;
            resources.ApplyResources(this.buttonMap, "buttonMap");
            this.buttonMap.Name = "buttonMap";
            this.buttonMap.TabStop = false;
            this.toolTip1.SetToolTip(this.buttonMap, resources.GetString("buttonMap.ToolTip"));
            this.buttonMap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonMap_MouseDown);
            this.buttonMap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonMap_MouseUp);
            // 
            // buttonSetting
            // 
            this.buttonSetting.Image = global::GPSPlayer.Properties.Resources.setting_32;
            resources.ApplyResources(this.buttonSetting, "buttonSetting");
            this.buttonSetting.Name = "buttonSetting";
            this.buttonSetting.TabStop = false;
            this.toolTip1.SetToolTip(this.buttonSetting, resources.GetString("buttonSetting.ToolTip"));
            this.buttonSetting.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonSetting_MouseDown);
            this.buttonSetting.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonSetting_MouseUp);
            // 
            // buttonPic
            // 
            this.buttonPic.Image = global::GPSPlayer.Properties.Resources.pic_32;
            resources.ApplyResources(this.buttonPic, "buttonPic");
            this.buttonPic.Name = "buttonPic";
            this.buttonPic.TabStop = false;
            this.toolTip1.SetToolTip(this.buttonPic, resources.GetString("buttonPic.ToolTip"));
            this.buttonPic.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonPic_MouseDown);
            this.buttonPic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonPic_MouseUp);
            // 
            // buttonCap
            // 
            this.buttonCap.Image = global::GPSPlayer.Properties.Resources.cap_32;
            resources.ApplyResources(this.buttonCap, "buttonCap");
            this.buttonCap.Name = "buttonCap";
            this.buttonCap.TabStop = false;
            this.toolTip1.SetToolTip(this.buttonCap, resources.GetString("buttonCap.ToolTip"));
            this.buttonCap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCap_MouseDown);
            this.buttonCap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonCap_MouseUp);
            // 
            // panelBottom12
            // 
            resources.ApplyResources(this.panelBottom12, "panelBottom12");
            this.panelBottom12.BackColor = System.Drawing.Color.Transparent;
            this.panelBottom12.Controls.Add(this.buttonVolumn);
            this.panelBottom12.Controls.Add(this.buttonFull);
            this.panelBottom12.Controls.Add(this.buttonFast);
            this.panelBottom12.Controls.Add(this.buttonPlay);
            this.panelBottom12.Controls.Add(this.buttonSlow);
            this.panelBottom12.Name = "panelBottom12";
            // 
            // buttonVolumn
            // 
            this.buttonVolumn.Image = global::GPSPlayer.Properties.Resources.volumn_48;
            resources.ApplyResources(this.buttonVolumn, "buttonVolumn");
            this.buttonVolumn.Name = "buttonVolumn";
            this.buttonVolumn.TabStop = false;
            this.buttonVolumn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonVolumn_MouseDown);
            this.buttonVolumn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonVolumn_MouseUp);
            // 
            // buttonFull
            // 
            this.buttonFull.Image = global::GPSPlayer.Properties.Resources.full_48;
            resources.ApplyResources(this.buttonFull, "buttonFull");
            this.buttonFull.Name = "buttonFull";
            this.buttonFull.TabStop = false;
            this.toolTip1.SetToolTip(this.buttonFull, resources.GetString("buttonFull.ToolTip"));
            this.buttonFull.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFull_MouseDown);
            this.buttonFull.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonFull_MouseUp);
            // 
            // buttonFast
            // 
            this.buttonFast.Image = global::GPSPlayer.Properties.Resources.fast_48;
            resources.ApplyResources(this.buttonFast, "buttonFast");
            this.buttonFast.Name = "buttonFast";
            this.buttonFast.TabStop = false;
            this.toolTip1.SetToolTip(this.buttonFast, resources.GetString("buttonFast.ToolTip"));
            this.buttonFast.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFast_MouseDown);
            this.buttonFast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonFast_MouseUp);
            // 
            // buttonPlay
            // 
            this.buttonPlay.Image = global::GPSPlayer.Properties.Resources.play_48;
            resources.ApplyResources(this.buttonPlay, "buttonPlay");
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.TabStop = false;
            this.buttonPlay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonPlay_MouseDown);
            this.buttonPlay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonPlay_MouseUp);
            // 
            // buttonSlow
            // 
            this.buttonSlow.Image = global::GPSPlayer.Properties.Resources.slow_48;
            resources.ApplyResources(this.buttonSlow, "buttonSlow");
            this.buttonSlow.Name = "buttonSlow";
            this.buttonSlow.TabStop = false;
            this.toolTip1.SetToolTip(this.buttonSlow, resources.GetString("buttonSlow.ToolTip"));
            this.buttonSlow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonSlow_MouseDown);
            this.buttonSlow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonSlow_MouseUp);
            // 
            // tableLayoutPanelBottom2
            // 
            resources.ApplyResources(this.tableLayoutPanelBottom2, "tableLayoutPanelBottom2");
            this.tableLayoutPanelBottom2.Controls.Add(this.panelBottom21, 0, 0);
            this.tableLayoutPanelBottom2.Controls.Add(this.panelBottom22, 1, 0);
            this.tableLayoutPanelBottom2.Controls.Add(this.tableLayoutPanelBottom23, 2, 0);
            this.tableLayoutPanelBottom2.ForeColor = System.Drawing.Color.White;
            this.tableLayoutPanelBottom2.Name = "tableLayoutPanelBottom2";
            this.tableLayoutPanelBottom2.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanelBottom2_CellPaint);
            // 
            // panelBottom21
            // 
            this.panelBottom21.BackColor = System.Drawing.Color.Transparent;
            this.panelBottom21.Controls.Add(this.tableLayoutPanelBottom212);
            this.panelBottom21.Controls.Add(this.pictureBoxBottom21);
            resources.ApplyResources(this.panelBottom21, "panelBottom21");
            this.panelBottom21.Name = "panelBottom21";
            // 
            // tableLayoutPanelBottom212
            // 
            resources.ApplyResources(this.tableLayoutPanelBottom212, "tableLayoutPanelBottom212");
            this.tableLayoutPanelBottom212.Controls.Add(this.labelLat, 0, 0);
            this.tableLayoutPanelBottom212.Controls.Add(this.labelLon, 0, 1);
            this.tableLayoutPanelBottom212.Name = "tableLayoutPanelBottom212";
            // 
            // labelLat
            // 
            resources.ApplyResources(this.labelLat, "labelLat");
            this.labelLat.Name = "labelLat";
            // 
            // labelLon
            // 
            resources.ApplyResources(this.labelLon, "labelLon");
            this.labelLon.Name = "labelLon";
            // 
            // pictureBoxBottom21
            // 
            this.pictureBoxBottom21.Image = global::GPSPlayer.Properties.Resources.loc;
            resources.ApplyResources(this.pictureBoxBottom21, "pictureBoxBottom21");
            this.pictureBoxBottom21.Name = "pictureBoxBottom21";
            this.pictureBoxBottom21.TabStop = false;
            // 
            // panelBottom22
            // 
            this.panelBottom22.BackColor = System.Drawing.Color.Transparent;
            this.panelBottom22.Controls.Add(this.labelBottom222);
            this.panelBottom22.Controls.Add(this.labelSpeed);
            this.panelBottom22.Controls.Add(this.labelBottom221);
            resources.ApplyResources(this.panelBottom22, "panelBottom22");
            this.panelBottom22.Name = "panelBottom22";
            // 
            // labelBottom222
            // 
            resources.ApplyResources(this.labelBottom222, "labelBottom222");
            this.labelBottom222.Name = "labelBottom222";
            // 
            // labelSpeed
            // 
            resources.ApplyResources(this.labelSpeed, "labelSpeed");
            this.labelSpeed.Name = "labelSpeed";
            // 
            // labelBottom221
            // 
            resources.ApplyResources(this.labelBottom221, "labelBottom221");
            this.labelBottom221.Name = "labelBottom221";
            // 
            // tableLayoutPanelBottom23
            // 
            this.tableLayoutPanelBottom23.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanelBottom23, "tableLayoutPanelBottom23");
            this.tableLayoutPanelBottom23.Controls.Add(this.labelBottom231, 0, 0);
            this.tableLayoutPanelBottom23.Controls.Add(this.tableLayoutPanelBottom232, 0, 1);
            this.tableLayoutPanelBottom23.Controls.Add(this.labelBottom233, 0, 2);
            this.tableLayoutPanelBottom23.Controls.Add(this.tableLayoutPanelBottom234, 0, 3);
            this.tableLayoutPanelBottom23.Name = "tableLayoutPanelBottom23";
            // 
            // labelBottom231
            // 
            resources.ApplyResources(this.labelBottom231, "labelBottom231");
            this.labelBottom231.Name = "labelBottom231";
            // 
            // tableLayoutPanelBottom232
            // 
            resources.ApplyResources(this.tableLayoutPanelBottom232, "tableLayoutPanelBottom232");
            this.tableLayoutPanelBottom232.Controls.Add(this.labelCurrentDist, 0, 0);
            this.tableLayoutPanelBottom232.Controls.Add(this.labelBottom2322, 1, 0);
            this.tableLayoutPanelBottom232.Name = "tableLayoutPanelBottom232";
            // 
            // labelCurrentDist
            // 
            resources.ApplyResources(this.labelCurrentDist, "labelCurrentDist");
            this.labelCurrentDist.Name = "labelCurrentDist";
            // 
            // labelBottom2322
            // 
            resources.ApplyResources(this.labelBottom2322, "labelBottom2322");
            this.labelBottom2322.Name = "labelBottom2322";
            // 
            // labelBottom233
            // 
            resources.ApplyResources(this.labelBottom233, "labelBottom233");
            this.labelBottom233.Name = "labelBottom233";
            // 
            // tableLayoutPanelBottom234
            // 
            resources.ApplyResources(this.tableLayoutPanelBottom234, "tableLayoutPanelBottom234");
            this.tableLayoutPanelBottom234.Controls.Add(this.labelTotalDist, 0, 0);
            this.tableLayoutPanelBottom234.Controls.Add(this.labelBottom2342, 1, 0);
            this.tableLayoutPanelBottom234.Name = "tableLayoutPanelBottom234";
            // 
            // labelTotalDist
            // 
            resources.ApplyResources(this.labelTotalDist, "labelTotalDist");
            this.labelTotalDist.Name = "labelTotalDist";
            // 
            // labelBottom2342
            // 
            resources.ApplyResources(this.labelBottom2342, "labelBottom2342");
            this.labelBottom2342.Name = "labelBottom2342";
            // 
            // timerMap
            // 
            this.timerMap.Tick += new System.EventHandler(this.timerMap_Tick);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelWorkArea);
            this.Controls.Add(this.myMenu1);
            this.MainMenuStrip = this.myMenu1;
            this.Name = "MainForm";
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.myMenu1.ResumeLayout(false);
            this.myMenu1.PerformLayout();
            this.tableLayoutPanelWorkArea.ResumeLayout(false);
            this.tableLayoutPanelTop.ResumeLayout(false);
            this.tableLayoutPanelPlayer.ResumeLayout(false);
            this.panelPlayer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanelList.ResumeLayout(false);
            this.tableLayoutPanelListButtons.ResumeLayout(false);
            this.tableLayoutPanelAdd.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAdd)).EndInit();
            this.tableLayoutPanelRemove.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemove)).EndInit();
            this.panelBottom1.ResumeLayout(false);
            this.panelBottom13.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonMap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCap)).EndInit();
            this.panelBottom12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonVolumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFull)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonPlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSlow)).EndInit();
            this.tableLayoutPanelBottom2.ResumeLayout(false);
            this.panelBottom21.ResumeLayout(false);
            this.tableLayoutPanelBottom212.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBottom21)).EndInit();
            this.panelBottom22.ResumeLayout(false);
            this.panelBottom22.PerformLayout();
            this.tableLayoutPanelBottom23.ResumeLayout(false);
            this.tableLayoutPanelBottom232.ResumeLayout(false);
            this.tableLayoutPanelBottom234.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Container passed to the timer, tooltip and menu so that Dispose can release them
        /// together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GPSPlayer.MyMenu myMenu1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gSensorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelWorkArea;
        /// <summary>
        /// Its Tick handler drives all playback-time UI updates; LoadVideo and DoButtonPlayPress
        /// start it.
        /// </summary>
        private System.Windows.Forms.Timer timerMap;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTop;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPlayer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelList;
        private System.Windows.Forms.ListBox listBoxVideos;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelListButtons;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelAdd;
        private System.Windows.Forms.PictureBox pictureBoxAdd;
        private System.Windows.Forms.Panel panelButtonsSpace;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRemove;
        private System.Windows.Forms.PictureBox pictureBoxRemove;
        private System.Windows.Forms.Panel panelBottom1;
        private System.Windows.Forms.Panel panelBottom12;
        private System.Windows.Forms.PictureBox buttonSlow;
        private System.Windows.Forms.PictureBox buttonPlay;
        private System.Windows.Forms.PictureBox buttonFull;
        private System.Windows.Forms.PictureBox buttonFast;
        private System.Windows.Forms.Panel panelBottom13;
        private System.Windows.Forms.PictureBox buttonCap;
        private System.Windows.Forms.PictureBox buttonMap;
        private System.Windows.Forms.PictureBox buttonSetting;
        private System.Windows.Forms.PictureBox buttonPic;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottom2;
        private System.Windows.Forms.Panel panelBottom21;
        private System.Windows.Forms.PictureBox pictureBoxBottom21;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottom212;
        private System.Windows.Forms.Label labelLat;
        private System.Windows.Forms.Label labelLon;
        private System.Windows.Forms.Panel panelBottom22;
        private System.Windows.Forms.Label labelBottom221;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelBottom222;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottom23;
        private System.Windows.Forms.Label labelBottom231;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottom232;
        private System.Windows.Forms.Label labelCurrentDist;
        private System.Windows.Forms.Label labelBottom2322;
        private System.Windows.Forms.Label labelBottom233;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottom234;
        private System.Windows.Forms.Label labelTotalDist;
        private System.Windows.Forms.Label labelBottom2342;
        private System.Windows.Forms.Panel panelPlayer;
        /// <summary>
        /// The single player whose playState, currentPosition and currentMedia are read by almost
        /// every handler in the form.
        /// </summary>
        private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The seek bar runs from 0 to 100 (MaxValue), so its Value is a percentage of the media
        /// duration in both directions.
        /// </summary>
        private PlayBarEX.MusicBar musicBar1;
        private System.Windows.Forms.Label labelCurrentTime;
        private System.Windows.Forms.Label labelTotalTime;
        private System.Windows.Forms.PictureBox buttonVolumn;

        /// <summary>
        /// Replaced with a new GPSTrack on each LoadVideo and set to null when the loaded entry is
        /// removed; timerMap_Tick does nothing while it is null.
        /// </summary>
        private GPSTrack track;
        /// <summary>
        /// Created once in the constructor and used only for parsing the .dat records.
        /// </summary>
        private CultureInfo cultureInfo;

        /// <summary>
        /// Public hook that sets the View menu check marks from the two visibility flags the caller
        /// passes in.
        /// </summary>
        public void ShowViewMenu(bool isMapFormShow, bool isGSensorFormShow)
        {
            // Only the check marks change here; showing or hiding the forms is done through
            // FormsControler.ShowForm.
            mapToolStripMenuItem.Checked = isMapFormShow;
            gSensorToolStripMenuItem.Checked = isGSensorFormShow;
        }

        /// <summary>
        /// Both the View &gt; Map menu and the map button come here. The flag is flipped first so
        /// that ShowForm acts on the new value.
        /// </summary>
        private void ShowMap()
        {
            FormsControler.Instance.isMapFormShow=!FormsControler.Instance.isMapFormShow;
            FormsControler.Instance.ShowForm();
        }

        /// <summary>
        /// Picks which loader to use for a list index. The sidecar path is the entry's dir plus the
        /// video name without extension plus ".dat"; for a video a.mp4 in dir D:\clips the path is
        /// D:\clips\a.dat.
        /// </summary>
        private void LoadVideo(int index)
        {
            // Out-of-range indexes, including -1 and any index into an empty list, return without
            // touching the player or the track.
            if (index < 0 || index > movieList.Count - 1)
                return;
            MovieInfo info = (MovieInfo)movieList[index];
            string mappath = info.dir + @"\" + Path.GetFileNameWithoutExtension(info.filename) + @".dat";
            // If the sidecar exists, its text records are the GPS source; otherwise the native
            // reader is asked to pull GPS data from the video itself.
            if (File.Exists(mappath))
            {
                LoadVideo(info.filename, mappath);
            }
            else
                LoadVideo(info.filename);
        }

        /// <summary>
        /// Starts playback, then rebuilds the track and map polyline from the native reader. Each
        /// sample is turned into signed degrees, a millisecond offset from the first valid sample
        /// time, and sensor values scaled by 100.
        /// </summary>
        private void LoadVideo(string movname)
        {
            MapForm mapForm= FormsControler.Instance.mapForm;

            // The return comes before the player, map or track are reset, so a missing file leaves
            // the previous video's state in place.
            if (!File.Exists(movname))
            {
                MessageBox.Show(Resource1.FileNotExist,Resource1.Hint,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }
            // The URL is set and play is called before the GPS data is read, so the video starts
            // while the samples are still being processed.
            axWindowsMediaPlayer1.URL = movname;
            axWindowsMediaPlayer1.Ctlcontrols.play();

            // Shows the pause image right away, because playback has just been started.
            ShowBottom12Image(buttonPlay, Properties.Resources.pause_48, Properties.Resources.pause_64, Properties.Resources.pause_72,
                Properties.Resources.pause_80, Properties.Resources.pause_96, Properties.Resources.pause_128);
            // A Windows Forms timer raises Tick on this UI thread. Ticks therefore run only when
            // the thread pumps messages, for example after this method returns or while a message
            // box below is open.
            this.timerMap.Start();

            // Map and track state are cleared before refilling, so a video with no usable samples
            // ends up with an empty track rather than the previous one.
            mapForm.firstPoint = null;
            track = new GPSTrack();
            mapForm.lineArray = new List<GPoint>();

            //创建结构体
            ES_GR_GPSInfos infos = new ES_GR_GPSInfos();
            //创建空间
            IntPtr pInfos = Marshal.AllocHGlobal(Marshal.SizeOf(infos));
            // The native call sets this to the number of valid entries; it stays 0 if nothing is
            // written, and then the loop below does not run.
            int count = 0;
            MainForm.ES_GR_GetGPSInfos(movname, pInfos, ref count);
            //转换类型
            infos = (ES_GR_GPSInfos)Marshal.PtrToStructure(pInfos, typeof(ES_GR_GPSInfos));
            Marshal.FreeHGlobal(pInfos);

            // DateTime(0) has zero ticks and unspecified kind, so its ToBinary() is 0; that value
            // marks that no start time has been taken yet.
            DateTime startDate = new DateTime(0);

            // The loop relies on count not exceeding the length of infos.infos.
            for (int i = 0; i < count; i++)
            {
                ES_GR_GPSInfo info = infos.infos[i];

                try
                {
                // An invalid field, for example month 0, makes the constructor throw. The catch
                // below then skips the sample before it can become the start time.
                DateTime date = new DateTime(info.year, info.month, info.day, info.hour, info.minute, info.second);

                // The first sample with a valid date anchors time zero and the track start, even
                // if the hemisphere checks below then reject that same sample.
                if (startDate.ToBinary() == 0)
                {
                    startDate = date;
                    track.setStartTime(date);
                }

                // Samples whose hemisphere letters are not N/S and E/W are dropped entirely: they
                // go into neither the polyline nor the track.
                if (info.ns != 'N' && info.ns != 'S')
                    continue;
                if (info.ew != 'E' && info.ew != 'W')
                    continue;

                // Whole seconds since the anchor; a sample 5 s after the first valid one gives 5,
                // which is passed on as 5000 ms.
                double timestamp = date.Subtract(startDate).TotalSeconds;

                // South latitudes and west longitudes become negative, so a reading of 22.5 with
                // 'S' is stored as -22.5.
                if (info.ns == 'S')
                    info.lat = -info.lat;
                if (info.ew == 'W')
                    info.lon = -info.lon;

                   {
                    // Coordinates are converted with the invariant culture so the strings handed
                    // to the map always use '.' as the decimal separator.
                    mapForm.lineArray.Add(new GPoint(Convert.ToString(info.lat, System.Globalization.CultureInfo.InvariantCulture),
                        Convert.ToString(info.lon, System.Globalization.CultureInfo.InvariantCulture)));
                    // The first accepted point is kept as the map's initial fly-to target.
                    if (mapForm.firstPoint == null)
                    {
                        mapForm.firstPoint = new GPoint(Convert.ToString(info.lat, System.Globalization.CultureInfo.InvariantCulture),
                            Convert.ToString(info.lon, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    // Sensor readings are multiplied by 100 and cast to short, which truncates:
                    // 0.987 becomes 98. The native speed value is passed through unchanged.
                    track.addPoint(info.lat, info.lon, timestamp * 1000,
                        (short)(info.x * 100), (short)(info.y * 100), (short)(info.z * 100), info.speed);
                }
                }
                catch (Exception ex)
                {
                    // A failing sample is written to the console and the loop moves on, so one bad
                    // entry does not stop the rest of the track from loading.
                    Console.Out.WriteLine(ex);
                }
            }

            // Runs once, after every accepted sample has been added to the track.
            track.buildSpeed();
            // The polyline is pushed only when the map page's script is loaded; otherwise
            // lineArray and firstPoint are simply left on the map form.
            if (mapForm.isJSLoaded)
            {
                // With no points, the map's existing points are cleared, so the previous video's
                // route does not stay on screen.
                if (mapForm.lineArray.Count > 0)
                    mapForm.browser.AddPline(mapForm.lineArray);
                else
                    mapForm.browser.ClearPoints();
                mapForm.browser.MoveAnFlyTo(mapForm.firstPoint);
            }

            // An empty track triggers a warning and re-enables the list, which
            // listBoxVideos_DoubleClick may have disabled before loading.
            if(track.isEmpty())
            {
                MessageBox.Show(Resource1.NoGPSData,Resource1.Hint, MessageBoxButtons.OK,MessageBoxIcon.Warning );
                VideoListEnable(true);
            }
        }

        /// <summary>
        /// Same steps as the native loader, but the samples come from the sidecar text file. There,
        /// each record holds hemisphere letters, digit-encoded coordinates, a 14-digit timestamp at
        /// its end and, in longer records, sixteen sensor triples.
        /// </summary>
        private void LoadVideo(string movname,string mapname)
        {
            MapForm mapForm = FormsControler.Instance.mapForm;

            // A missing video returns before any state is reset, just as in the other overload.
            if (!File.Exists(movname))
            {
                MessageBox.Show(Resource1.FileNotExist, Resource1.Hint, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            axWindowsMediaPlayer1.URL = movname;
            axWindowsMediaPlayer1.Ctlcontrols.play();

            ShowBottom12Image(buttonPlay, Properties.Resources.pause_48, Properties.Resources.pause_64, Properties.Resources.pause_72,
                Properties.Resources.pause_80, Properties.Resources.pause_96, Properties.Resources.pause_128);
            this.timerMap.Start();

            mapForm.firstPoint = null;
            track = new GPSTrack();
            mapForm.lineArray = new List<GPoint>();

            // If the sidecar is gone, nothing is parsed; the track stays empty and the warning at
            // the end is shown.
            if (File.Exists(mapname))
            {
                // The whole sidecar is read at once as ASCII text and then closed before parsing.
                StreamReader sr = new StreamReader(mapname, Encoding.ASCII);
                string result = sr.ReadToEnd();
                sr.Close();
                // Records are separated by either of these two control characters; each piece
                // produced by Split is parsed as one record.
                char[] separator = new char[] { (char)0x03, (char)0x0C };
                string[] datas = result.Split(separator);
                DateTime startDate = new DateTime(0);
                // The loop stops one short of the array, so the piece after the last separator is
                // never parsed; for "A|B|" split on '|' that piece is the empty string and only A
                // and B are read.
                for (int i = 0; i < datas.Length - 1; i++)
                {
                    try
                    {
                        // The first record that reaches this point sets the start time from its
                        // last 14 characters, read as a 4-digit year and then 2-digit month, day,
                        // hour, minute and second.
                        if (startDate.ToBinary() == 0)
                        {
                            int dataLen = datas[i].Length;
                            startDate = new DateTime(int.Parse(datas[i].Substring(dataLen - 14, 4), cultureInfo),
                                int.Parse(datas[i].Substring(dataLen - 10, 2), cultureInfo),
                                int.Parse(datas[i].Substring(dataLen - 8, 2), cultureInfo),
                                int.Parse(datas[i].Substring(dataLen - 6, 2), cultureInfo),
                                int.Parse(datas[i].Substring(dataLen - 4, 2), cultureInfo),
                                int.Parse(datas[i].Substring(dataLen - 2, 2), cultureInfo));
                            // The start is set before the hemisphere checks, so a record that is
                            // later rejected can still define time zero.
                            track.setStartTime(startDate);
                        }

                        // The character at index 0 must be N or S and the one at index 9 must be E
                        // or W. A record too short for either index throws and is skipped by the
                        // outer catch.
                        if (datas[i][0] != 'N' && datas[i][0] != 'S')
                            continue;
                        if (datas[i][9] != 'E' && datas[i][9] != 'W')
                            continue;

                        // Every accepted record uses the same trailing 14-character timestamp
                        // layout as the start time.
                        int offset = datas[i].Length - 14;
                        DateTime date = new DateTime(int.Parse(datas[i].Substring(offset, 4), cultureInfo),
                                int.Parse(datas[i].Substring(offset + 4, 2), cultureInfo),
                                int.Parse(datas[i].Substring(offset + 6, 2), cultureInfo),
                                int.Parse(datas[i].Substring(offset + 8, 2), cultureInfo),
                                int.Parse(datas[i].Substring(offset + 10, 2), cultureInfo),
                                int.Parse(datas[i].Substring(offset + 12, 2), cultureInfo));
                        // Offset in whole seconds from the first record's time, converted to
                        // milliseconds when it is added to the track.
                        double timestamp = date.Subtract(startDate).TotalSeconds;

                        double lat = 0, lon = 0;
                        if (datas[i][0] == 'N')
                        {
                            // Latitude is the two digits at positions 1–2 plus the six digits at
                            // 3–8 divided by 600000. For N31123456 this gives 31 + 123456/600000 =
                            // 31.20576.
                            lat = double.Parse(datas[i].Substring(1, 2), cultureInfo);
                            lat += double.Parse(datas[i].Substring(3, 6), cultureInfo) / 600000;
                        }
                        else if (datas[i][0] == 'S')
                        {
                            // For S, both parts are subtracted, so the same digits give -31.20576.
                            lat = -double.Parse(datas[i].Substring(1, 2), cultureInfo);
                            lat -= double.Parse(datas[i].Substring(3, 6), cultureInfo) / 600000;
                        }
                        if (datas[i][9] == 'E')
                        {
                            // Longitude is the three digits at 10–12 plus the six digits at 13–18
                            // divided by 600000; E121300000 gives 121 + 0.5 = 121.5, and W gives
                            // -121.5.
                            lon = double.Parse(datas[i].Substring(10, 3), cultureInfo);
                            lon += double.Parse(datas[i].Substring(13, 6), cultureInfo) / 600000;
                        }
                        else if (datas[i][9] == 'W')
                        {
                            lon = -double.Parse(datas[i].Substring(10, 3), cultureInfo);
                            lon -= double.Parse(datas[i].Substring(13, 6), cultureInfo) / 600000;
                        }
                        // Points go into the polyline before the length check, so short records
                        // still appear on the map.
                        mapForm.lineArray.Add(new GPoint(Convert.ToString(lat, System.Globalization.CultureInfo.InvariantCulture),
                            Convert.ToString(lon, System.Globalization.CultureInfo.InvariantCulture)));
                        if (mapForm.firstPoint == null)
                        {
                            mapForm.firstPoint = new GPoint(Convert.ToString(lat, System.Globalization.CultureInfo.InvariantCulture),
                                Convert.ToString(lon, System.Globalization.CultureInfo.InvariantCulture));
                        }

                        // Records under 64 characters carry coordinates and time only, so they are
                        // added with zero sensor values and zero speed.
                        if (datas[i].Length < 64)
                        {
                            track.addPoint(lat, lon, timestamp * 1000, 0, 0, 0, 0);
                            continue;
                        }

                        // The sensor block starts at index 27 and holds 16 groups of 12
                        // characters, with x, y and z taking 4 characters each. Summing each value
                        // divided by 1600 equals the mean of the 16 values divided by 100.
                        int index = 27;
                        double x = 0, y = 0, z = 0;
                        try
                        {
                            // Sixteen groups read up to index 27 + 16*12 = 219; if all groups are
                            // "0100", x = 16*100/1600 = 1.0, which is stored below as 100.
                            for (int j = 0; j < 16; j++)
                            {
                                String ss = datas[i].Substring(index, 4);
                                x += double.Parse(ss, cultureInfo) / 1600;
                                ss = datas[i].Substring(index + 4, 4);
                                y += double.Parse(ss, cultureInfo) / 1600;
                                ss = datas[i].Substring(index + 8, 4);
                                z += double.Parse(ss, cultureInfo) / 1600;
                                index += 12;
                            }
                        }
                        catch (Exception ex)
                        {
                            // If a group cannot be read, this inner catch keeps the sums gathered
                            // so far, and the point is still added with them.
                            Console.Out.WriteLine(ex);
                        }

                        // This format has no speed field, so 0 is passed and speed is left to
                        // buildSpeed.
                        track.addPoint(lat, lon, timestamp * 1000,
                            (short)(x * 100), (short)(y * 100), (short)(z * 100), 0);
                    }
                    catch (Exception ex)
                    {
                        // Any other parse failure skips just this record; later records are still
                        // read.
                        Console.Out.WriteLine(ex);
                    }
                }
            }
            track.buildSpeed();
            if (mapForm.isJSLoaded)
            {
                if (mapForm.lineArray.Count > 0)
                    mapForm.browser.AddPline(mapForm.lineArray);
                else
                    mapForm.browser.ClearPoints();
                mapForm.browser.MoveAnFlyTo(mapForm.firstPoint);
            }

            if (track.isEmpty())
            {
                MessageBox.Show(Resource1.NoGPSData, Resource1.Hint, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Re-enables the list through the controller's mainForm reference rather than
                // through this, which is what the native loader uses.
                FormsControler.Instance.mainForm.VideoListEnable(true);
            }
        }

        /// <summary>
        /// Turns the bar's 0–100 value into seconds: 25 on a 200 s video seeks to 50 s. With
        /// nothing loaded, the bar is snapped back to 0 instead.
        /// </summary>
        private void musicBar1_OnValueChanged(PlayBarEX.MusicBar sender, double Value)
        {
            if (axWindowsMediaPlayer1.playState != WMPPlayState.wmppsUndefined)
                axWindowsMediaPlayer1.Ctlcontrols.currentPosition = Value * axWindowsMediaPlayer1.currentMedia.duration / 100;
            else
                musicBar1.Value = 0;
        }




        #region video play refresh

        /// <summary>
        /// Per-tick refresh: it stops the player if the video file has gone, keeps the full-screen
        /// mode and the play/pause image in step with the player, updates the seek bar and times,
        /// then looks up the GPS point for the current position and pushes it to the labels, map
        /// and g-sensor form.
        /// </summary>
        private void timerMap_Tick(object sender, EventArgs e)
        {
            // With no track (before the first load or after the loaded entry was removed), even
            // the seek bar and time labels are not updated.
            if (track == null)
                return;

            // A video deleted from disk during playback is stopped here; the stopped check below
            // then leaves full screen.
            if (!File.Exists(axWindowsMediaPlayer1.URL))
            {
                axWindowsMediaPlayer1.Ctlcontrols.stop();
            }

            // Full screen is left once playback stops, so the window is not stuck on a full-screen
            // black frame.
            if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsStopped)
            {
                SetFullScreen(false);
            }

            // The player's own controls are hidden while full screen and shown otherwise; this is
            // applied again on every tick.
            if (axWindowsMediaPlayer1.fullScreen)
                    axWindowsMediaPlayer1.uiMode = "none";
                else
                    axWindowsMediaPlayer1.uiMode = "full";

            // The play button image follows the player state, so pauses started elsewhere, such as
            // from the player's own controls, are reflected.
            if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsPlaying)
            {
                ShowBottom12Image(buttonPlay, Properties.Resources.pause_48, Properties.Resources.pause_64, Properties.Resources.pause_72,
                    Properties.Resources.pause_80, Properties.Resources.pause_96, Properties.Resources.pause_128);
            }
            else
            {
                ShowBottom12Image(buttonPlay, Properties.Resources.play_48, Properties.Resources.play_64, Properties.Resources.play_72,
                    Properties.Resources.play_80, Properties.Resources.play_96, Properties.Resources.play_128);
            }

            //左下角MusicBar控件
            if (axWindowsMediaPlayer1.currentMedia.duration != 0)
            {
                // Position as a percentage; at 30 s into a 120 s video the bar is set to 25. The
                // check above skips this while the duration is still 0.
                musicBar1.Value = axWindowsMediaPlayer1.Ctlcontrols.currentPosition * 100 / axWindowsMediaPlayer1.currentMedia.duration;
            }
            // The cast binds before the division, so 125.7 s becomes 125 and shows as 02:05; 100
            // minutes or more show three minute digits.
            labelCurrentTime.Text = string.Format("{0:d2}:{1:d2}", (int)axWindowsMediaPlayer1.Ctlcontrols.currentPosition / 60, 
                (int)axWindowsMediaPlayer1.Ctlcontrols.currentPosition % 60);
            labelTotalTime.Text = string.Format("{0:d2}:{1:d2}", (int)axWindowsMediaPlayer1.currentMedia.duration / 60, 
                (int)axWindowsMediaPlayer1.currentMedia.duration % 60);

            //中右GPS数值信息
            double currenttime = axWindowsMediaPlayer1.Ctlcontrols.currentPosition * 1000;
            GPSPoint p = new GPSPoint();
            // Track times are in milliseconds, so the player's position in seconds is scaled by
            // 1000 before the lookup.
            bool gotValidPos = track.getPoint(currenttime, p);
            // When no valid point exists for this time, the GPS labels keep whatever they last
            // showed.
            if (!gotValidPos)
                return;

            // A stopped player blanks the GPS area instead of showing the point for position 0.
            if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsStopped)
            {
                ClearGPSText();
                return;
            }
            // The map follows the point returned by getPoint, while the labels below read the
            // stored point at getIndex for the same time.
            FormsControler.Instance.mapForm.browser.MoveAndCenter(p);
            int index=track.getIndex(currenttime);
            GPSPoint gp = (GPSPoint)track.pointArray[index];
            // Speed and distances are truncated to whole numbers for display.
            labelSpeed.Text=((int)gp.speed).ToString();
            labelCurrentDist.Text= ((int)gp.distFromSrc).ToString();
            // Total distance is the distance already covered plus the distance still to go at this
            // point.
            labelTotalDist.Text= ((int)(gp.distFromSrc+gp.distToDes)).ToString();
            // The hemisphere letter comes from the sign, and the magnitude is passed as a positive
            // number so GetGPSString formats only digits.
            if (gp.lat>=0)
            {
                labelLat.Text = GetGPSString('N',gp.lat);
            }
            else
            {
                labelLat.Text = GetGPSString('S',-gp.lat);
            }
            if (gp.lon >= 0)
            {
                labelLon.Text = GetGPSString('E', gp.lon);
            }
            else
            {
                labelLon.Text = GetGPSString('W',-gp.lon);
            }
            // Sends the point's stored sensor values (the readings scaled by 100) to the g-sensor
            // form.
            FormsControler.Instance.gSensorForm.SetValue(gp.gsX, gp.gsY, gp.gsZ);
        }

        /// <summary>
        /// 清空中右GPS数据区域
        /// </summary>
        private void ClearGPSText()
        {
            // Placeholder texts that start with the same leading characters GetGPSString produces;
            // the sensor form is also reset to zero.
            labelLat.Text = "¨°000.000000'N";
            labelLon.Text = "¨°000.000000'E";
            labelSpeed.Text = "000";
            labelTotalDist.Text = "0000";
            labelCurrentDist.Text = "0000";
            FormsControler.Instance.gSensorForm.SetValue(0, 0, 0);
        }

        /// <summary>
        /// 返回格式化后的纬度或者经度字符串
        /// </summary>
        /// <param name="c">方向字母</param>
        /// <param name="value">具体数值</param>
        /// <returns></returns>
        private string GetGPSString(char c,double value)
        {
            // Zero-padding depends on the magnitude. 22.5 takes the middle branch and gives one
            // extra '0', then the letter, then 22.500000. Exactly 100 and exactly 10 fall into the
            // lower branches, but custom numeric formats still print every integer digit, so no
            // digits are lost.
            if (value>100)
            {
                return string.Format("¨°{0}{1:000.000000}'", c, value);
            }
            else if (value > 10)
            {
                return string.Format("¨°0{0}{1:00.000000}'", c, value);
            }
            else
            {
                return string.Format("¨°00{0}{1:0.000000}'", c, value);
            }
        }

        /// <summary>
        /// Draws a black outline around each cell of the bottom status table every time the cell is
        /// painted.
        /// </summary>
        private void tableLayoutPanelBottom2_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            using Pen p1 = new Pen(Color.Black);
            e.Graphics.DrawRectangle(p1, e.CellBounds.X, e.CellBounds.Y,
                e.CellBounds.Width, e.CellBounds.Height);
        }

        #endregion



        /// <summary>
        /// Item i of listBoxVideos is read as movieList[i] throughout, so the two must stay in the
        /// same order; MainForm_Load creates it.
        /// </summary>
        public MovieLoader movieList;//只做链表容器用
        /// <summary>
        /// config.xml lives directly in this folder.
        /// </summary>
        public string basedir;//xml配置程序公共目录
        /// <summary>
        /// Index of the list entry whose video and track are loaded; -1 for none. It is passed by
        /// ref to movieList.refresh, which may change it.
        /// </summary>
        int curSelVideoIndex;   //保存选中视频文件

        // VideoList区域
        private void listBoxVideos_DoubleClick(object sender, EventArgs e)
        {
            // With multi-select, SelectedIndex is the lowest selected index, so that entry is the
            // one opened.
            if (listBoxVideos.SelectedIndex == -1)
                return;
            // The file is checked before anything else, so a missing file changes neither the
            // current video nor curSelVideoIndex.
            MovieInfo selInfo = (MovieInfo)movieList[listBoxVideos.SelectedIndex];
            if (!File.Exists(selInfo.filename))
            {
                MessageBox.Show(Resource1.FileNotExist,Resource1.Hint, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Double-clicking the loaded entry restarts it only if it is stopped. This path only
            // resets the URL and does not rebuild the track.
            if (listBoxVideos.SelectedIndex == curSelVideoIndex) //双击在对应视频文件上
            {
                if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsStopped)
                {
                    axWindowsMediaPlayer1.URL = selInfo.filename;
                    axWindowsMediaPlayer1.Ctlcontrols.play();
                }
                return;
            }

            //加载影片的地图需要时间，禁止用户操作
            if (MapForm.IsChinese() && FormsControler.Instance.mapForm.isJSLoaded)
                VideoListEnable(false);
            // The index is stored before loading; LoadVideo(int) can still return early, leaving
            // this index set.
            curSelVideoIndex = listBoxVideos.SelectedIndex;
            // Stopping and clearing the labels first means the old point is not shown while the
            // new data loads.
            axWindowsMediaPlayer1.Ctlcontrols.stop();
            //清除界面文字数据
            ClearGPSText();
            LoadVideo(listBoxVideos.SelectedIndex);

            // The list is disabled and re-enabled within the same handler.
            listBoxVideos.Enabled = false;//操做影片快于地图载入
            listBoxVideos.Enabled = true;

        }

        //调整ListBox的行高
        private void listBoxVideos_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            // Every row is 45 pixels high, which leaves room for the name at the top and the date
            // 22 pixels below it.
            e.ItemHeight = 45;
        }

        //自定义ListBox的绘制
        private void listBoxVideos_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Draw events for an empty list arrive with index -1 and are ignored.
            if (e.Index < 0)
                return;

            e.DrawBackground();
            e.DrawFocusRectangle();
            // The list box only provides the row; the text drawn comes from movieList at the same
            // index.
            MovieInfo info = (MovieInfo)movieList[e.Index];
            using Font f1 = new Font("Arial", 14.25f, FontStyle.Regular);
            string str = Path.GetFileName(info.filename);
            Size fontsize = GetStringSize(f1, str);
            // HorizontalExtent is only raised here, to the widest name drawn so far plus 10, so
            // horizontal scrolling can reach long names.
            if (fontsize.Width + 10 > listBoxVideos.HorizontalExtent)
            {
                listBoxVideos.HorizontalExtent = fontsize.Width + 10;
            }
            e.Graphics.DrawString(str, f1, Brushes.White, e.Bounds.X + 3, e.Bounds.Y);
            // A date with zero binary value is treated as no date, and the second line is left
            // out.
            if (info.date.ToBinary() != 0)
            {
                using Font f2 = new Font("Arial", 10.00f, FontStyle.Regular);
                e.Graphics.DrawString(info.date.ToString(), f2, Brushes.White, e.Bounds.X + 3, e.Bounds.Y + 22);
            }
        }

        #region video files import
        //导入视频文件
        private void importVideo(string path)

        {
            //准备文件夹数据
            //程序配置文件夹：公共文档/GPSPlayer
            string filepath = this.basedir + "/config.xml";
            // A missing config file is created with an empty root first, so the Load below always
            // has a document; basedir must already exist.
            if (!File.Exists(filepath))
            {
                XmlDocument doc2 = new XmlDocument();
                doc2.LoadXml("<root></root>");
                doc2.Save(filepath);
            }
            try
            {
                XmlDocument doc1 = new XmlDocument();
                // Setting XmlResolver to null stops the document from fetching any external
                // resources while loading.
                doc1.XmlResolver = null;
                doc1.Load(filepath);

                //写xml文件
                XmlNode node1 = doc1.SelectSingleNode("/root");

                // A path already listed returns without saving, so repeated imports do not
                // duplicate entries.
                if (FindVideoNode(doc1, path) != null)
                    return;
                // Each video becomes a Node element under the root, with the full path in its
                // title attribute.
                XmlElement item = doc1.CreateElement("Node");
                XmlAttribute attr = doc1.CreateAttribute("title");
                attr.Value = path;
                item.Attributes.Append(attr);
                node1.AppendChild(item);

                doc1.Save(filepath);
            }
            catch (XmlException ex)
            {
                // On malformed XML the config file is deleted and this path is not added; the next
                // import starts again from an empty root.
                File.Delete(filepath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.Hint, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //按文件路径查找配置中的视频节点
        private static XmlNode FindVideoNode(XmlDocument doc, string path)
        {
            // Linear scan of all Node elements. The match uses string ==, so it is exact and
            // case-sensitive; an entry whose path differs only in letter case is treated as a
            // different entry.
            foreach (XmlNode node in doc.SelectNodes("/root/Node"))
            {
                XmlAttribute attr = node.Attributes["title"];
                if (attr != null && attr.Value == path)
                    return node;
            }
            return null;
        }

        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Link is accepted for any dragged data, so the drop handler receives every drop.
            e.Effect = DragDropEffects.Link;
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            //处理文件and文件夹
            //数据结构化
            //写入config.xml
            //重新导入xml中的文件中
            List<string> files = new List<string>();
            // Each dropped path is expanded into the video files it holds, with folders searched
            // recursively, before anything is imported.
            foreach (string path in (Array)e.Data.GetData(DataFormats.FileDrop))
            {
                files.AddRange(GetMovFiles(path));
            }

            foreach (string file in files)
            {
                // Each import loads and saves config.xml on its own, so every file is written as
                // it is processed.
                importVideo(file);
            }
            // The list is reloaded once, after all dropped files have been imported.
            movieList.refresh(ref curSelVideoIndex);
        }

        private List<string> GetMovFiles(string path)
        {
            // Extensions are compared in lower case, so "clip.MP4" matches ".mp4".
            List<string> exts = new List<string>();
            exts.Add(".avi");
            exts.Add(".mp4");
            exts.Add(".wmv");
            exts.Add(".tp");
            exts.Add(".ts");

            List<string> files = new List<string>();
            // A file path is kept only if its extension is listed. A folder is searched with all
            // its subfolders, and a path that is neither gives an empty list.
            if (File.Exists(path))
            {
                if (exts.Contains(Path.GetExtension(path).ToLower()))
                    files.Add(path);
            }
            else if (Directory.Exists(path))
            {
                foreach (string file in Directory.GetFiles(path))
                {
                    if (exts.Contains(Path.GetExtension(file).ToLower()))
                        files.Add(file);
                }
                foreach (string dir in Directory.GetDirectories(path))
                {
                    // A folder holding x.MP4 plus a subfolder holding y.ts yields both files, with
                    // the folder's own files listed before those of its subfolders.
                    files.AddRange(GetMovFiles(dir));
                }
            }
            return files;
        }

        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            // The dialog filter covers the same five extensions as GetMovFiles.
            openFileDialog1.Filter = Resource1.VideoFiles+"|*.avi;*.mp4;*.wmv;*.ts;*.tp";
            openFileDialog1.Multiselect = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)// Test result.
            {
                foreach (string filename in openFileDialog1.FileNames)
                {
                    importVideo(filename);
                }
            }
            // The list is refreshed even if the dialog was cancelled.
            movieList.refresh(ref curSelVideoIndex);
        }

        #endregion

        //
        //菜单：选项
        //
        private void settingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SettingForm setting = new SettingForm();
            // Opens the settings as a modal dialog, the same as the settings button does.
            setting.ShowDialog();
        }

        //菜单：退出
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowMap();
        }



        private void gSensorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the g-sensor visibility flag, then lets the controller apply it, just as
            // ShowMap does for the map.
            FormsControler.Instance.isGSensorFormShow = !FormsControler.Instance.isGSensorFormShow;
            FormsControler.Instance.ShowForm();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The companion forms are set up and shown before the list is built, and the loaders
            // and tick handler reach them through FormsControler.
            FormsControler.Instance.InitForm();
            FormsControler.Instance.ShowForm();

            //准备文件夹数据
            //程序配置文件夹：公共文档/GPSPlayer
            if (!Directory.Exists(basedir))
            {
                // Created before MovieLoader and importVideo need config.xml inside it.
                Directory.CreateDirectory(basedir);
            }
            // The loader is bound to the list box and the config folder, and the first refresh
            // fills the list.
            movieList = new MovieLoader(listBoxVideos,basedir);
            movieList.refresh(ref curSelVideoIndex);
        }


        #region 界面渐变处理

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // Every size change lays out all bottom areas again, since none of them are anchored
            // to scale by themselves.
            ShowBottom();
        }

        /// <summary>
        /// 各划分区域重绘
        /// </summary>
        private void ShowBottom()
        {
            // Double buffering is re-applied to the whole control tree on each resize, before the
            // areas are laid out.
            DoubleBuffer(this);
            // ShowBottom1 must run before the others only in the sense that within it ShowBottom12
            // sets panelBottom12, which ShowBottom13 reads.
            ShowBottom1();
            ShowBottom21();
            ShowBottom22();
            ShowBottom23();
        }

        //解决所有控件重绘时的闪烁问题
        private void DoubleBuffer(Control control)
        {
            foreach (Control c in control.Controls)
            {
                // DoubleBuffered is a protected property, so it is set through reflection on every
                // child and then, by recursion, on their children.
                c.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(
                    c, true, null);
                DoubleBuffer(c);
            }

        }

        #region 左下角区域

        private void ShowBottom1()
        {
            // Order matters: ShowBottom13 sizes its panel from the space left of panelBottom12's
            // new position and width.
            ShowBottom12();
            ShowBottom13();
        }

        private void ShowBottom12()
        {
            // Button sizes come from the panel height. With height 50, play is 40 wide, the other
            // four are 30 each, and 40 pixels are added for the gaps, giving 200.
            int panelw = tableLayoutPanelPlayer.Width;
            int panelh = panelBottom12.Height;
            int buttonw = (int)(panelh * 0.8) + (int)(panelh * 0.6) * 4 + 40;

            //位置居中格式化
            panelBottom12.Location = new Point(panelw / 2 - buttonw / 2, 0);
            panelBottom12.Size = new Size(buttonw, panelh);

            // With height 50 the buttons sit at x = 0, 38, 76, 124 and 162, with 8-pixel gaps, and
            // the last ends at 192.
            buttonVolumn.Location = new Point(0, 0);
            buttonVolumn.Size = new Size((int)(panelh * 0.6), panelh);
            // The volume image is picked from the current mute state, so a resize does not reset
            // it.
            if (axWindowsMediaPlayer1.settings.mute)
            {
                ShowBottom12Image(buttonVolumn, Properties.Resources.mute_48, Properties.Resources.mute_64, Properties.Resources.mute_72,
                    Properties.Resources.mute_80, Properties.Resources.mute_96, Properties.Resources.mute_128);
            }
            else
            {
                ShowBottom12Image(buttonVolumn, Properties.Resources.volumn_48, Properties.Resources.volumn_64, Properties.Resources.volumn_72,
                    Properties.Resources.volumn_80, Properties.Resources.volumn_96, Properties.Resources.volumn_128);
            }

            buttonSlow.Location = new Point((int)(panelh * 0.6) + 8, 0);
            buttonSlow.Size = new Size((int)(panelh * 0.6), panelh);
            ShowBottom12Image(buttonSlow, Properties.Resources.slow_48, Properties.Resources.slow_64, Properties.Resources.slow_72,
                Properties.Resources.slow_80, Properties.Resources.slow_96, Properties.Resources.slow_128);

            buttonPlay.Location = new Point((int)(panelh * 0.6) * 2 + 16, 0);
            buttonPlay.Size = new Size((int)(panelh * 0.8), panelh);
            // The play image is picked from the current state, so a resize during playback keeps
            // showing pause.
            if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsPlaying)
            {
                ShowBottom12Image(buttonPlay, Properties.Resources.pause_48, Properties.Resources.pause_64, Properties.Resources.pause_72,
                    Properties.Resources.pause_80, Properties.Resources.pause_96, Properties.Resources.pause_128);
            }
            else
            {
                ShowBottom12Image(buttonPlay, Properties.Resources.play_48, Properties.Resources.play_64, Properties.Resources.play_72,
                    Properties.Resources.play_80, Properties.Resources.play_96, Properties.Resources.play_128);
            }

            buttonFast.Location = new Point((int)(panelh * 0.6) * 2 + (int)(panelh * 0.8) + 24, 0);
            buttonFast.Size = new Size((int)(panelh * 0.6), panelh);
            ShowBottom12Image(buttonFast, Properties.Resources.fast_48, Properties.Resources.fast_64, Properties.Resources.fast_72,
                Properties.Resources.fast_80, Properties.Resources.fast_96, Properties.Resources.fast_128);

            buttonFull.Location = new Point((int)(panelh * 0.6) * 3 + (int)(panelh * 0.8) + 32, 0);
            buttonFull.Size = new Size((int)(panelh * 0.6), panelh);
            ShowBottom12Image(buttonFull, Properties.Resources.full_48, Properties.Resources.full_64, Properties.Resources.full_72,
                Properties.Resources.full_80, Properties.Resources.full_96, Properties.Resources.full_128);
        }

        private void ShowBottom12Image(PictureBox button, Image img48, Image img64, Image img72, Image img80, Image img96, Image img128)
        {
            // The image is picked from the first threshold the button width does not exceed: width
            // 60 gets the 64 image and width 30 gets the 48 image; anything over 96 gets the 128
            // image.
            if (button.Width <= 48)
            {
                button.Image = img48;
            }
            else if (button.Width <= 64)
            {
                button.Image = img64;
            }
            else if (button.Width <= 72)
            {
                button.Image = img72;
            }
            else if (button.Width <= 80)
            {
                button.Image = img80;
            }
            else if (button.Width <= 96)
            {
                button.Image = img96;
            }
            else
            {
                button.Image = img128;
            }
        }

        private void ShowBottom13()
        {
            // The right-hand panel takes the smaller of the space to the right of panelBottom12
            // and four times (0.4·height + 8); with height 50 that cap is 4·28 = 112.
            int panelh = panelBottom13.Height;
            int path12w = panelBottom1.Width - panelBottom12.Location.X - panelBottom12.Width;
            int path13maxw = (int)(panelh * 0.4 + 8) * 4;
            int path13w = Math.Min(path12w, path13maxw);
            // The panel is right-aligned within panelBottom1.
            panelBottom13.Location = new Point(panelBottom1.Width - path13w, 0);
            panelBottom13.Size = new Size(path13w, panelh);

            // 32 pixels are reserved for gaps; a width of 112 gives 20-pixel square buttons at x =
            // 0, 28, 56 and 84, each 5 pixels from the top when the height is 50.
            int buttonw = (path13w - 32) / 4;
            buttonCap.Location = new Point(0, (int)(panelh * 0.1));
            buttonCap.Size = new Size(buttonw, buttonw);
            ShowBottom13Image(buttonCap, Properties.Resources.cap_32, Properties.Resources.cap_48, Properties.Resources.cap_64, Properties.Resources.cap_72);


            buttonPic.Location = new Point(buttonw + 8, (int)(panelh * 0.1));
            buttonPic.Size = new Size(buttonw, buttonw);
            ShowBottom13Image(buttonPic, Properties.Resources.pic_32, Properties.Resources.pic_48, Properties.Resources.pic_64, Properties.Resources.pic_72);


            buttonSetting.Location = new Point((buttonw + 8) * 2, (int)(panelh * 0.1));
            buttonSetting.Size = new Size(buttonw, buttonw);
            ShowBottom13Image(buttonSetting, Properties.Resources.setting_32, Properties.Resources.setting_48, Properties.Resources.setting_64, Properties.Resources.setting_72);


            buttonMap.Location = new Point((buttonw + 8) * 3, (int)(panelh * 0.1));
            buttonMap.Size = new Size(buttonw, buttonw);
            ShowBottom13Image(buttonMap, Properties.Resources.map_32, Properties.Resources.map_48, Properties.Resources.map_64, Properties.Resources.map_72);
        }

        private void ShowBottom13Image(PictureBox button, Image img32, Image img48, Image img64, Image img72)
        {
            // Same first-fitting-threshold choice as ShowBottom12Image, with 32, 48 and 64 steps
            // and the 72 image for anything wider.
            if (button.Width <= 32)
            {
                button.Image = img32;
            }
            else if (button.Width <= 48)
            {
                button.Image = img48;
            }
            else if (button.Width <= 64)
            {
                button.Image = img64;
            }
            else
            {
                button.Image = img72;
            }
        }
        #endregion


        #region 中下1区域
        private void ShowBottom21()
        {
            // Sizes the location icon and the latitude/longitude pair. With height 100 the icon is
            // 70 high and (int)(70·20/27.0) = 51 wide, and each text line may be up to 30 high.
            int panelw = panelBottom21.Width;
            int panelh = panelBottom21.Height;
            int pw1 = (int)(panelh * 0.7);
            int pw2 = (int)(pw1 * 20 / 27.0);
            int pw3 = (int)(panelh * 0.6);
            String str = "000.000000'";
            // The font is fitted to a sample string of the widest coordinate shape, so both labels
            // share one size however the values change.
            int size = GetFontSize((int)(panelw * 0.9 - pw2 - 6), pw3 / 2, str);
            labelLat.Font = new Font("Arial", size, FontStyle.Regular);
            labelLon.Font = new Font("Arial", size, FontStyle.Regular);
            Size s1 = GetStringSize(labelLat.Font, str);
            // The combined width of icon, text and margins is used to centre the group
            // horizontally.
            int total = pw2 + s1.Width + 6 + (int)(panelw * 0.1);
            pictureBoxBottom21.Location = new Point((panelw - total) / 2, (int)(panelh * 0.2));
            pictureBoxBottom21.Size = new Size(pw2, pw1);
            // The text table starts after the icon plus a gap of 5% of the panel width and is two
            // text lines high.
            tableLayoutPanelBottom212.Location = new Point((panelw - total) / 2 + pw2 + (int)(0.05 * panelw), (int)(panelh * 0.3));
            tableLayoutPanelBottom212.Size = new Size(s1.Width, s1.Height * 2);
        }

        #endregion


        #region 中下2区域
        private void ShowBottom22()
        {
            int panelw = panelBottom22.Width;
            int panelh = panelBottom22.Height;
            // The title label gets the largest font that fits the full width and a quarter of the
            // height.
            int size = GetFontSize(panelw, (int)(panelh * 0.25f), labelBottom221.Text);
            labelBottom221.Font = new Font("Arial", size, FontStyle.Regular);

            // The speed font is fitted to "000", so any three-digit value fits the 70% of the
            // height given to it.
            int size2 = GetFontSize(panelw - 6, (int)(panelh * 0.7f), "000");
            labelSpeed.Font = new Font("Arial", size2, FontStyle.Regular);
            labelSpeed.Location = new Point(3, (int)(panelh * 0.3f));
            labelSpeed.Size = new Size(panelw - 6, (int)(panelh * 0.7f));

            int size3 = GetFontSize((int)(panelw * 0.3), (int)(panelh * 0.3), labelBottom222.Text);
            labelBottom222.Font = new Font("Arial", size3, FontStyle.Regular);
            Size ss = GetStringSize(labelBottom222.Font, labelBottom222.Text);
            // The unit label is placed flush with the panel's bottom-right corner, using its
            // measured size.
            labelBottom222.Location = new Point(panelw - (ss.Width), panelh - ss.Height);
        }
        #endregion


        #region 中下3区域


        private void ShowBottom23()
        {
            // All six labels get one shared size, the smallest that fits every one of them, so the
            // two rows line up.
            int size = GetBottom23FontSize();
            labelBottom231.Font = new Font("Arial", size, FontStyle.Regular);
            labelCurrentDist.Font = new Font("Arial", size, FontStyle.Regular);
            labelBottom2322.Font = new Font("Arial", size, FontStyle.Regular);
            labelBottom233.Font = new Font("Arial", size, FontStyle.Regular);
            labelTotalDist.Font = new Font("Arial", size, FontStyle.Regular);
            labelBottom2342.Font = new Font("Arial", size, FontStyle.Regular);
        }


        /// <summary>
        /// 查看6个标签对应的可能最大字符串
        /// </summary>
        /// <returns></returns>
        private int GetBottom23FontSize()
        {
            // Starts at int.MaxValue so the first measured size always replaces it; each label
            // loses 6 pixels of width as a margin.
            int minsize = Int32.MaxValue;
            //km/h
            int w = labelBottom231.Width;
            int h = labelBottom231.Height;
            int size = GetFontSize(w - 6, h, labelBottom231.Text);
            minsize = Math.Min(minsize, size);
            //0000
            int w2 = labelCurrentDist.Width;
            int h2 = labelCurrentDist.Height;
            // The distance value labels are sized for "0000" rather than their current text, so
            // the font does not change as the numbers change.
            int size2 = GetFontSize(w2 - 6, h2, "0000");
            minsize = Math.Min(minsize, size2);
            //m
            int w3 = labelBottom2322.Width;
            int h3 = labelBottom2322.Height;
            int size3 = GetFontSize(w3 - 6, h3, labelBottom2322.Text);
            minsize = Math.Min(minsize, size3);
            //Distance From Source
            int w4 = labelBottom233.Width;
            int h4 = labelBottom233.Height;
            int size4 = GetFontSize(w4 - 6, h4, labelBottom233.Text);
            minsize = Math.Min(minsize, size4);
            //0000
            int w5 = labelTotalDist.Width;
            int h5 = labelTotalDist.Height;
            int size5 = GetFontSize(w5 - 6, h5, "0000");
            minsize = Math.Min(minsize, size5);
            //Distance To Destination
            int w6 = labelBottom2342.Width;
            int h6 = labelBottom2342.Height;
            int size6 = GetFontSize(w6 - 6, h6, labelBottom2342.Text);
            minsize = Math.Min(minsize, size6);
            return minsize;
        }



        private Size GetStringSize(Font f, String str)
        {
            //宽度处理
            using Graphics g = this.CreateGraphics();
            // Measured with the same padding flag as GetFontSize, so fitted sizes and measured
            // sizes agree.
            Size fontsize = System.Windows.Forms.TextRenderer.MeasureText(g, str, f,
                                     new Size(0, 0), TextFormatFlags.LeftAndRightPadding);
            return fontsize;
        }

        /// <summary>
        /// 返回给定文本串正适合的字体大小,这将保证字符串宽度和高度都在给定范围
        /// 只改变字体大小，字体不变
        /// </summary>
        /// <param name="width">最大宽度</param>
        /// <param name="height">最大高度</param>
        /// <param name="str">文本字符串</param>
        /// <returns>适合的字体大小; 1 when not even size 1 fits, as a font needs a size above 0</returns>
        private int GetFontSize(int width, int height, String str)
        {
            //高度处理
            //字体太大，矩形太扁
            int fontsize = 1;
            using Graphics g = this.CreateGraphics();
            // Tries sizes 1, 2, 3… until the text overflows either limit, then returns the last
            // size that fit. If 12 fits and 13 does not, the result is 12.
            while (true)
            {
                using Font f = new Font("Arial", fontsize, FontStyle.Regular);
                Size s = System.Windows.Forms.TextRenderer.MeasureText(g, str, f,
                                         new Size(0, 0), TextFormatFlags.LeftAndRightPadding);
                if (s.Width > width || s.Height > height)
                {
                    // If even size 1 overflows, 1 is still returned, because a Font needs a size
                    // above 0.
                    return Math.Max(fontsize - 1, 1);
                }
                else
                {
                    fontsize += 1;
                }
            }
        }
        #endregion



        #endregion

        //视频截图按钮
        private void buttonCap_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the pressed image; the action itself runs on mouse up.
            ShowBottom13Image(buttonCap, Properties.Resources.cap_sel_32, Properties.Resources.cap_sel_48, Properties.Resources.cap_sel_64, Properties.Resources.cap_sel_72);
        }

        private void buttonCap_MouseUp(object sender, MouseEventArgs e)
        {
            // The normal image is restored first, so the button looks released even when the
            // capture fails.
            ShowBottom13Image(buttonCap, Properties.Resources.cap_32, Properties.Resources.cap_48, Properties.Resources.cap_64, Properties.Resources.cap_72);

            //xml中提取的视频图片路径
            string picpath = SettingConfig.instance.PicPath;

            // A screenshot folder that cannot be created aborts the capture with a message.
            try
            {
                if (!Directory.Exists(picpath))
                {
                    Directory.CreateDirectory(picpath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resource1.ScreenshotFailed, Resource1.Hint, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The file is named from the local time to the second, in
            // year-month-day-hour-minute-second order.
            string fileName = Path.Combine(picpath, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".jpg");
            TakeSnapshot(fileName);
        }

        private void TakeSnapshot(String fileName)
        {
            //wmp中路径为空
            if (this.axWindowsMediaPlayer1.URL == "")
                return;

            //wmp非播放状态
            WMPPlayState state = this.axWindowsMediaPlayer1.playState;
            // Captures only while paused or playing, when a frame is on screen.
            if (state != WMPPlayState.wmppsPaused && state != WMPPlayState.wmppsPlaying)
                return;

            //wmp播放控件的大小
            int width = panelPlayer.Width;
            int height = panelPlayer.Height;
            //视频的大小
            int imgw = axWindowsMediaPlayer1.currentMedia.imageSourceWidth;
            int imgh = axWindowsMediaPlayer1.currentMedia.imageSourceHeight;

            double rate = 0.0;
            // The video is scaled by the smaller of the two ratios so it fits the panel. For a
            // 800×600 panel and a 1280×720 video the ratio is 0.625, giving 800×450.
            if (width * 1.0 / imgw < height * 1.0 / imgh)
                rate = width * 1.0 / imgw;
            else
                rate = height * 1.0 / imgh;
            double newimgw = rate * imgw;
            double newimgh = rate * imgh;

            // The letterbox margins are split evenly on each side; in the example above that is 0
            // horizontally and 75 vertically.
            int deltaw = (int)((width - newimgw) / 2);
            int deltah = (int)((height - newimgh) / 2);

            // 获取写入路径、文件名，并写入
            Rectangle rect = panelPlayer.RectangleToScreen(Rectangle.Empty);
            //指定pic的大小就是视频的大小
            using (Bitmap pic = new Bitmap((int)newimgw, (int)newimgh))
            {
                using (Graphics g = Graphics.FromImage(pic))
                {
                    // CopyFromScreen copies screen pixels, so the saved JPEG is whatever is
                    // displayed over the video's area at that moment.
                    g.CopyFromScreen(rect.X + deltaw, rect.Y + deltah, 0, 0, pic.Size, CopyPixelOperation.SourceCopy);
                    pic.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }
            // The full saved path is shown so the user can find the image.
            MessageBox.Show(Resource1.ImageSaveIn + "\n" + fileName, Resource1.Hint, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        //视频目录按钮
        private void buttonPic_MouseDown(object sender, MouseEventArgs e)
        {
            ShowBottom13Image(buttonPic, Properties.Resources.pic_sel_32, Properties.Resources.pic_sel_48, Properties.Resources.pic_sel_64, Properties.Resources.pic_sel_72);
        }

        private void buttonPic_MouseUp(object sender, MouseEventArgs e)
        {
            ShowBottom13Image(buttonPic, Properties.Resources.pic_32, Properties.Resources.pic_48, Properties.Resources.pic_64, Properties.Resources.pic_72);
            // The screenshot folder is created if needed, so Explorer always has a folder to open;
            // a failure shows a message instead.
            string picpath = SettingConfig.instance.PicPath;
            try
            {
                if (!Directory.Exists(picpath))
                {
                    Directory.CreateDirectory(picpath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resource1.OpenCatalogueFailed, Resource1.Hint, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Opens Explorer on the screenshot folder.
            Process.Start("explorer", picpath);
        }

        //设置按钮
        private void buttonSetting_MouseDown(object sender, MouseEventArgs e)
        {
            ShowBottom13Image(buttonSetting, Properties.Resources.setting_sel_32, Properties.Resources.setting_sel_48, Properties.Resources.setting_sel_64, Properties.Resources.setting_sel_72);
        }

        private void buttonSetting_MouseUp(object sender, MouseEventArgs e)
        {
            ShowBottom13Image(buttonSetting, Properties.Resources.setting_32, Properties.Resources.setting_48, Properties.Resources.setting_64, Properties.Resources.setting_72);
            // Same modal settings dialog as the File menu item.
            SettingForm setting = new SettingForm();
            setting.ShowDialog();
        }

        private void buttonMap_MouseDown(object sender, MouseEventArgs e)
        {
            ShowBottom13Image(buttonMap, Properties.Resources.map_sel_32, Properties.Resources.map_sel_48, Properties.Resources.map_sel_64, Properties.Resources.map_sel_72);
        }

        private void buttonMap_MouseUp(object sender, MouseEventArgs e)
        {
            ShowBottom13Image(buttonMap, Properties.Resources.map_32, Properties.Resources.map_48, Properties.Resources.map_64, Properties.Resources.map_72);
            // Restores the normal image, then toggles the map through the same path as the View
            // menu.
            ShowMap();
        }

        //静音按钮
        private void buttonVolumn_MouseDown(object sender, MouseEventArgs e)
        {
            // The pressed image matches the current mute state, so the button shows which state is
            // about to change.
            if (axWindowsMediaPlayer1.settings.mute)
            {
                ShowBottom12Image(buttonVolumn, Properties.Resources.mute_sel_48, Properties.Resources.mute_sel_64, Properties.Resources.mute_sel_72,
                Properties.Resources.mute_sel_80, Properties.Resources.mute_sel_96, Properties.Resources.mute_sel_128);
            }
            else
            {
                ShowBottom12Image(buttonVolumn, Properties.Resources.volumn_sel_48, Properties.Resources.volumn_sel_64, Properties.Resources.volumn_sel_72,
                Properties.Resources.volumn_sel_80, Properties.Resources.volumn_sel_96, Properties.Resources.volumn_sel_128);
            }
        }

        private void buttonVolumn_MouseUp(object sender, MouseEventArgs e)
        {
            DoButtonVolumnPress();
        }

        private void DoButtonVolumnPress()
        {
            // With nothing loaded, the press only resets the image and leaves the mute setting as
            // it is.
            WMPPlayState state = axWindowsMediaPlayer1.playState;
            if (state == WMPPlayState.wmppsUndefined)
            {
                ShowBottom12Image(buttonVolumn, Properties.Resources.volumn_48, Properties.Resources.volumn_64, Properties.Resources.volumn_72,
                                    Properties.Resources.volumn_80, Properties.Resources.volumn_96, Properties.Resources.volumn_128);
                return;
            }
            // Flips mute and shows the image for the new state.
            if (axWindowsMediaPlayer1.settings.mute)
            {
                axWindowsMediaPlayer1.settings.mute = false;
                ShowBottom12Image(buttonVolumn, Properties.Resources.volumn_48, Properties.Resources.volumn_64, Properties.Resources.volumn_72,
                                        Properties.Resources.volumn_80, Properties.Resources.volumn_96, Properties.Resources.volumn_128);
            }
            else
            {
                axWindowsMediaPlayer1.settings.mute = true;
                ShowBottom12Image(buttonVolumn, Properties.Resources.mute_48, Properties.Resources.mute_64, Properties.Resources.mute_72,
                                        Properties.Resources.mute_80, Properties.Resources.mute_96, Properties.Resources.mute_128);
            }
        }

        /// <summary>
        /// True from the moment reverse scanning starts until it is ended, so MainForm_Deactivate
        /// can end it if the form loses activation while the button is held.
        /// </summary>
        private bool isSlow = false;
        //慢退按钮
        private void buttonSlow_MouseDown(object sender, MouseEventArgs e)
        {
            ShowBottom12Image(buttonSlow, Properties.Resources.slow_sel_48, Properties.Resources.slow_sel_64, Properties.Resources.slow_sel_72,
                Properties.Resources.slow_sel_80, Properties.Resources.slow_sel_96, Properties.Resources.slow_sel_128);

            WMPPlayState state = axWindowsMediaPlayer1.playState;
            if (state == WMPPlayState.wmppsPlaying || state == WMPPlayState.wmppsPaused)
            {
                // Reverse scanning starts only from playing or paused; from other states the press
                // only changes the image.
                this.axWindowsMediaPlayer1.Ctlcontrols.fastReverse();
                isSlow = true;
            }
        }

        private void buttonSlow_MouseUp(object sender, MouseEventArgs e)
        {
            DoButtonSlowMouseUp();
        }

        private void DoButtonSlowMouseUp()
        {
            ShowBottom12Image(buttonSlow, Properties.Resources.slow_48, Properties.Resources.slow_64, Properties.Resources.slow_72,
                Properties.Resources.slow_80, Properties.Resources.slow_96, Properties.Resources.slow_128);

            // Normal play resumes only if the player is still scanning in reverse, so a release
            // after a stop does not restart playback.
            if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsScanReverse)
            {
                this.axWindowsMediaPlayer1.Ctlcontrols.play();
            }

            isSlow = false;
        }

        //播放按钮
        private void buttonPlay_MouseDown(object sender, MouseEventArgs e)
        {
            // The pressed image matches the action the release will perform: pause while playing,
            // play otherwise.
            if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsPlaying)
            {
                ShowBottom12Image(buttonPlay, Properties.Resources.pause_sel_48, Properties.Resources.pause_sel_64, Properties.Resources.pause_sel_72,
                Properties.Resources.pause_sel_80, Properties.Resources.pause_sel_96, Properties.Resources.pause_sel_128);
            }
            else
            {
                ShowBottom12Image(buttonPlay, Properties.Resources.play_sel_48, Properties.Resources.play_sel_64, Properties.Resources.play_sel_72,
                Properties.Resources.play_sel_80, Properties.Resources.play_sel_96, Properties.Resources.play_sel_128);
            }
        }

        private void buttonPlay_MouseUp(object sender, MouseEventArgs e)
        {
            DoButtonPlayPress();
        }

        private void DoButtonPlayPress()
        {
            // With nothing loaded, the press only resets the image.
            WMPPlayState state = axWindowsMediaPlayer1.playState;
            if (state == WMPPlayState.wmppsUndefined)
            {
                ShowBottom12Image(buttonPlay, Properties.Resources.play_48, Properties.Resources.play_64, Properties.Resources.play_72,
                                    Properties.Resources.play_80, Properties.Resources.play_96, Properties.Resources.play_128);
                return;
            }

            // Playing toggles to pause; any other defined state, including stopped and ended,
            // calls play.
            if (state == WMPPlayState.wmppsPlaying)
            {
                this.axWindowsMediaPlayer1.Ctlcontrols.pause();
                ShowBottom12Image(buttonPlay, Properties.Resources.play_48, Properties.Resources.play_64, Properties.Resources.play_72,
                    Properties.Resources.play_80, Properties.Resources.play_96, Properties.Resources.play_128);
            }
            else
            {
                this.axWindowsMediaPlayer1.Ctlcontrols.play();
                ShowBottom12Image(buttonPlay, Properties.Resources.pause_48, Properties.Resources.pause_64, Properties.Resources.pause_72,
                    Properties.Resources.pause_80, Properties.Resources.pause_96, Properties.Resources.pause_128);
                // Resuming from pause leaves the timer alone; play from any other state also calls
                // Start on it.
                if (state != WMPPlayState.wmppsPaused)
                {
                    this.timerMap.Start();
                }
            }
        }

        /// <summary>
        /// Same role as isSlow, for forward scanning.
        /// </summary>
        private bool isFast = false;
        //快进按钮
        private void buttonFast_MouseDown(object sender, MouseEventArgs e)
        {
            ShowBottom12Image(buttonFast, Properties.Resources.fast_sel_48, Properties.Resources.fast_sel_64, Properties.Resources.fast_sel_72,
                Properties.Resources.fast_sel_80, Properties.Resources.fast_sel_96, Properties.Resources.fast_sel_128);

            WMPPlayState state = axWindowsMediaPlayer1.playState;
            if (state == WMPPlayState.wmppsPlaying || state == WMPPlayState.wmppsPaused)
            {
                // Forward scanning starts only from playing or paused.
                this.axWindowsMediaPlayer1.Ctlcontrols.fastForward();
                isFast = true;
            }
        }

        private void buttonFast_MouseUp(object sender, MouseEventArgs e)
        {
            DoButtonFastMouseUp();
        }

        private void DoButtonFastMouseUp()
        {
            ShowBottom12Image(buttonFast, Properties.Resources.fast_48, Properties.Resources.fast_64, Properties.Resources.fast_72,
                Properties.Resources.fast_80, Properties.Resources.fast_96, Properties.Resources.fast_128);

            // Play resumes only if the player is still scanning forward.
            if (axWindowsMediaPlayer1.playState == WMPPlayState.wmppsScanForward)
            {
                this.axWindowsMediaPlayer1.Ctlcontrols.play();
            }

            isFast = false;
        }

        //全屏按钮
        private void buttonFull_MouseDown(object sender, MouseEventArgs e)
        {
            ShowBottom12Image(buttonFull, Properties.Resources.full_sel_48, Properties.Resources.full_sel_64, Properties.Resources.full_sel_72,
                Properties.Resources.full_sel_80, Properties.Resources.full_sel_96, Properties.Resources.full_sel_128);
        }

        private void buttonFull_MouseUp(object sender, MouseEventArgs e)
        {
            ShowBottom12Image(buttonFull, Properties.Resources.full_48, Properties.Resources.full_64, Properties.Resources.full_72,
                Properties.Resources.full_80, Properties.Resources.full_96, Properties.Resources.full_128);

            WMPPlayState state = axWindowsMediaPlayer1.playState;
            // Full screen is entered only while media is loaded and not stopped or ended.
            if (state != WMPPlayState.wmppsStopped && state != WMPPlayState.wmppsUndefined && state != WMPPlayState.wmppsMediaEnded)
            {
                SetFullScreen(true);
            }
        }

        private void SetFullScreen(bool isFull)
        {
            // uiMode is set together with fullScreen, and timerMap_Tick keeps reapplying the same
            // pairing.
            if (isFull)
            {
                axWindowsMediaPlayer1.uiMode = "none";
                axWindowsMediaPlayer1.fullScreen = true;
            }
            else
            {
                axWindowsMediaPlayer1.uiMode = "full";
                axWindowsMediaPlayer1.fullScreen = false;
            }
        }


        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the About form as a modal dialog.
            AboutForm a = new AboutForm();
            a.ShowDialog();
        }

        private void tableLayoutPanelAdd_MouseDown(object sender, MouseEventArgs e)
        {
            // Pressed image only; the file dialog opens on mouse up.
            pictureBoxAdd.Image = global::GPSPlayer.Properties.Resources.add_select;
        }

        private void tableLayoutPanelAdd_MouseUp(object sender, MouseEventArgs e)
        {
            // Same import flow as File > Import, and the list is refreshed even if the dialog is
            // cancelled.
            pictureBoxAdd.Image = global::GPSPlayer.Properties.Resources.add;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = Resource1.VideoFiles+"|*.avi;*.mp4;*.wmv;*.ts;*.tp";
            openFileDialog1.Multiselect = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)// Test result.
            {
                foreach (string filename in openFileDialog1.FileNames)
                {
                    importVideo(filename);
                }
            }
            movieList.refresh(ref curSelVideoIndex);
        }

        private void tableLayoutPanelRemove_MouseDown(object sender, MouseEventArgs e)
        {
            // Pressed image only; the removal runs on mouse up.
            pictureBoxRemove.Image = global::GPSPlayer.Properties.Resources.remove_select;
        }

        private void tableLayoutPanelRemove_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxRemove.Image = global::GPSPlayer.Properties.Resources.remove;
            // Removes every selected entry from config.xml, reloads the list and, if the loaded
            // video was among them, loads the entry that now sits at its position.
            string filepath = this.basedir + "/config.xml";
            bool curRemove = false;
            int curCount = 0;
            try
            {
                //过程: 得到配置文件实例doc1
                //  ->  listBoxVideos选中多项，每项删除doc1中相应节点
                //  ->  考虑到curSelVideoIndex，当视频为空时，stop()避免跳回第一个
                XmlDocument doc1 = new XmlDocument();
                doc1.XmlResolver = null;
                doc1.Load(filepath);
                string path;
                // Counts the selected entries above the loaded one, and notes whether the loaded
                // one itself is selected.
                foreach (int i in listBoxVideos.SelectedIndices)
                {
                    if (i < curSelVideoIndex)
                        curCount++;
                    else if (i == curSelVideoIndex)
                        curRemove = true;
                    // The path to remove is read from movieList before the refresh, while list
                    // indexes still match the old order.
                    MovieInfo info = (MovieInfo)movieList[i];
                    path = info.filename;
                    XmlNode item = FindVideoNode(doc1, path);
                    if (item != null)
                        item.ParentNode.RemoveChild(item);
                }
                // Saved once, after all selected nodes have been removed.
                doc1.Save(filepath);
            }
            catch (XmlException ex)
            {
                // Malformed XML deletes the config file, so the refresh below sees no stored
                // entries.
                File.Delete(filepath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource1.Hint, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The list is reloaded before the loaded-video check; when the loaded entry was not
            // removed, any change to its index is left to refresh through the ref argument.
            movieList.refresh(ref curSelVideoIndex);
            if (curRemove)
            {
                // The player, URL and track are cleared, so the timer stops updating for the
                // removed video.
                axWindowsMediaPlayer1.Ctlcontrols.stop();
                axWindowsMediaPlayer1.URL = "";
                track = null;
                ShowBottom12Image(buttonPlay, Properties.Resources.play_48, Properties.Resources.play_64, Properties.Resources.play_72,
                                    Properties.Resources.play_80, Properties.Resources.play_96, Properties.Resources.play_128);
                // Worked case: five entries with entry 3 loaded, and entries 1 and 3 removed. One
                // removed entry sat above it, so the index becomes 2, which is now the old entry
                // 4.
                curSelVideoIndex -= curCount;
                // If the removed entry was last, the index is clamped to the new last entry; with
                // an empty list it becomes -1 and nothing is loaded.
                if (curSelVideoIndex >= movieList.Count)
                    curSelVideoIndex = movieList.Count - 1;
                if (movieList.Count != 0)
                {
                    listBoxVideos.SetSelected(curSelVideoIndex, true);
                    LoadVideo(curSelVideoIndex);
                }
            }

        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            // Ends any scan started with a held button when the form loses activation, as a
            // release would.
            if (isSlow)
            {
                DoButtonSlowMouseUp();
            }

            if (isFast)
            {
                DoButtonFastMouseUp();
            }
        }

        public void VideoListEnable(bool bEnable)
        {
            // Disables the whole list area, including the add and remove buttons, not just the
            // list box.
            tableLayoutPanelList.Enabled = bEnable;
        }

        
    }
}
