/*
 * Draws a spinner of nine short rounded strokes around a centre point, optionally inside a
 * bordered box with a line of text to its left. A System.Timers.Timer, raising Elapsed on the
 * control's thread, advances _currentSpike and invalidates, and OnPaint rotates a fixed colour
 * fade around the angle table so the bright end appears to travel. Visibility and Enabled changes
 * start and stop that timer. In text mode each paint resizes the control to fit DisplayText plus
 * DPI-derived margins and the spinner space.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls
{
    public class WorkAnimation : Control
    {
        private const int _SPIKES = 9;
        private const float pointcircle = 26;
        private readonly double[] _angles = new double[_SPIKES];
        private readonly Color[] _colors = new Color[_SPIKES];
        private readonly Container components;
        private Color _borderColor = SystemColors.ActiveCaption;
        private int _currentSpike;
        private bool _isDisplayText;
        private System.Timers.Timer _timer;
        private readonly float marginHeight;
        private double marginHeightFactor = 0.3;
        private readonly float marginWidth;
        private double marginWidthFactor = 0.3;

        public WorkAnimation()
        {
            SetStyle(
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
            // Angles run 40, 80, ... 360 degrees, so the spikes are 40 degrees apart and the last
            // lands back on the positive x axis.
            for (int i = 0; i < _SPIKES; i++)
                _angles[i] = i == 0 ? 360d/_SPIKES : _angles[i - 1] + 360d/_SPIKES;

            CreateColors();
            InitializeComponent();
            // Reading Handle creates the window handle if needed. Convert.ToInt64 rounds, so at 96
            // DPI both margins are 96 × 0.3 = 28.8 → 29 pixels.
            using (Graphics graphics = Graphics.FromHwnd(Handle))
            {
                marginWidth = Convert.ToInt64(graphics.DpiX*marginWidthFactor);
                marginHeight = Convert.ToInt64(graphics.DpiY*marginHeightFactor);
            }
            _timer.Start();
        }

        public bool IsTextDisplay
        {
            get { return _isDisplayText; }
            set { _isDisplayText = value; }
        }

        public string DisplayText { get; set; }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Create graphics object for alpha blending
            Graphics gfx = pe.Graphics;
            float width;
            float height;
            if (IsTextDisplay)
            {
                Brush brush = new SolidBrush(Color.Transparent);
                // One pixel less than the client size keeps the right and bottom border lines
                // visible, since DrawRectangle covers width + 1 pixels.
                var rect = new Rectangle(0, 0, Width - 1, Height - 1);
                var pen = new Pen(BorderColor);

                // Resizes the control to the text on every paint, so the Width and Height read
                // below are already the new size.
                SetControlTextWidthHeight();
                height = Height/2;
                // The spinner centre sits 13 pixels plus half a margin in from the right edge,
                // inside the pointcircle space that SetControlTextWidthHeight reserves.
                width = Width - marginWidth/2 - 13;
                var top = height - Font.GetHeight(gfx.DpiY)/2;

                var left = marginWidth/2;
                var pointF = new PointF(left, top);
                gfx.DrawString(DisplayText, Font, SystemBrushes.ControlText, pointF);
                gfx.FillRectangle(brush, rect);
                gfx.DrawRectangle(pen, rect);
            }
            else
            {
                width = Width/2;
                height = Height/2;
            }

            var middlePoint = new PointF(width, height);
            // Colour i is fixed per draw step while the angle index starts at _currentSpike. The
            // BackColor stroke therefore sits at _angles[_currentSpike], alpha rises with angle up
            // to the brightest stroke just before it, and as _currentSpike grows the pattern turns
            // clockwise.
            int iPos = _currentSpike;
            for (int i = 0; i < _SPIKES; i++)
            {
                iPos %= _SPIKES;
                using (var p = new Pen(new SolidBrush(_colors[i]), 3))
                {
                    p.StartCap = LineCap.Round;
                    p.EndCap = LineCap.Round;
                    pe.Graphics.DrawLine(p, GetCoordinate(middlePoint, 5, _angles[iPos]),
                                         GetCoordinate(middlePoint, 8, _angles[iPos]));
                }
                iPos++;
            }
            base.OnPaint(pe);
        }

        private static PointF GetCoordinate(PointF middle, int radius, double angle)
        {
            PointF point;
            point = new PointF();
            // Converts degrees to radians; because screen y grows downward, increasing angles turn
            // clockwise.
            double theta = (Math.PI*angle)/180.0;
            point.X = middle.X + radius*(float) Math.Cos(theta);
            point.Y = middle.Y + radius*(float) Math.Sin(theta);
            return point;
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Keeps the index in 0..8; Invalidate queues an OnPaint with the next rotation.
            _currentSpike = ++_currentSpike%_SPIKES;
            Invalidate();
        }


        private void CreateColors()
        {
            // With nine spikes backSpikes is floor(9 / 8) = 1, so only index 0 takes BackColor and
            // the other eight fade in over ForeColor.
            int backSpikes = (int) Math.Floor(_SPIKES/(double) 8);
            int frontSpikes = _colors.Length - backSpikes;
            for (int i = 0; i < _colors.Length; i++)
            {
                if (i == 0 || i < backSpikes)
                    _colors[i] = BackColor;
                else
                {
                    // Alpha = (i − 1) / 8 × 255: index 1 gets 0, index 4 gets 95 and index 8 gets
                    // 223, so no stroke is fully opaque.
                    int colorPos = (int) ((i - backSpikes)/(double) frontSpikes*255);
                    _colors[i] = Color.FromArgb(colorPos, ForeColor.R, ForeColor.G, ForeColor.B);
                }
            }
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            CreateColors();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                _timer.Start();
            else
                _timer.Stop();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The animation runs only while the control is both enabled and visible.
            if (Enabled && Visible)
                _timer.Start();
            else
                _timer.Stop();
        }

        public void SetControlTextWidthHeight()
        {
            using (Graphics gfx = Graphics.FromHwnd(Handle))
            {
                float width = gfx.MeasureString(DisplayText, Font).Width;
                float height = Font.GetHeight(gfx.DpiY);
                // Height is one font line plus marginHeight. Width adds marginWidth and 26 pixels
                // of pointcircle for the spinner, giving 29 + 26 = 55 extra pixels at 96 DPI.
                Height = Convert.ToInt32(height + marginHeight);
                Width = Convert.ToInt32(width + marginWidth + pointcircle);
            }
        }

        public void SetDisplayText(string content)
        {
            DisplayText = content + " is saving.   Please wait ...";
        }

        /// <summary>
        /// SynchronizingObject marshals Elapsed onto the control's thread, so _timer_Elapsed can
        /// update _currentSpike and call Invalidate there. The timer keeps its default 100 ms
        /// interval.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // _timer
            // 
            _timer = new System.Timers.Timer();
            ((ISupportInitialize) (_timer)).BeginInit();
            _timer.Enabled = true;
            _timer.SynchronizingObject = this;
            _timer.Elapsed += _timer_Elapsed;
            ((ISupportInitialize) (_timer)).EndInit();
        }
    }
}
