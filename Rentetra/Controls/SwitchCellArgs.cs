namespace Rentetra.Controls
{
    /// <summary>
    /// What MySwitchCellNew hands to its OnChangedCommand: the row's text and its new state.
    /// </summary>
    public class SwitchCellArgs
    {
        public SwitchCellArgs(string text, bool on)
        {
            Text = text;
            On = on;
        }

        public string Text { get; }

        public bool On { get; }
    }
}
