/*
 * Builds two attachment list rows and the converter that picks their icon. Each cell lays out a
 * grid with an icon, sender, file name and a time-plus-size line, all bound by property name to
 * whatever object the list sets as the row's binding context. Both cells share
 * EnclosureImgConverter for the icon. EnclosureCell also adds a third column with a selection mark
 * bound to IsSelected.
 */
using System;
using Branenor.Portable.ViewModel;
using Xamarin.Forms;
using ImageFormatHelper = Branenor.Portable.Helper.ImageFormatHelper;
using Rentetra.Helper;

namespace Rentetra.Controls
{
    /// <summary>
    /// Attachment row: icon spanning all rows on the left, sender, file name, then time and size
    /// stacked in the middle, and a selection mark in a narrow right column.
    /// </summary>
    public class EnclosureCell:ViewCell
    {
		/// <summary>
		/// All content comes from bindings, so the constructor takes no data. Values show up once
		/// the list assigns the cell's BindingContext.
		/// </summary>
		public EnclosureCell ()
		{
		    // The 40-wide icon sits in the 44-wide first column, which leaves 4 units of slack
		    // beside it.
		    var img = new Image
		    {
		        HorizontalOptions = LayoutOptions.Start,
		        VerticalOptions = LayoutOptions.Center,
		        WidthRequest = 40,
		        HeightRequest = 40
		    };

            // Middle truncation keeps both ends of a long sender and drops characters from the
            // centre.
            var lbFromName = new Label
            {
                TextColor = Color.FromRgb(62, 182, 120),
                FontSize = 13,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.MiddleTruncation
            };

            var lbFileName = new Label
            {
                TextColor = Color.FromRgb(62, 182, 120),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.MiddleTruncation
            };

            // EndAndExpand pushes the size to the far right of the horizontal stack, away from the
            // time.
            var lbSize = new Label()
            {
                Margin = 0,
                TextColor = Color.FromRgb(62, 182, 120),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start
            };

            var lbTime = new Label
            {
                TextColor = Color.FromRgb(62, 182, 120),
                FontSize = 13,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            // At 22 wide, the mark fits inside the 25-wide third column.
            var selectImg = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 22,
                HeightRequest = 22,
            };

		    // Time and size share row 2 side by side, so that row's Auto height follows the taller
		    // of the two labels.
		    var stackLayout = new StackLayout
		    {
		        HorizontalOptions = LayoutOptions.StartAndExpand,
		        Orientation = StackOrientation.Horizontal,
                Children = { lbTime, lbSize }
		    };

            // Three rows: auto, fixed 30 for the file name, auto; columns 44 for the icon, star
            // for text, 25 for the selection mark.
            var wrapperLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = 
                 {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition {Height = new GridLength(30)},
                   new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)}
                },
                ColumnDefinitions = 
                 {
                    new ColumnDefinition { Width = new GridLength(44) },
                    new ColumnDefinition {Width = new GridLength(10, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(25) }
		        },
                Padding = new Thickness(5, 5, 5, 5)
            };
           
		    // Icon is chosen from the file name; a null name falls back to the folder image.
		    img.SetBinding(Image.SourceProperty, new Binding("FileName", converter: new EnclosureImgConverter()));
		    // FileName feeds both this text and the icon converter, so one property change updates
		    // both views.
		    lbFileName.SetBinding(Label.TextProperty, "FileName");
		    // Example: an AddTime of 5 March 2021 14:07 shows as "2021-03-05 14:07".
		    lbTime.SetBinding(Label.TextProperty, new Binding("AddTime",stringFormat:"{0:yyyy-MM-dd HH:mm}"));
		    // AttachmentSize gets no format string, so the label shows the bound value's own text
		    // as-is.
		    lbSize.SetBinding(Label.TextProperty, "AttachmentSize");
            lbFromName.SetBinding(Label.TextProperty, "MailSender");
		    // The selection image swaps through ContactsSelectStatusConverter each time IsSelected
		    // changes on the bound object.
		    selectImg.SetBinding(Image.SourceProperty,
		        new Binding("IsSelected", converter: new ContactsSelectStatusConverter()));

