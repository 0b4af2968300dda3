using System;
using System.Threading;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.UserDefinedTimerPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IUserDefinedTimer of this machine: raises TimerElapsed every Interval milliseconds until stopped.
    /// </summary>
    public class UserDefinedTimerPlatform : IUserDefinedTimer
    {
        private readonly object _lock = new object();
        private Timer _timer;

        public event Action TimerElapsed;

        private double _interval = 1000;

        /// <summary>
        /// The default setting: one second, for the timers whose callers set no interval. Set while
        /// running, the next tick comes after the new interval (as System.Timers.Timer does).
        /// </summary>
        public double Interval
        {
            get { return _interval; }
            set
            {
                lock (_lock)
                {
                    _interval = value;
                    _timer?.Change((long)value, (long)value);
                }
            }
        }

        public void StartTimer()
        {
            StartTimer(Interval);
        }

        public void StartTimer(double interval)
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = new Timer(state => TimerElapsed?.Invoke(), null, (long)interval, (long)interval);
            }
        }

        public void StopTimer()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}
