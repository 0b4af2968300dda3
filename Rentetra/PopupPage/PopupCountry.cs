/*
 * Shows a list of countries in a popup and reports the one the user picks. The constructor builds
 * the list view and then binds the given list, with each row drawn by CountryCell from the item's
 * Name. A selection closes the popup, clears the list's selection and raises CountrySelected with
 * the chosen item. A lock-guarded flag makes sure a burst of selection events is handled once, and
 * neither the back button nor a background tap closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rentetra.Identity.Helper;
using Rentetra.Renderers;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rentetra.PopupPage
{
    public class PopupCountry : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// 弹出视图参
        /// </summary>
        /// <value>The listView.</value>
        private CommonListView _listView;
        /// <summary>
        /// Holds the last chosen item only so it can be passed to CountrySelected.
        /// </summary>
        private CountryInfo _selectCountry;
        /// <summary>
        /// True while a selection is being handled; it is checked and set under _lockObj.
        /// </summary>
        private bool _isClicked;
        /// <summary>
        /// 国家选择事件
        /// </summary>
        public event Action<CountryInfo> CountrySelected;

        private object _lockObj = new object();

        public PopupCountry(List<CountryInfo> countryInfos)
        {
            // InitPage must come first because InitData sets ItemsSource on the list view that
            // InitPage creates.
            InitPage();
            InitData(countryInfos);
        }

        /// <summary>
        /// 初始化弹出框界面
        /// </summary>
        void InitPage()
        {
            // RowHeight 35 with HasUnevenRows false matches the 35-unit height that CountryCell
            // requests.
            _listView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.White,
                Margin = 0,
                ItemTemplate = new DataTemplate(typeof(CountryCell)),
                RowHeight = 35,
                SeparatorColor = Color.FromHex("#dbdbdb"),
                HasUnevenRows = false,
                IsPullToRefreshEnabled = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Vertical centring with 60 and 40 margins floats the list inside the page instead of
            // filling it.
            var contentStackLayout = new StackLayout
            {
                Margin = new Thickness(60, 40),
                Spacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };

            contentStackLayout.Children.Add(_listView);

            Content = contentStackLayout;

            _listView.ItemSelected += _listView_ItemSelected;
        }

        /// <summary>
        /// The popup is closed before the item is read. Clearing SelectedItem raises ItemSelected
        /// again with a null item while _isClicked is still true, so that second call stops at the
        /// guard, and the flag is cleared only afterwards. An item that is not a CountryInfo
        /// reaches subscribers as null.
        /// </summary>
        async void _listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                lock (_lockObj)
                {
                    if (_isClicked)
                    {
                        return;
                    }
                    _isClicked = true;
                }
                await PopupNavigation.Instance.PopAsync(true);
                _selectCountry = e.SelectedItem as CountryInfo;
                _listView.SelectedItem = null;
                _isClicked = false;
                CountrySelected?.Invoke(_selectCountry);
            }
            catch
            {
                // If PopAsync throws, the flag is cleared so a later selection is still handled,
                // and no event is raised.
                _isClicked = false;
            }
        }

        /// <summary>
        /// Builds a light-grey frame with rounded corners and no padding.
        /// </summary>
        protected Frame CreateDialogFrame()
        {
            var frame = new Frame
            {
                Margin = 0,
                Padding = 0,
                CornerRadius = 10,
                BackgroundColor = Color.FromHex("EEEEEE")
            };
            return frame;
        }

        void InitData(List<CountryInfo> countryInfos)
        {
            // A List<T> raises no change notices, so items added to it after binding do not
            // appear.
            _listView.ItemsSource = countryInfos;
        }
        protected override void OnAppearing()
        {
            // Opacity is set to 1 before the base appearing logic runs, and both animation hooks
            // fade to 1, so the content stays fully opaque throughout.
            Content.Opacity = 1;
            base.OnAppearing();
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            return Content.FadeTo(1);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            return Content.FadeTo(1);
        }

        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            // Return false if you don't want to close this popup page when a background of the popup page is clicked
            return false;
        }
    }

    /// <summary>
    /// Row template: one label bound to the item's Name inside a white row padded 10 units on each
    /// side.
    /// </summary>
    public class CountryCell : ViewCell
    {
        public CountryCell()
        {
            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontSize = 15,
                HeightRequest = 35,
                Margin = 0,
                LineBreakMode = LineBreakMode.NoWrap,
                BackgroundColor = Color.Transparent
            };

            // Binds to Name on each row's binding context, which is a CountryInfo from the bound
            // list.
            nameLabel.SetBinding(Label.TextProperty, "Name");

            var mStackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = 35,
                Margin = 0,
                Padding = new Thickness(10, 0, 10, 0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            mStackLayout.Children.Add(nameLabel);

            View = mStackLayout;
        }

        protected override void OnTapped()
        {
            // A tap turns the row background grey before the base tap handling runs; nothing in
            // this cell sets it back to white.
            View.BackgroundColor = Color.FromHex("dbdbdb");
            base.OnTapped();
        }
    }
}
