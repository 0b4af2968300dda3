/*
 * Builds a 45-unit-high attachment row: the left 45-unit column holds an icon bound to the item's
 * Image property, and the right column stacks the AttachmentName label above the AttachmentSize
 * label.
 */
using Rentetra.Renderers;
using Xamarin.Forms;
using Rentetra.Helper;
namespace Rentetra.Controls
{
    public class DirectoryImageCell : ViewCell
    {
        public DirectoryImageCell()
        {
            var image = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Margin = new Thickness(5,0,5,0),
                VerticalOptions= LayoutOptions.Center,
            };
            // The source follows each item's Image value rather than a fixed file, so rows can
            // show different icons.
            image.SetBinding(Image.SourceProperty, "Image");
			// Heights of 25 and 20 fill the 45-unit grid exactly, and tail truncation cuts long
			// names instead of wrapping them.
			var labelName = new Label()
			{
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 25,
                 FontSize =15,
			};
			labelName.SetBinding(Label.TextProperty, "AttachmentName");
			var labelSize = new Label()
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				TextColor = Color.Gray,
				VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                HeightRequest = 20,
                 FontSize = 15,
			};
            labelSize.SetBinding(Label.TextProperty, "AttachmentSize");
            // 构造单元格首先展示出来的View

			var grid = new Grid
			{
				Margin = new Thickness(0,5,0,5),
                Padding = new Thickness(0),
				ColumnSpacing = 0,
                RowSpacing = 0,
                HeightRequest =45,
                BackgroundColor = Color.White,
                ColumnDefinitions =
				{
                    new ColumnDefinition {Width=45 },
					new ColumnDefinition { Width = GridLength.Star }

				}
			};
            // The span from column 0 to 1 and rows 0 to 2, with ends exclusive, lets the icon fill
            // the left column beside both labels; the rows come from placing children at rows 0
            // and 1.
            grid.Children.Add(image,0,1,0,2);
            grid.Children.Add(labelName, 1, 0);
            grid.Children.Add(labelSize, 1, 1);
            View = grid;


        }
    }
}
