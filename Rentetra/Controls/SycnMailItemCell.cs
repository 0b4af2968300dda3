/*
 * Builds each row of a selectable list as a Xamarin.Forms ViewCell: a horizontal strip with a text
 * label and a check mark image at its right end. Both views take their values through bindings to
 * the row's data item, so the list decides what each row shows by setting the cell's
 * BindingContext. The layout differs by platform only in the divider, and the row background is
 * bound through a converter that always yields white.
 */
using System;
using Xamarin.Forms;
using System.Resources;
using System.Globalization;
using Rentetra;
using Rentetra.Helper;

namespace Rentetra.Controls
{
    /// <summary>
    /// A list cell that binds ItemName as the label text and IsShow as the visibility of the check
    /// mark.
    /// </summary>
    public class SycnMailItemCell : ViewCell
    {
        /// <summary>
        /// The bindings are set up here, but they resolve only after the list assigns a
        /// BindingContext.
        /// </summary>
        public SycnMailItemCell()
        {
            var lblSubject = new Label
            {
                HeightRequest = 25,
                FontSize = 15,
                TextColor = Color.Black,

            };
            lblSubject.SetBinding(Label.TextProperty, new Binding("ItemName"));

            // EndAndExpand takes the leftover horizontal space, which pushes the check mark to the
            // right edge of the row.
            var imgCelected = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = CommonHelper.GetImageSource("checked.png"),
            };
            imgCelected.SetBinding(Image.IsVisibleProperty, new Binding("IsShow"));

            // Only the Windows layout adds its own thin divider under each row.
            if (Device.OS == TargetPlatform.Windows)
            {
                var mainlayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        new StackLayout
                        {
                              // The bottom padding of 0 leaves the divider directly under the
                              // content.
                              Padding=new Thickness(10,10,10,0),
                               Orientation = StackOrientation.Horizontal,
                               Children=
                               {
                                lblSubject,
                                imgCelected
                               },

                        },
                        new BoxView
                        {
                            HeightRequest = 0.3,
                            Color = Color.FromHex("dbdbdb"),
                            Margin=new Thickness(10,0)
                       },
                    }
                };
                this.View = mainlayout;
            }
            else
            {
                // Without a divider this outer vertical stack holds only the one horizontal row.
                var mainlayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        new StackLayout
                        {
                            Padding=new Thickness(10,10,10,0),
                            Orientation = StackOrientation.Horizontal,
                            Children=
                            {
                             lblSubject,
                             imgCelected
                            },

                        },
                   }
                };
                // Both branches must assign View, because the background binding below
                // dereferences this.View.
                this.View = mainlayout;
            }
            // The converter returns white whatever IsShow holds, so the background does not change
            // with selection. The binding is one-way because ConvertBack throws.
            this.View.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsShow", converter: new SycnBackgroundColorConverter(), mode: BindingMode.OneWay));
        }
    }

    /// <summary>
    /// The converter ignores value, targetType, parameter and culture.
    /// </summary>
    public class SycnBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This throws, so the converter works only with bindings that never write back to the
            // source.
            throw new NotSupportedException();
        }
    }
}
