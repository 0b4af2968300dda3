/*
 * Builds a hidden drop-down filter menu: one tappable coloured row per FilterModel, stacked at
 * fixed absolute positions inside this AbsoluteLayout. Tapping a row flips that model's
 * IsSelected, shows or hides its check image, then calls FilterAction, which closes the menu and
 * forwards the model to the callback given to the constructor. ShowMenu, HideMenu and ExpandMenu
 * switch visibility and keep isExpandMenu in step with IsVisible, so ExpandMenu works as a toggle.
 * SetSelected lets callers set a row's check mark by its position in the original list.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Rentetra.Views;
using Rentetra.Helper;

namespace Rentetra.Controls
{
    /// <summary>
    /// The row array and the menu width are fixed at construction; rows are never added or removed
    /// afterwards.
    /// </summary>
    public class FilterView : AbsoluteLayout
    {
        /// <summary>
        /// May be null; FilterAction invokes it only when it is set.
        /// </summary>
        readonly Action<FilterModel> _filterAction;
        /// <summary>
        /// Indexed in the same order as the constructor's list, which is what SetSelected relies
        /// on.
        /// </summary>
        FilterLayout[] filterLayouts;
        bool isExpandMenu = false;
        /// <summary>
        /// Overwritten in InitView for every culture, so this initial value never reaches a row.
        /// </summary>
        double _layoutWidth = 182;

        public FilterView(List<FilterModel> filterModels, Action<FilterModel> filterAction)
        {
            _filterAction = filterAction;
            // A null list throws at filterModels.Count, and an empty list produces a menu with no
            // rows.
            InitView(filterModels);

        }

        void InitView(List<FilterModel> filterModels)
        {
            // Some cultures get a wider menu so longer names fit: ru-RU 232, de-DE 202, it-IT 192,
            // any other culture 182. Each row has 70 units of fixed content (check 18 + 10 margin,
            // icon 22 + 20 margin), so at 182 the label keeps 112 units.
            switch (Comm.CurrentApp.CultureCode)
            {
                case "ru-RU":
                    _layoutWidth = 232;
                    break;
                case "de-DE":
                    _layoutWidth = 202;
                    break;
                case "it-IT":
                    _layoutWidth = 192;
                    break;
                default:
                    _layoutWidth = 182;
                    break;
            }
            // The menu starts closed; this matches isExpandMenu being false.
            IsVisible = false;
            BackgroundColor = Color.Transparent;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Margin = 0;
            Padding = 0;

            filterLayouts = new FilterLayout[filterModels.Count];

            int r = 0;
            foreach (FilterModel item in filterModels)
            {
                // Rows receive this view's FilterAction rather than the outer callback, so a tap
                // also closes the menu.
                filterLayouts[r] = new FilterLayout(r, item, FilterAction, _layoutWidth);
                r++;
            }
            foreach (FilterLayout item in filterLayouts)
            {
                Children.Add(item);
                // No flag is proportional, so the x position, y position, width and height in
                // InitMenu are all absolute.
                AbsoluteLayout.SetLayoutFlags(item, AbsoluteLayoutFlags.None);
            }
            InitMenu();
        }

        void InitMenu()
        {
            for (int i = 0; i < filterLayouts.Length; i++)
            {
                // Each row is stacked 40 units below the previous one, so row 3 sits at y = 120.
                // With no proportional flags, the width passed here is the width in units,
                // matching the row's own WidthRequest.
                AbsoluteLayout.SetLayoutBounds(filterLayouts[i], new Rectangle(1, i * 40, _layoutWidth, 40));
            }
        }

        /// <summary>
        /// Toggles the menu based on isExpandMenu, not IsVisible.
        /// </summary>
        public void ExpandMenu()
        {
            if (isExpandMenu)
            {
                HideMenu();
            }
            else
            {
                ShowMenu();

            }
        }

        public void ShowMenu()
        {
            isExpandMenu = true;
            IsVisible = true;
        }

        public void HideMenu()
        {
            isExpandMenu = false;
            IsVisible = false;
        }

        /// <summary>
        /// Hides the menu before invoking the caller's callback, so the menu is already closed when
        /// the callback runs.
        /// </summary>
        void FilterAction(FilterModel filterModel)
        {
            HideMenu();
            _filterAction?.Invoke(filterModel);
        }

        /// <summary>
        /// Changes only the check image, not the model's IsSelected; an index outside the row array
        /// throws.
        /// </summary>
        public void SetSelected(int index, bool isSelected)
        {
            filterLayouts[index].SetSelected(isSelected);
        }

        /// <summary>
        /// Every row is 40 units tall. The first row lays out its check, icon and label side by
        /// side. Later rows stack a 1-unit divider line above a 39-unit horizontal strip, giving
        /// the same total height.
        /// </summary>
        class FilterLayout : StackLayout
        {
            /// <summary>
            /// 菜单是否被选中
            /// </summary>
            Image _selectedImg;
            public FilterLayout(int index, FilterModel filterModel, Action<FilterModel> action, double layoutWidth)
            {
                // Starts visible only if the model is already selected.
                _selectedImg = new Xamarin.Forms.Image
                {
                    WidthRequest = 18,
                    HeightRequest = 18,
                    Source=CommonHelper.GetImageSource("filter_check.png"),
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    IsVisible = filterModel.IsSelected
                }; //18 ＋10
                Image imgFilter = new Xamarin.Forms.Image
                {
                    WidthRequest = 22,
                    HeightRequest = 22,
                    Source = CommonHelper.GetImageSource(filterModel.ImageSource),
                    Margin = new Thickness(10, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                }; //22＋20
                Label lblFilter = new Label
                {
                    Text = filterModel.Name,
                    FontSize = 18,
                    Margin = 0,
                    FontAttributes = FontAttributes.None,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                };
                BackgroundColor = Color.FromHex("4ECA8B");
                Padding = 0;
                Margin = 0;
                Spacing = 0;
                WidthRequest = layoutWidth;
                HeightRequest = 40;
                HorizontalOptions = LayoutOptions.Start;
                VerticalOptions = LayoutOptions.Center;

                if (index > 0)
                {
                    Orientation = StackOrientation.Vertical;

                    lblFilter.HeightRequest = 39;

                    BoxView line = new BoxView
                    {
                        HeightRequest = 1,
                        BackgroundColor = Color.FromHex("46C283"),
                        HorizontalOptions = LayoutOptions.Fill
                    };
                    StackLayout stackLayout = new StackLayout()
                    {
                        Padding = 0,
                        Margin = 0,
                        Spacing = 0,
                        HeightRequest = 39,
                        WidthRequest = layoutWidth,
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center
                    };
                    stackLayout.Children.Add(_selectedImg);
                    stackLayout.Children.Add(imgFilter);
                    stackLayout.Children.Add(lblFilter);
                    Children.Add(line);
                    Children.Add(stackLayout);
                }
                else
                {
                    Orientation = StackOrientation.Horizontal;
                    lblFilter.HeightRequest = 40;
                    Children.Add(_selectedImg);
                    Children.Add(imgFilter);
                    Children.Add(lblFilter);

                }

                TapGestureRecognizer tg = new TapGestureRecognizer();
                tg.Tapped += (sender, e) =>
                {
                    //changestatus 
                    filterModel.IsSelected = !filterModel.IsSelected;
                    // The model is flipped first, so the check image and the callback both see the
                    // new state.
                    SetSelected(filterModel.IsSelected);
                    action?.Invoke(filterModel);
                };
                GestureRecognizers.Add(tg);
            }

            public void SetSelected(bool isSelected)
            {
                _selectedImg.IsVisible = isSelected;
            }
        }
    }
}
