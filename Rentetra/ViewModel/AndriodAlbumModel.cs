namespace Rentetra.ViewModel
{
    /// <summary>
    /// One photo album of the phone: its name (handed back to GetAlbumPhoto), the path of its
    /// cover photo and how many photos it holds.
    /// </summary>
    public class AndriodAlbumModel
    {
        public string Name { get; set; }

        public string CoverPath { get; set; }

        public int Count { get; set; }
    }
}
