/*
 * List cell that shows the bound Name, truncated at the tail, on the left and a checked.png image
 * on the right. The image is visible only while the bound IsSelected reads as true through the
 * nested BoolValueConverter.
 */
using System;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Controls
{
	public class SettingItemCell:ViewCell
	{
		public SettingItemCell()
		{
			var lbName = new Label
			{
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment=TextAlignment.Center,
				Margin=new Thickness(5,0,0,0),
				LineBreakMode=LineBreakMode.TailTruncation
			};
			lbName.SetBinding(Label.TextProperty,new Binding("Name"));

		    var checkImg = new Image
		    {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = CommonHelper.GetImageSource("checked.png")
		    };

		    // The converter turns any non-boolean or missing IsSelected value into false, so the
		    // image is hidden rather than showing an error.
		    checkImg.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected", converter: new BoolValueConverter()));

            var wrapperLayout=new StackLayout
			{
				Padding=new Thickness(0,7.5,10,7.5),
				Margin=0,
				HorizontalOptions=LayoutOptions.Fill,
				VerticalOptions=LayoutOptions.Center,
				Orientation=StackOrientation.Horizontal
			};
			wrapperLayout.Children.Add(lbName);
			wrapperLayout.Children.Add(checkImg);
		    View = wrapperLayout;
		}

		public class BoolValueConverter : IValueConverter
		{
			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				// Parses the value's text form: a bool true, or the string "true" in any letter
				// case, gives true, while null or text such as "1" gives false.
				bool b = false;
				if (value != null)
				{
					bool.TryParse(value.ToString(), out b);
				}
				if (b)
				{
					return true;
				}
				return false;
			}

			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				// Only the forward direction is defined, so bindings that use this converter must
				// stay one-way.
				throw new NotImplementedException();
			}
		}
	}

}