            // Column 0 to 1, rows 0 to 3: the icon spans all three rows.
            wrapperLayout.Children.Add(img, 0, 1, 0, 3);           
            // Sender goes in row 0, file name in the fixed 30-high row 1, and the time/size stack
            // in row 2, all in the star column.
            wrapperLayout.Children.Add(lbFromName, 1, 0);
            wrapperLayout.Children.Add(lbFileName, 1, 1);
            wrapperLayout.Children.Add(stackLayout, 1, 2);
            // Column 2, row 1 only, so the mark lines up with the file name.
            wrapperLayout.Children.Add(selectImg, 2, 3, 1, 2);
		    // The filled grid becomes the cell's content; nothing is shown until this assignment.
		    View = wrapperLayout;
		}
    }

    /// <summary>
    /// Maps a file name to an icon image; a null value gives the folder image.
    /// </summary>
    public class EnclosureImgConverter : IValueConverter
    {
        /// <summary>
        /// A non-null value becomes text and goes to GetImageType with three fixed flags. The
        /// resulting name is then resolved to an image by GetImageSource.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An empty string is not null, so it still goes through GetImageType rather than
            // getting the folder image.
            if (value != null)
            {
                // Only the text of the value is passed on, so any bound type works through
                // ToString.
                return CommonHelper.GetImageSource(ImageFormatHelper.GetImageType(value.ToString(), false, true, false));
            }
            return CommonHelper.GetImageSource("folder.png");
        }

        /// <summary>
        /// Throws, so this converter works only in one-way bindings from the bound object to the
        /// image.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Same layout as EnclosureCell without the selection column, so text gets the full star width.
    /// </summary>
    public class MailAttachPageCell : ViewCell
	{
		/// <summary>
		/// Unlike EnclosureCell, this cell has no selection mark and no IsSelected binding, and a
		/// few labels use different alignment.
		/// </summary>
		public MailAttachPageCell ()
		{
		    var img = new Image
		    {
		        HorizontalOptions = LayoutOptions.Start,
		        VerticalOptions = LayoutOptions.CenterAndExpand,
		        WidthRequest = 40,
		        HeightRequest = 40
		    };

		    // End alignment on both axes pulls the sender down against the file name row beneath
		    // it.
		    var lbFromName = new Label
		    {
		        Margin = 0,
		        TextColor = Color.FromRgb(62, 182, 120),
		        FontSize = 14,
		        HorizontalOptions = LayoutOptions.StartAndExpand,
		        VerticalOptions = LayoutOptions.End,
		        VerticalTextAlignment = TextAlignment.End,
		        LineBreakMode = LineBreakMode.MiddleTruncation
		    };

		    var lbFileName = new Label
		    {
		        Margin = 0,
		        TextColor = Color.FromRgb(62, 182, 120),
		        FontSize = 14,
		        HorizontalOptions = LayoutOptions.StartAndExpand,
		        VerticalOptions = LayoutOptions.Center,
		        LineBreakMode = LineBreakMode.MiddleTruncation
		    };

		    var lbSize = new Label
		    {
		        Margin = 0,
		        TextColor = Color.FromRgb(62, 182, 120),
		        FontSize = 12,
		        HorizontalOptions = LayoutOptions.EndAndExpand,
		        VerticalOptions = LayoutOptions.Start,
		        VerticalTextAlignment = TextAlignment.Start
            };

            // The time uses size 12 and top alignment here, matching the size label, where
            // EnclosureCell uses 13 and centred.
            var lbTime = new Label
            {
                Margin = 0,
                TextColor = Color.FromRgb(62, 182, 120),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start
            };

            // Children are added one by one below instead of in an initializer; the order
            // time-then-size is what sets their left-to-right placement.
            var slTime = new StackLayout() { HorizontalOptions = LayoutOptions.StartAndExpand, Orientation = StackOrientation.Horizontal };
		    slTime.Children.Add(lbTime);
		    slTime.Children.Add(lbSize);

		    // With only two columns, the star column takes all width left after the 44-wide icon
		    // column and the 5-unit padding on each side.
		    var wrapperLayout = new Grid
		    {
		        HorizontalOptions = LayoutOptions.FillAndExpand,
		        VerticalOptions = LayoutOptions.FillAndExpand,
		        RowDefinitions =
		        {
		            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
		            new RowDefinition {Height = new GridLength(30)},
		            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)}
		        },
		        ColumnDefinitions =
		        {
		            new ColumnDefinition {Width = new GridLength(44)},
		            new ColumnDefinition {Width = new GridLength(10, GridUnitType.Star)}
		        },
		        Padding = new Thickness(5, 5, 5, 5),
		        Margin = 0
		    };


		    // The icon binding matches EnclosureCell's, so a null FileName again shows the folder
		    // image.
		    img.SetBinding(Image.SourceProperty,new Binding("FileName",converter:new EnclosureImgConverter()));
		    lbFileName.SetBinding(Label.TextProperty, "FileName");
		    lbFromName.SetBinding(Label.TextProperty, "MailSender");
		    lbTime.SetBinding(Label.TextProperty, new Binding("AddTime", stringFormat: "{0:yyyy-MM-dd HH:mm}"));
		    lbSize.SetBinding(Label.TextProperty, "AttachmentSize");

            // Column 0 to 1 and rows 0 to 3 let the icon span all three rows, centred against the
            // whole text block.
            wrapperLayout.Children.Add(img,0,1,0,3);            
            wrapperLayout.Children.Add(lbFromName,1,0);
            wrapperLayout.Children.Add(lbFileName,1,1);
            wrapperLayout.Children.Add(slTime ,1,2);
		    // The grid becomes the cell's content, completing the view for each bound attachment.
		    View = wrapperLayout;
		}
	}
}
