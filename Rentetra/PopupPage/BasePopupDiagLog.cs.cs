/*
 * Builds a centered, rounded popup dialog from a PopupModel and passes its button taps to the
 * model's callbacks. The constructor picks a layout by whether the model has a subtitle. It stacks
 * the title, an optional subtitle, the message, a separator line and one or two buttons, then
 * wraps the stack in a frame inside a transparent outer stack. Each piece comes from a protected
 * virtual factory, so a subclass can replace one part and keep the rest; these factories run from
 * the base constructor, before any subclass constructor body. The back button and background taps
 * do not close the dialog, so only code run by the callbacks can close it.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Rentetra.Renderers;
using Rentetra.Dependencies;
using Rentetra.Certificate;

namespace Rentetra.PopupPage
{
    #region BaseDialog
    public class BasePopupDialog : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Every factory reads its texts from here, so the constructor assigns it before calling
        /// any factory.
        /// </summary>
        public PopupModel _popupModel;
        public BasePopupDialog(PopupModel popupModel)
        {
            _popupModel = popupModel;
            // A null SubTilte selects the layout without a subtitle label; an empty string still
            // selects the subtitle layout and shows an empty label.
            var pageLayout = _popupModel.SubTilte != null ? InitPage() : InitPageWithNoSubTitle();
            var frame = CreateDialogFrame();
            frame.Content = pageLayout;
            // The horizontal margin of 30 keeps the frame off the screen edges, and centered
            // vertical options place the dialog mid-screen.
            Content = new StackLayout
            {
                Margin = new Thickness(30, 0),
                Spacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Children = { frame }
            };
        }


        /// <summary>
        /// Same stack as InitPage without the subtitle. A null Cancel text gives a single confirm
        /// button; otherwise cancel and confirm sit side by side.
        /// </summary>
        private StackLayout InitPageWithNoSubTitle()
        {
            return new StackLayout
            {
                Margin = 0,
                Spacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Children =
                {
                    CreateDialogTitle(),
                    CreateDialogMessage(),
                    CreateDialogLine(),
                    _popupModel.Cancel == null?CreateOneBtn():CreateTwoBtn(),
                }
            };
        }

        /// <summary>
        /// Used when the model has a subtitle; the order of the children is their order on screen,
        /// top to bottom.
        /// </summary>
        private StackLayout InitPage()
        {
            return new StackLayout
            {
                Margin = 0,
                Spacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Children =
                {
                    CreateDialogTitle(),
                    CreateDialogSubTitle(),
                    CreateDialogMessage(),
                    CreateDialogLine(),
                    _popupModel.Cancel == null?CreateOneBtn():CreateTwoBtn(),
                }
            };
        }

        protected virtual View CreateDialogTitle()
        {

            var titleL = new Label
            {
                Text = _popupModel.Title,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 15, 0, 5),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold
            };

            return titleL;

        }

        protected virtual View CreateDialogSubTitle()
        {
            var subTitle = new Label
            {
                Text = _popupModel.SubTilte,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(20, 10, 20, 10),
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };

            return subTitle;
        }

        protected virtual View CreateDialogMessage()
        {
            var message = new Label
            {
                Text = _popupModel.Message,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                BackgroundColor = Color.Transparent,
                TextColor = Color.Black,
                Margin = new Thickness(20, 10, 20, 10),
                FontSize = 14,
                FontAttributes = FontAttributes.None,
            };

            return message;
        }

        protected virtual View CreateDialogLine()
        {
            // One-unit-high grey rule spanning the width, separating the text from the buttons.
            var lineView = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("c6c6c6"),
                Margin = new Thickness(0, 10, 0, 0),
            };

            return lineView;
        }

        /// <summary>
        /// Only the rounding and the background are set here; the constructor assigns Content
        /// afterwards.
        /// </summary>
        protected virtual Frame CreateDialogFrame()
        {
            return new Frame
            {
                Margin = 0,
                Padding = 0,
                CornerRadius = 10,
                BackgroundColor = Color.FromHex("EEEEEE"),
            };
        }

        protected virtual View CreateTwoBtn()
        {
            Button okBtn = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                Text = _popupModel.Submit,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var lineView = new BoxView
            {
                WidthRequest = 1,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("c6c6c6"),
                Margin = 0,
            };

            Button cancelBtn = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.None,
                Text = _popupModel.Cancel,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Star widths are proportional: on a 300-unit row, 0.49/0.02/0.49 give about 147, 6
            // and 147 units, so the two buttons share the width equally around the divider.
            var btnLayout = new Grid
            {
                Margin = new Thickness(20, 0),
                Padding = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.49, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.02, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.49, GridUnitType.Star)
                    }
                }
            };

            // Cancel goes in the left column, the divider in the middle and confirm on the right.
            btnLayout.Children.Add(cancelBtn, 0, 0);
            btnLayout.Children.Add(lineView, 1, 0);
            btnLayout.Children.Add(okBtn, 2, 0);
            okBtn.Clicked += Btn_Clicked;
            cancelBtn.Clicked += BtncCancel_Clicked;
            return btnLayout;
        }

        protected virtual View CreateOneBtn()
        {
            Button okBtn = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                Text = _popupModel.Submit,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            okBtn.Clicked += Btn_Clicked;
            return okBtn;
        }


        /// <summary>
        /// Neither handler closes the popup, so the model's callbacks must dismiss it if it should
        /// go away. A null action makes the tap do nothing.
        /// </summary>
        void Btn_Clicked(object sender, EventArgs e)
        {
            _popupModel.ConfirmAction?.Invoke();
        }

        void BtncCancel_Clicked(object sender, EventArgs e)
        {
            _popupModel.CancelAction?.Invoke();
        }

        protected virtual void CreateAnimation()
        {
        }

        protected override void OnAppearing()
        {
            // Resets the content to fully opaque each time the popup appears.
            Content.Opacity = 1;
            base.OnAppearing();
        }

        /// <summary>
        /// Both animation hooks return a 250 ms fade to opacity 1, so the content ends fully
        /// opaque.
        /// </summary>
        protected override Task OnAppearingAnimationEndAsync()
        {
            return Content.FadeTo(1, 250);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            return Content.FadeTo(1, 250);
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button does not
        /// close the dialog.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Returning false keeps the popup open when the area outside the frame is tapped.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// The dialog copies these texts into labels and buttons once, while it is built, with no
    /// binding, so later changes to the model do not update a dialog already shown.
    /// </summary>
    public class PopupModel
    {

        public string Title { get; set; }

        /// <summary>
        /// The dialog tests this against null to decide whether to show a subtitle label.
        /// </summary>
        public string SubTilte { set; get; }

        public string Message { get; set; }

        public string Submit { get; set; }

        /// <summary>
        /// A null value makes the dialog show only the confirm button.
        /// </summary>
        public string Cancel { get; set;}

        /// <summary>
        /// Both actions are public fields rather than properties, and either may be null.
        /// </summary>
        public Action ConfirmAction;

        public Action CancelAction;

    }
}
