/*
 * The start page: a borderless, centred form showing the caller's start image, or the built-in
 * one for the UI language. It closes itself after a short while or on a click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GPSPlayer
{
    public class StartForm : Form
    {
        public StartForm()
        {
            InitializeComponent();
            this.Icon = ProjectConfig.instance.Icon;
            Image logo = ProjectConfig.instance.Logo;
            // With no logo in ProjectConfig, MapForm.IsChinese picks the Chinese or the English
            // built-in start page.
            if (logo == null)
                logo = MapForm.IsChinese() ? Properties.Resources.StartPage : Properties.Resources.StartPage_en;
            pictureBoxStart.Image = logo;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The close timer is enabled at creation with a 2000 ms interval, so the form closes about
        /// two seconds later unless a click on the picture or the form closes it first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBoxStart = new System.Windows.Forms.PictureBox();
            this.timerClose = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStart)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxStart
            // 
            this.pictureBoxStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxStart.Name = "pictureBoxStart";
            this.pictureBoxStart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxStart.TabStop = false;
            this.pictureBoxStart.Click += new System.EventHandler(this.StartForm_Close);
            // 
            // timerClose
            // 
            this.timerClose.Enabled = true;
            this.timerClose.Interval = 2000;
            this.timerClose.Tick += new System.EventHandler(this.StartForm_Close);
            // 
            // StartForm
            // 
            this.ClientSize = new System.Drawing.Size(480, 300);
            this.Controls.Add(this.pictureBoxStart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StartForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Click += new System.EventHandler(this.StartForm_Close);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStart)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pictureBoxStart;
        private System.Windows.Forms.Timer timerClose;

        private void StartForm_Close(object sender, EventArgs e)
        {
            // Stopping the timer keeps its later ticks from calling Close again.
            timerClose.Stop();
            Close();
        }
    }
}
