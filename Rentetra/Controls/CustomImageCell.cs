/*
 * Builds a fixed-height attachment row: a 45-unit left column holds one icon spanning both rows,
 * and the right column stacks the bound attachment name above its size. Every row shows the same
 * pfx.png icon, and only the texts change with the binding context.
 */
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class CustomImageCell : ViewCell
    {
        public CustomImageCell()
        {
            var image = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Margin = new Thickness(5,0,5,0),
                VerticalOptions= LayoutOptions.Center,
                Source = "pfx.png"
            };
			// The 25-unit name label plus the 20-unit size label add up to the grid's 45-unit
			// height, and tail truncation keeps long names on one line.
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
            // Columns 0 to 1 and rows 0 to 2, with ends exclusive, make the icon cover the whole
            // left column across both label rows.
            grid.Children.Add(image,0,1,0,2);
            grid.Children.Add(labelName, 1, 0);
            grid.Children.Add(labelSize, 1, 1);
            View = grid;
        }
    }
}
