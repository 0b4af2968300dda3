/*
 * Gives the partial RedEnvelopeHtml class a public constructor that does nothing.
 */
namespace Rentetra.Comm
{
    public partial class RedEnvelopeHtml
    {
        public RedEnvelopeHtml()
        {
        }
    }
}
