/*
 * Builds a list cell for one folder row as a three-column grid: a label bound to Space, a small
 * horizontal stack holding two images bound to IsHaveChilren, ChilrensIsVisible and
 * FolderAttribute, and the FolderName label, all tied to the row's binding context, mostly through
 * converters. Tapping the image stack flips the bound MailFolderModel's IsShowChildren and
 * ChilrensIsVisible flags. It then passes the model's Id, with the static collection and
 * dictionary held on MoveFolderListPage, to MailFolderHelper.FolderControll. A cell tap through
 * OnTapped sets the row's background to white.
 */
using System;
using Rentetra.Helper;
using Branenor.Portable.Helper;
using Xamarin.Forms;
using Branenor.Portable.ViewModel;

namespace Rentetra.Controls
{
    public class MoveMenuItemCell : ViewCell
    {
        public MoveMenuItemCell()
        {
            // Row height shared by both labels, the right-hand image, the grid row and two widths:
            // 22 on iOS and 20 elsewhere.
            int linheight = (Device.RuntimePlatform == "iOS" ? 22 : 20);
            var lbSpace = new Label()
            {
                HeightRequest = linheight,
                FontSize = 15,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start
            };
            // The first grid column is Auto, so whatever text this converter produces sets that
            // column's width and pushes the other two columns right.
            lbSpace.SetBinding(Label.TextProperty, new Binding("Space", converter: new MailFullNameFolderConverter()));
            var chilrenImg = new Image()
            {
                HeightRequest = 20,
                WidthRequest = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = CommonHelper.GetImageSource("packup.png"),
                Margin = 0
            };
            // The tap handler below checks this same IsVisible, so rows where the binding hides
            // the image ignore taps on the image stack.
            chilrenImg.SetBinding(View.IsVisibleProperty, new Binding("IsHaveChilren", converter: new MailHaveChilrenFolderConverter()));
            // Once a binding context is applied, this binding replaces the packup.png source set
            // in the initializer.
            chilrenImg.SetBinding(Image.SourceProperty, new Binding("ChilrensIsVisible", converter: new MailChilrenFolderVisibleConverter()));

            var opImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = linheight,
                WidthRequest = linheight,
            };
            opImg.SetBinding(Image.SourceProperty, new Binding("FolderAttribute", converter: new MailFolderImgaeConverter()));

            // The width request is linheight + 12, giving 34 on iOS and 32 elsewhere, inside a
            // column that is fixed at linheight + 20.
            var sl = new StackLayout()
            {
                Padding = 0,
                Margin = 0,
                Children = { chilrenImg, opImg },
                WidthRequest = (linheight + 12),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand

            };
            var lbFolderName = new Label()
            {
                HeightRequest = linheight,
                FontSize = 15,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode=LineBreakMode.TailTruncation
            };
            lbFolderName.SetBinding(Label.TextProperty, "FolderName");

            // Padding is 0 on the left, 10 at the bottom, and 10.5 at the top and right on iOS, or
            // 11.5 on other platforms.
            var wapper = new Grid()
            {
                Padding = new Thickness(0, (Device.RuntimePlatform == "iOS" ? 10.5 : 11.5), (Device.RuntimePlatform == "iOS" ? 10.5 : 11.5), 10),
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 3,
                RowDefinitions = new RowDefinitionCollection() {
                    new RowDefinition(){Height=linheight}
                },
                ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition(){Width=GridLength.Auto},
                    new ColumnDefinition(){Width=linheight+20},
                    new ColumnDefinition(){Width=GridLength.Star}
                }
            };
            wapper.Children.Add(lbSpace, 0, 0);
            wapper.Children.Add(sl, 1, 0);
            wapper.Children.Add(lbFolderName, 2, 0);
            View = wapper;


            // Attached only to the image stack, so taps on the two labels do not run this handler.
            var tap = new TapGestureRecognizer();
            tap.Tapped += ((s, e) =>
            {
                try
                {
                    var aimg = chilrenImg;
                    if (!aimg.IsVisible)
                    {
                        return;
                    }
                    // The image inherits the cell's binding context, so this is the row's model;
                    // any other context type leaves the tap without effect.
                    if (aimg.BindingContext is MailFolderModel)
                    {
                        var model = aimg.BindingContext as MailFolderModel;
                        model.IsShowChildren = !model.IsShowChildren;
                        model.ChilrensIsVisible = !model.ChilrensIsVisible;
                        // The collection and dictionary come from static fields on the page, not
                        // from the binding context, so every cell shares them.
                        MailFolderHelper.FolderControll(model.Id, Rentetra.Views.MoveFolderListPage._mailFolederObCollection, Rentetra.Views.MoveFolderListPage.hiddenDict);
                    }
                }
                catch (Exception) { }

            });
            sl.GestureRecognizers.Add(tap);
        }
        protected override void OnTapped()
        {
            // Runs on every cell tap, before the base class raises the Tapped event.
            this.View.BackgroundColor = Color.White;
            base.OnTapped();
        }
    }
}
