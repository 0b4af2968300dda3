namespace Rentetra.Dependencies
{
    /// <summary>
    /// Mail group account.
    /// </summary>
    public interface IMailGroupAccount
    {
        /// <summary>
        /// Fetches every mail group for the account from the host.
        /// </summary>
        void GetAllMailGroup(string host, string account, string passWord);
    }
}
