using System;

namespace Rentetra.Dependencies
{
    /// <summary>
    /// User defined timer.
    /// </summary>
    public interface IUserDefinedTimer
    {
        /// <summary>
        /// Raised on every elapsed interval while the timer runs.
        /// </summary>
        event Action TimerElapsed;

        double Interval { get; set; }

        /// <summary>
        /// Use default setting.
        /// </summary>
        void StartTimer();

        /// <summary>
        /// Starts the timer with this interval in place of the Interval property.
        /// </summary>
        void StartTimer(double interval);

        void StopTimer();
    }
}
