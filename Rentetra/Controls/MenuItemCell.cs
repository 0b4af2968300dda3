/*
 * Builds one row of a mail folder menu in a single 45-unit grid row: a leading text column, an
 * expand arrow with a folder icon, the folder name and its mail count. The row background follows
 * IsSelected. Tapping the icon area of a folder whose arrow is visible flips two expansion flags
 * on its MailFolderModel. It then calls MailFolderHelper.FolderControll with the folder id and the
 * folder collection and hidden dictionary held by MailIndex.
 */
using System;

using Xamarin.Forms;
using Rentetra.Helper;
using Branenor.Portable.ViewModel;
using System.Runtime.CompilerServices;
using Branenor.Portable.Helper;
using Rentetra.Views;


namespace Rentetra.Controls
{
    public class MenuItemCell : ViewCell
    {       
        public MenuItemCell()
        {
            var spaceLabel = new Label()
            {
                HeightRequest = 22,
                FontSize = 15,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Start,
            };             
            // The leading label's text comes from Space through a converter, and its Auto column
            // widens with that text, pushing the icons to the right.
            spaceLabel.SetBinding(Label.TextProperty, new Binding("Space", BindingMode.OneWay, new MailFullNameFolderConverter()));

            var chilrenImg = new Image()
            {
                Margin = 0,
                HeightRequest = 20,
                WidthRequest = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = CommonHelper.GetImageSource("packup.png")
            };
            // The arrow image has two bindings: IsHaveChilren decides whether it appears at all,
            // and ChilrensIsVisible picks its picture. Flipping that flag in the tap handler
            // therefore changes the arrow.
            chilrenImg.SetBinding(Image.IsVisibleProperty, new Binding("IsHaveChilren", BindingMode.OneWay, new MailHaveChilrenFolderConverter()));
            chilrenImg.SetBinding(Image.SourceProperty, new Binding("ChilrensIsVisible", BindingMode.OneWay, new MailChilrenFolderVisibleConverter()));

            var folderImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 22,
                WidthRequest = 22,
            };
            folderImg.SetBinding(Image.SourceProperty, new Binding("FolderAttribute", BindingMode.OneWay, new MailFolderImgaeConverter()));

            // The icon pair requests 34 units inside the 42-unit column and carries the tap
            // recognizer, so only this area toggles children.
            var imgContent = new StackLayout()
            {
                Padding = 0,
                Margin = 0,
                WidthRequest = 34,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                     chilrenImg,
                     folderImg
                }
            };

            var folderNameLabel = new Label()
            {
                HeightRequest = 22,
                FontSize = 15,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Black,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // This is a plain binding, and long names are tail-truncated inside the star column.
            folderNameLabel.SetBinding(Label.TextProperty, new Binding("FolderName"));


            var mailCountLabel = new Label()
            {
                Margin = new Thickness(0, 0, 10, 0),
	            HeightRequest = 22,
	            FontSize = 15,
                VerticalOptions = LayoutOptions.Center,
	        	VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,            		
	        	TextColor = Color.Black
            };
            // The count text passes through a converter, and with its 10-unit right margin it gets
            // 20 of the 30-unit last column.
            mailCountLabel.SetBinding(Label.TextProperty, new Binding("MailCount", BindingMode.OneWay, new MailFolderMailCountConverter()));

            // Column widths are Auto for the leading label, 42 for the icons, star for the name
            // and 30 for the count. After 3-unit column spacing and 10-unit right padding, the
            // name gets whatever width remains.
            View = new Grid
            {
                Padding = new Thickness(0, 0, 10, 0),
                Margin=0,
                RowSpacing = 0,
    			ColumnSpacing = 3,
                RowDefinitions = new RowDefinitionCollection{ new RowDefinition{ Height =new GridLength(45, GridUnitType.Absolute)}},
                ColumnDefinitions =                
                    new ColumnDefinitionCollection{
                        new ColumnDefinition { Width = GridLength.Auto},
                        new ColumnDefinition { Width = new GridLength(42,GridUnitType.Absolute)},
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(30,GridUnitType.Absolute)},
                    },
                Children = {
                       {spaceLabel,0,0 },
                       {imgContent,1,0 },
                       {folderNameLabel,2,0 },
                       {mailCountLabel,3,0}
                          }
            };

            // The background is bound on the grid itself, so the whole row changes color when
            // IsSelected changes.
            View.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected", BindingMode.OneWay, new BackgroundColorConverter()));

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                try
                {
                    // Arrow visibility doubles as the has-children test, so a folder whose arrow
                    // is hidden ignores the tap.
                    if (!chilrenImg.IsVisible)
                        return;
                    // The image inherits the cell's binding context, so this is the row's folder.
                    // Any other context type yields null, and nothing changes.
                    var folder = chilrenImg.BindingContext as MailFolderModel;
                    if (folder != null)
                    {
                        // Both flags flip together: IsShowChildren records the expanded state, and
                        // ChilrensIsVisible drives the arrow image through its binding.
                        folder.IsShowChildren = !folder.IsShowChildren;
                        folder.ChilrensIsVisible = !folder.ChilrensIsVisible;
                        // This runs after both flags are flipped and passes the folder id with the
                        // shared folder collection and hidden dictionary from MailIndex.
                        MailFolderHelper.FolderControll(folder.Id, MailIndex._mailFolederObCollection, MailIndex.hiddenDict);
                    }
                }
                catch (Exception)
                {
                }
            };
            imgContent.GestureRecognizers.Add(tap);
        }
    }

       
}
