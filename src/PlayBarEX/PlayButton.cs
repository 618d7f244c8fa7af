/*
 * Draws a pulsing round glow. A 75 ms timer steps a center alpha by 10 toward 255, then back
 * toward 0, and repaints each tick. OnPaint draws a small white and gray dot at the center under a
 * radial gradient that fades from that alpha to transparent at the edge. Holding the left button
 * freezes the pulse with the glow cleared, and releasing it resumes the pulse. SizeChanged keeps
 * the control square.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PlayBarEX
{
    public partial class PlayButton : UserControl
    {
        /// <summary>
        /// Direction of the alpha ramp: true while rising, false while falling.
        /// </summary>
        bool IsAdd = true;
        int EllipseSize = 40;
        /// <summary>
        /// Center alpha of the glow, clamped to 0..255 so that Color.FromArgb accepts it.
        /// </summary>
        int StartColorA = 0;
        //timer是否可用
        bool isActive = true;

        public bool IsActive { get => isActive; set => isActive = value; }

        public PlayButton()
        {
            InitializeComponent();

            //设置双击缓冲区
            this.DoubleBuffered = true;
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Diameter follows the width, and because height is kept equal to width the glow fills
            // the control.
            EllipseSize = this.Width;

            //SmoothingMode.HighQuality ，参与呈现的线条的平滑（消除锯齿）
            Graphics gfx = e.Graphics;
            gfx.SmoothingMode = SmoothingMode.HighQuality;
            gfx.FillEllipse(Brushes.White, this.Width / 2 - 4, this.Height / 2 - 4, 8, 8);
            gfx.FillEllipse(Brushes.Gray, this.Width / 2 - 2, this.Height / 2 - 2, 4, 4);

            using GraphicsPath path = new GraphicsPath();
            path.AddEllipse(this.Width / 2 - EllipseSize / 2, this.Height / 2 - EllipseSize / 2, EllipseSize, EllipseSize);
            using PathGradientBrush pgBrush = new PathGradientBrush(path);
            // Bell-shaped falloff, so brightness fades smoothly from the center to the transparent
            // rim.
            pgBrush.SetSigmaBellShape(1f);
            pgBrush.CenterColor = Color.FromArgb(StartColorA, 255, 255, 255);
            pgBrush.SurroundColors = new Color[1] { Color.FromArgb(0, 255, 255, 255) };
            gfx.FillEllipse(pgBrush, this.Width / 2 - EllipseSize / 2, this.Height / 2 - EllipseSize / 2, EllipseSize, EllipseSize);
        }


        private void timer1_Tick(object sender, EventArgs e)
        {
            // While inactive the alpha stays where it is but the control still repaints, so the 0
            // set on mouse down shows at once.
            if (!isActive)
            {
                this.Invalidate();
                return;
            }
            if (IsAdd)
            {
                StartColorA += 10;
            }
            else
            {
                StartColorA -= 10;
            }
            // Clamp and reverse: from 250, rising gives 260, which is set to 255 and flips to
            // falling (255, 245, ...).
            if (StartColorA >= 255)
            {
                IsAdd = false;
                StartColorA = 255;
            }
            else if (StartColorA <= 0)
            {
                IsAdd = true;
                StartColorA = 0;
            }
            this.Invalidate();
        }

        private void PlayButton_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the control square, which the centered circle drawing relies on.
            this.Height = this.Width;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Hand cursor only within an 8 px band through the vertical center across the full
            // width, matching the 8 px dot.
            if (e.X >= 0 & e.X <= this.Width & e.Y >= this.Height / 2 - 4 & e.Y <= this.Height / 2 + 4)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Freezes the pulse with the glow cleared while the button is held.
                isActive = false;
                StartColorA = 0;
            }
            base.OnMouseDown(e);
        }


        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isActive = true;
            }
            base.OnMouseUp(e);
        }
    }
}
