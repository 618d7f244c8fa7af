/*
 * Shows three axis readings as text labels and as a ball that moves and resizes over a background
 * image. SetValue is the entry point: it formats each reading into its label, places the ball, and
 * caches the values. Resizing the form picks a new label font that fits, then replays the cached
 * values so the ball follows the new panel size. A close by the user is cancelled, and control
 * passes to FormsControler.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GPSPlayer
{
    public class GSensorForm : Form
    {
        public GSensorForm()
        {
            InitializeComponent();
            this.Icon = ProjectConfig.instance.Icon;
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GSensorForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelXYZ = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelValue = new System.Windows.Forms.TableLayoutPanel();
            this.labelX = new System.Windows.Forms.Label();
            this.labelY = new System.Windows.Forms.Label();
            this.labelZ = new System.Windows.Forms.Label();
            this.panelBall = new System.Windows.Forms.Panel();
            this.pictureBoxBall = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelXYZ.SuspendLayout();
            this.tableLayoutPanelValue.SuspendLayout();
            this.panelBall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBall)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelXYZ, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelBall, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(342, 185);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanelXYZ
            // 
            this.tableLayoutPanelXYZ.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelXYZ.ColumnCount = 3;
            this.tableLayoutPanelXYZ.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanelXYZ.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanelXYZ.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanelXYZ.Controls.Add(this.tableLayoutPanelValue, 1, 1);
            this.tableLayoutPanelXYZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelXYZ.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelXYZ.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelXYZ.Name = "tableLayoutPanelXYZ";
            this.tableLayoutPanelXYZ.RowCount = 3;
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelXYZ.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelXYZ.Size = new System.Drawing.Size(171, 185);
            this.tableLayoutPanelXYZ.TabIndex = 1;
            // 
            // tableLayoutPanelValue
            // 
            this.tableLayoutPanelValue.ColumnCount = 1;
            this.tableLayoutPanelValue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelValue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelValue.Controls.Add(this.labelX, 0, 0);
            this.tableLayoutPanelValue.Controls.Add(this.labelY, 0, 1);
            this.tableLayoutPanelValue.Controls.Add(this.labelZ, 0, 2);
            this.tableLayoutPanelValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelValue.Location = new System.Drawing.Point(34, 37);
            this.tableLayoutPanelValue.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelValue.Name = "tableLayoutPanelValue";
            this.tableLayoutPanelValue.RowCount = 3;
            this.tableLayoutPanelValue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanelValue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanelValue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.34F));
            this.tableLayoutPanelValue.Size = new System.Drawing.Size(102, 111);
            this.tableLayoutPanelValue.TabIndex = 0;
            // 
            // labelX
            // 
            this.labelX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(151)))), ((int)(((byte)(251)))), ((int)(((byte)(175)))));
            this.labelX.Location = new System.Drawing.Point(3, 0);
            this.labelX.Name = "labelX";
            this.labelX.Size = new System.Drawing.Size(96, 36);
            this.labelX.TabIndex = 0;
            this.labelX.Text = "X:  0.87";
            this.labelX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelY
            // 
            this.labelY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelY.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(92)))), ((int)(((byte)(76)))));
            this.labelY.Location = new System.Drawing.Point(3, 36);
            this.labelY.Name = "labelY";
            this.labelY.Size = new System.Drawing.Size(96, 36);
            this.labelY.TabIndex = 1;
            this.labelY.Text = "Y:    0.14";
            this.labelY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelZ
            // 
            this.labelZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelZ.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelZ.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(201)))), ((int)(((byte)(251)))));
            this.labelZ.Location = new System.Drawing.Point(3, 72);
            this.labelZ.Name = "labelZ";
            this.labelZ.Size = new System.Drawing.Size(96, 39);
            this.labelZ.TabIndex = 2;
            this.labelZ.Text = "Z:   - 0.23";
            this.labelZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelBall
            // 
            this.panelBall.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBall.BackgroundImage")));
            this.panelBall.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panelBall.Controls.Add(this.pictureBoxBall);
            this.panelBall.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBall.Location = new System.Drawing.Point(171, 0);
            this.panelBall.Margin = new System.Windows.Forms.Padding(0);
            this.panelBall.Name = "panelBall";
            this.panelBall.Size = new System.Drawing.Size(171, 185);
            this.panelBall.TabIndex = 2;
            // 
            // pictureBoxBall
            // 
            this.pictureBoxBall.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxBall.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBall.Image")));
            this.pictureBoxBall.Location = new System.Drawing.Point(76, 73);
            this.pictureBoxBall.Name = "pictureBoxBall";
            this.pictureBoxBall.Size = new System.Drawing.Size(40, 40);
            this.pictureBoxBall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxBall.TabIndex = 0;
            this.pictureBoxBall.TabStop = false;
            // 
            // GSensorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.ClientSize = new System.Drawing.Size(342, 185);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.Name = "GSensorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "G-Sensor";
            this.SizeChanged += new System.EventHandler(this.GSensorForm_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GSensorForm_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanelXYZ.ResumeLayout(false);
            this.tableLayoutPanelValue.ResumeLayout(false);
            this.panelBall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBall)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelXYZ;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelValue;
        private System.Windows.Forms.Label labelX;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.Label labelZ;
        private System.Windows.Forms.Panel panelBall;
        private System.Windows.Forms.PictureBox pictureBoxBall;

        private void GSensorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes started by the user are intercepted; closes for other reasons, such as
            // application exit, pass through unchanged.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            // Cancelling keeps this form object alive. The flag and the ShowForm call let
            // FormsControler react to the close instead.
            e.Cancel = true;
            FormsControler.Instance.isGSensorFormShow = false;
            FormsControler.Instance.ShowForm();
        }

        private void GSensorForm_SizeChanged(object sender, EventArgs e)
        {
            // One sample string sizes all three labels from labelX's cell. GetFontSize returns 0
            // when even 1 point overflows, hence the clamp below.
            int fontSize = GetFontSize(this.labelX.Width, this.labelX.Height, "X:    -0.88");
            if (fontSize < 1)
            {
                fontSize = 1;
            }
            // The old fonts are disposed only after the labels hold their replacements, so no
            // label is left pointing at a disposed font.
            Font[] oldFonts = { this.labelX.Font, this.labelY.Font, this.labelZ.Font };
            this.labelX.Font = new Font("Consolas", fontSize, FontStyle.Regular);
            this.labelY.Font = new Font("Consolas", fontSize, FontStyle.Regular);
            this.labelZ.Font = new Font("Consolas", fontSize, FontStyle.Regular);
            foreach (Font oldFont in oldFonts)
                oldFont.Dispose();
            // Replaying the cached readings reruns SetBall against the resized panel.
            SetValue(this.gx, this.gy, this.gz);
        }

        /// <summary>
        /// Counts up from 1 point and returns the last size whose measured text fits both width and
        /// height. For example, if 12 is the first size to overflow, it returns 11.
        /// </summary>
        private int GetFontSize(int width, int height, string str)
        {
            int size = 1;
            using Graphics g = this.CreateGraphics();
            while (true)
            {
                using Font font = new Font("Consolas", size);
                Size strSize = TextRenderer.MeasureText(g, str, font, new Size(0, 0), TextFormatFlags.LeftAndRightPadding);
                if (strSize.Width > width || strSize.Height > height)
                {
                    return size - 1;
                }
                size++;
            }
        }

        /// <summary>
        /// The last readings given to SetValue, in raw units where 100 displays as 1.00.
        /// </summary>
        private short gx;
        private short gy;
        private short gz;
        public void SetValue(short x, short y, short z)
        {
            SetValueLabel(this.labelX, 'X', x);
            SetValueLabel(this.labelY, 'Y', y);
            SetValueLabel(this.labelZ, 'Z', z);
            SetBall(x, y, z);

            gx = x;
            gy = y;
            gz = z;
        }

        /// <summary>
        /// The padding right-aligns the number. One space is added for a positive value, which has
        /// no minus sign, and one for a magnitude under 1000, which has one fewer integer digit. So
        /// 87 gives "X:   0.87" and -1234 gives "X: -12.34", both nine characters. Zero gets no
        /// sign slot and comes out one character shorter.
        /// </summary>
        private void SetValueLabel(Label label, char c, short value)
        {
            int size = 1;
            if (value > 0)
            {
                size++;
            }
            if (Math.Abs(value) < 1000)
            {
                size++;
            }
            string str = "";
            str += c;
            str += ':';
            for (int i = 0; i < size; i++)
            {
                str += ' ';
            }
            str += string.Format("{0:0.00}", value / 100d);
            label.Text = str;
        }

        /// <summary>
        /// Each axis is offset by 500 and clamped to 0..1000. Z sets the diameter, from 0 to 30% of
        /// the panel's smaller side; with a 171 by 185 panel, z = 0 gives 171*0.3*500/1000 = 25.65,
        /// so 25 px.
        /// </summary>
        private void SetBall(short x, short y, short z)
        {
            int minSize = Math.Min(this.panelBall.Width, this.panelBall.Height);
            z += 500;
            if (z > 1000)
                z = 1000;
            if (z < 0)
                z = 0;
            double ballSize = minSize * 0.3 / 1000.0 * z;
            this.pictureBoxBall.Size = new Size((int)ballSize, (int)ballSize);

            x += 500;
            if (x > 1000)
                x = 1000;
            if (x < 0)
                x = 0;
            double ballX = this.panelBall.Width / 1000.0 * x;

            y += 500;
            if (y > 1000)
                y = 1000;
            if (y < 0)
                y = 0;
            // Screen y grows downward, so the value is inverted and a positive y moves the ball
            // up.
            y = (short)(1000 - y);
            double ballY = this.panelBall.Height / 1000.0 * y;
            // Subtracting half the size centres the ball on the mapped point.
            this.pictureBoxBall.Location = new Point((int)ballX - (int)(ballSize / 2), (int)ballY - (int)(ballSize / 2));

            // Each resource read makes a new bitmap, so the one it replaces is released.
            Image oldBall = this.pictureBoxBall.Image;

            // Picks the first bitmap whose threshold is at least the computed size; anything above
            // 96 uses ball_112.
            if (ballSize <= 24)
            {
                this.pictureBoxBall.Image = Properties.Resources.ball_24;
            }
            else if (ballSize <= 40)
            {
                this.pictureBoxBall.Image = Properties.Resources.ball_40;
            }
            else if (ballSize <= 56)
            {
                this.pictureBoxBall.Image = Properties.Resources.ball_56;
            }
            else if (ballSize <= 72)
            {
                this.pictureBoxBall.Image = Properties.Resources.ball_72;
            }
            else if (ballSize <= 96)
            {
                this.pictureBoxBall.Image = Properties.Resources.ball_96;
            }
            else
            {
                this.pictureBoxBall.Image = Properties.Resources.ball_112;
            }
            oldBall.Dispose();
        }
    }
}
