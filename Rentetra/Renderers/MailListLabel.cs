using Xamarin.Forms;

namespace Rentetra.Renderers
{
    /// <summary>
    /// Mail summary label cut to a given number of lines.
    /// </summary>
    public class MailListLabel : Label
    {
        public MailListLabel(int lineNumber)
        {
            MaxLines = lineNumber;
            LineBreakMode = LineBreakMode.TailTruncation;
        }
    }
}
