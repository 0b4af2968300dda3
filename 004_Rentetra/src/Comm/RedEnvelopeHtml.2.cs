namespace Rentetra.Comm
{
    /// <summary>
    /// Holds no state or behaviour; constructing it has no effect.
    /// </summary>
    public class RedEnvelopeHtml
    {
        public RedEnvelopeHtml()
        {
        }
    }
}
