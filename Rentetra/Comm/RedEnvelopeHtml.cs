/*
 * Constants for red envelope messages: a base subject line, two variants with status suffixes, and
 * an address.
 */
namespace Rentetra.Comm
{
    public partial class RedEnvelopeHtml
    {
        public const string Subject = "您有一个红包,请注意查收!";

        /// <summary>
        /// The base subject with a parenthesized status suffix appended.
        /// </summary>
        public const string SubjectSnatched = "您有一个红包,请注意查收! (已抢)";

        public const string SubjectFinished = "您有一个红包,请注意查收! (已抢完)";

        public const string Url = "https://www.vendor.example";
    }
}
