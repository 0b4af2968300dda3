/*
 * Lays out tiles of image and caption in a three-column grid inside a scroll view. Tile n goes to
 * column n % 3 and row n / 3, so the fifth tile (index 4) lands in column 1, row 1. The album
 * constructor hands a tapped album's name to its callback. The photo constructor keeps its own
 * selection list and passes a copy of the whole selection to its callback on every tap. A null
 * list gives an empty grid.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.Common.Enum.Mobile;
using Branenor.Portable.MSModel;
using Rentetra.ViewModel;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// Grid of the phone's albums (a tap opens the album) or of one album's photos (a tap selects
    /// or unselects the photo and hands the whole selection on).
    /// </summary>
    public class AndroidGrid : ScrollView
    {
        private const int Columns = 3;
        private readonly Grid _grid = new Grid { ColumnSpacing = 2, RowSpacing = 2, Padding = 2 };

        public AndroidGrid(List<AndriodAlbumModel> albums, Action<string> albumSelectedAction, AblumOrPhotoPage pageType)
        {
            Content = _grid;
            var index = 0;
            foreach (var album in albums ?? new List<AndriodAlbumModel>())
            {
                var tile = CreateTile(album.CoverPath, album.Name + " (" + album.Count + ")");
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => albumSelectedAction?.Invoke(album.Name);
                tile.GestureRecognizers.Add(tap);
                AddTile(tile, index++);
            }
        }

        public AndroidGrid(List<AttachmentModel> photos, Action<List<AttachmentModel>> photosSelectedAction, AblumOrPhotoPage pageType)
        {
            Content = _grid;
            var selected = new List<AttachmentModel>();
            var index = 0;
            foreach (var photo in photos ?? new List<AttachmentModel>())
            {
                var tile = CreateTile(photo.AbsolutePath, photo.AttachmentName);
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) =>
                {
                    // Remove returns false when the photo was not selected, so this single step
                    // toggles: it either removes a selected photo or falls through to Add.
                    if (!selected.Remove(photo))
                        selected.Add(photo);
                    // The tile is tinted green while its photo is in the selection and set back to
                    // white otherwise.
                    tile.BackgroundColor = selected.Contains(photo) ? Color.FromHex("3bb777") : Color.White;
                    // A copy is passed so that changes the receiver makes to it do not affect this
                    // grid's selection list.
                    photosSelectedAction?.Invoke(new List<AttachmentModel>(selected));
                };
                tile.GestureRecognizers.Add(tap);
                AddTile(tile, index++);
            }
        }

        private static StackLayout CreateTile(string imagePath, string text)
        {
            return new StackLayout
            {
                Padding = 2,
                BackgroundColor = Color.White,
                Children =
                {
                    new Image { Source = imagePath, Aspect = Aspect.AspectFill, HeightRequest = 100 },
                    new Label { Text = text, FontSize = 12, LineBreakMode = LineBreakMode.TailTruncation }
                }
            };
        }

        private void AddTile(View tile, int index)
        {
            _grid.Children.Add(tile, index % Columns, index / Columns);
        }
    }
}
