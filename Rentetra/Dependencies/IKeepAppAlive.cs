namespace Rentetra.Dependencies
{
    /// <summary>
    /// Keep app alive.
    /// </summary>
    public interface IKeepAppAlive
    {
        /// <summary>
        /// Start tracking.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop tracking.
        /// </summary>
        void Stop();
    }
}
