/*
 * The seek bar: a bar of BarWidth thickness with its played part up to Value, and a PlayButton
 * as the knob at Value. OnValueChanged is raised only when the user clicks or drags on it, never
 * when code sets Value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PlayBarEX
{
    public class MusicBar : UserControl
    {
        public delegate void ValueChanged(MusicBar sender, double Value);
        public event ValueChanged OnValueChanged;

        private int barWidth = 4;
        private double maxValue = 100;
        private double value;
        private PlayButton knob;

        public MusicBar()
        {
            knob = new PlayButton();
            knob.MouseDown += new MouseEventHandler(knob_Mouse);
            knob.MouseMove += new MouseEventHandler(knob_Mouse);
            Controls.Add(knob);
            this.DoubleBuffered = true;
            PlaceKnob();
        }

        public int BarWidth
        {
            get { return barWidth; }
            set { barWidth = value; Invalidate(); }
        }

        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; PlaceKnob(); }
        }

        public double Value
        {
            get { return value; }
            set
            {
                this.value = Math.Max(0, Math.Min(maxValue, value));
                PlaceKnob();
            }
        }

        /// <summary>
        /// The bar runs from half a knob in from the left edge to half a knob in from the right.
        /// </summary>
        private int KnobX
        {
            get
            {
                int r = knob.Width / 2;
                return r + (int)((Width - 2 * r) * (maxValue > 0 ? value / maxValue : 0));
            }
        }

        private void PlaceKnob()
        {
            knob.Width = Math.Max(12, Height);
            knob.Location = new Point(KnobX - knob.Width / 2, (Height - knob.Height) / 2);
            Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            PlaceKnob();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int r = knob.Width / 2;
            int y = (Height - barWidth) / 2;
            e.Graphics.FillRectangle(Brushes.Gray, r, y, Math.Max(0, Width - 2 * r), barWidth);
            e.Graphics.FillRectangle(Brushes.White, r, y, Math.Max(0, KnobX - r), barWidth);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SetValueByUser(e.Button, e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetValueByUser(e.Button, e.X);
        }

        private void knob_Mouse(object sender, MouseEventArgs e)
        {
            SetValueByUser(e.Button, knob.Left + e.X);
        }

        private void SetValueByUser(MouseButtons button, int x)
        {
            if (button != MouseButtons.Left)
                return;
            int r = knob.Width / 2;
            Value = (Width > 2 * r) ? (x - r) * maxValue / (Width - 2 * r) : 0;
            if (OnValueChanged != null)
                OnValueChanged(this, Value);
        }
    }
}
