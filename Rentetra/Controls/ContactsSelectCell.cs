/*
 * Builds a selectable contact row for a list. Name and information labels are stacked above a
 * selection image, with a thin gray BoxView beside them on a white background. The image's source
 * follows the item's IsSelected through ContactsSelectStatusConverter, which picks a checked or
 * unchecked picture. Its visibility follows IsOriginalMember through
 * ContactsGroupCreaterShowConverter. The layout is built by helper methods that set the image and
 * textLayout fields as they go.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// 联系人选择列表控件
    /// </summary>
    public class ContactsSelectCell : ViewCell
    {
        /// <summary>
        /// Both fields are assigned during construction. CreateContactsCell creates image and then
        /// calls GetLabels, which sets textLayout.
        /// </summary>
        Image image;
        StackLayout textLayout;

        public ContactsSelectCell()
        {
            // A gray strip 0.5 units high that fills horizontally. It sits in the horizontal stack
            // next to the contact block.
            BoxView boxView = new BoxView
            {
                HeightRequest = 0.5,
                Color = Color.FromRgb(219, 219, 219),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
           
            StackLayout contactsCell = CreateContactsCell();
            StackLayout horLayouts = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = {
                            contactsCell,
                            boxView
                        }
            };

            View = horLayouts;
        }

        private StackLayout CreateContactsCell()
        {
            image = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            StackLayout labelsLayout = GetLabels();
            //下面两个绑定是为了触发列表的数据修改，当数据修改时，通过这里来修改选择框的状态
            image.SetBinding(Image.SourceProperty, new Binding("IsSelected", BindingMode.OneWay, new ContactsSelectStatusConverter()));
            image.SetBinding(Image.IsVisibleProperty, new Binding("IsOriginalMember", BindingMode.OneWay, new ContactsGroupCreaterShowConverter()));
            StackLayout horLayouts = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical,
                Children = {
                                labelsLayout,
                                image
                            }
            };
            return horLayouts;
        }

        private StackLayout GetLabels()
        {
            // Both labels are 27.5 high. The first aligns its text to the bottom and the second to
            // the top, so the two lines meet at the middle of a 55-unit block.
            Label lblFirstLabel = new Label
            {
                HeightRequest = 27.5,
                FontSize = 12,
                TextColor = Color.FromRgb(68, 68, 68),
                VerticalTextAlignment = TextAlignment.End
            };

            Label lblSecondLabel = new Label
            {
                HeightRequest = 27.5,
                FontSize = 12,
                TextColor = Color.FromRgb(219, 219, 219),
                VerticalTextAlignment = TextAlignment.Start
            };
            lblFirstLabel.SetBinding(Label.TextProperty, "NickName");
            // Information is shown in the same light gray as the BoxView, so it reads as secondary
            // to the name.
            lblSecondLabel.SetBinding(Label.TextProperty, "Information");

            textLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness { Left = 10 },
                Children = {
                        lblFirstLabel,
                        lblSecondLabel
                    }
            };
            return textLayout;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
        }
    }
    public class ContactsSelectStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Defaults to false. bool.TryParse accepts "True" or "true" without regard to case, so
            // only a value whose string form is a boolean true gives checked.png. Null, "1" or any
            // other text falls back to unchecked.png.
            var bool_value = false;
            if (value != null)
            {
                bool.TryParse(value.ToString(), out bool_value);
            }
            if (bool_value)
            {
                return Helper.CommonHelper.GetImageSource("checked.png");
            }
            return Helper.CommonHelper.GetImageSource("unchecked.png");

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bindings that use this converter are OneWay, so converting back is never
            // requested.
            throw new NotImplementedException();
        }
    }
}
