namespace Rentetra.Dependencies
{
    /// <summary>
    /// Make telephone calls.
    /// </summary>
    public interface IMakeTelephoneCalls
    {
        /// <summary>
        /// Open phone view.
        /// </summary>
        void OpenPhone(string phoneNumber);

        /// <summary>
        /// Sends the message.
        /// </summary>
        void SendMessage(string phoneNumber);
    }
}
