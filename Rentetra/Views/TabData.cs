namespace Rentetra.Views
{
    /// <summary>
    /// A tab of BottomTabbedPage, kept in its Tabs dictionary, which nothing fills or reads.
    /// </summary>
    public class TabData
    {
    }
}
