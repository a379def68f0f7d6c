using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Aminations
{
    /// <summary>
    /// Moves a control's bounds from where they are at Start to EndBounds in steps on a UI timer.
    /// CurrentStep runs from 0 to 100; every Intervall milliseconds it grows by StepSize. The
    /// height always follows; X, Y and Width only while their Animate flag is set. When step 100
    /// is reached the timer stops and AnimationFinished is raised.
    /// </summary>
    public class ControlBoundsAnimator : IDisposable
    {
        private const double LastStep = 100.0;
        private readonly Timer _timer = new Timer();
        private Rectangle _startBounds;
        private double _currentStep;

        public ControlBoundsAnimator()
        {
            AnimateX = true;
            AnimateY = true;
            AnimateWidth = true;
            StepSize = 5.0;
            _timer.Interval = 10;
            _timer.Tick += TimerTick;
        }

        public event EventHandler AnimationFinished;

        public Control Control { get; set; }

        public bool AnimateX { get; set; }

        public bool AnimateY { get; set; }

        public bool AnimateWidth { get; set; }

        public Rectangle EndBounds { get; set; }

        public double StepSize { get; set; }

        public int Intervall
        {
            get { return _timer.Interval; }
            // The timer refuses intervals below 1 millisecond.
            set { _timer.Interval = Math.Max(1, value); }
        }

        public bool IsRunning
        {
            get { return _timer.Enabled; }
        }

        /// <summary>
        /// Setting the step moves the control to the bounds of that step at once.
        /// </summary>
        public double CurrentStep
        {
            get { return _currentStep; }
            set
            {
                _currentStep = Math.Max(0.0, Math.Min(LastStep, value));
                ApplyStep();
            }
        }

        /// <summary>
        /// With reset, the animation starts over from the control's current bounds; otherwise it
        /// goes on from the current step.
        /// </summary>
        public void Start(bool reset)
        {
            if (Control == null)
                throw new InvalidOperationException("No control to animate.");
            if (reset || !_timer.Enabled)
            {
                _startBounds = Control.Bounds;
                _currentStep = 0.0;
            }
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }

        protected virtual void OnAnimationFinished(EventArgs e)
        {
            if (AnimationFinished != null)
                AnimationFinished(this, e);
        }

        private void TimerTick(object sender, EventArgs e)
        {
            CurrentStep = _currentStep + StepSize;
            if (_currentStep >= LastStep)
            {
                _timer.Stop();
                OnAnimationFinished(EventArgs.Empty);
            }
        }

        private void ApplyStep()
        {
            if (Control == null)
                return;
            double part = _currentStep / LastStep;
            Rectangle current = Control.Bounds;
            int x = AnimateX ? Interpolate(_startBounds.X, EndBounds.X, part) : current.X;
            int y = AnimateY ? Interpolate(_startBounds.Y, EndBounds.Y, part) : current.Y;
            int width = AnimateWidth ? Interpolate(_startBounds.Width, EndBounds.Width, part) : current.Width;
            int height = Interpolate(_startBounds.Height, EndBounds.Height, part);
            Control.SetBounds(x, y, width, height);
        }

        private static int Interpolate(int from, int to, double part)
        {
            return from + (int)Math.Round((to - from) * part);
        }
    }
}
