/*
 * Shows a horizontal strip of text tabs, each a Label, with 1-unit grey BoxView dividers between
 * neighbours. The first tab starts selected, with white text on green; the rest show green text on
 * the background passed in. Tabs are identified only by their text. A tap restyles the strip
 * through ResetSeletedItem and then raises TabItemClicked with that text, while the
 * SetSelectedItem overloads restyle without raising the event. SelectedItem holds the text of the
 * highlighted tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class TabItems : StackLayout
    {
        /// <summary>
        /// TAB栏目Click 回调事件
        /// </summary>
        /// <param name="tabItemName"></param>
        public delegate void TabItemClickedHander(object sender, string tabItemName);
        public event TabItemClickedHander TabItemClicked;
        /// <summary>
        /// 当前选中项
        /// </summary>
        public string SelectedItem { get; private set; }
        /// <summary>
        /// Tab   集合
        /// </summary>
        private List<string> _tabItems;
        /// <summary>
        /// Tab背景色
        /// </summary>
        private Color _tabBackground;
        /// <summary>
        /// 赋值ITEMS
        /// </summary>
        /// <param name="tabs">tab项</param>
        /// <param name="tabBackground">tab背景色</param>
        public TabItems(string[] tabs, Color tabBackground, bool isDefaultWidth = true)
        {
            // The list copy backs the index and name lookups in SetSelectedItem.
            _tabItems = new List<string>(tabs);
            _tabBackground = tabBackground;
            InitControl(tabs, isDefaultWidth);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tabNames"></param>
        private void InitControl(string[] tabNames, bool isDefaultWidth)
        {
            this.Margin = 0;
            this.Padding = 0;
            this.Spacing = 0;
            this.HorizontalOptions = LayoutOptions.Center;
            this.Orientation = StackOrientation.Horizontal;
            this.VerticalOptions = LayoutOptions.Center;
            this.BackgroundColor = Color.FromHex("4e2f2f");
            // i counts tabs so a divider goes before every tab except the first, e.g. three tabs
            // produce tab, divider, tab, divider, tab.
            int i = 0;

            foreach (var item in tabNames)
            {
                if (i != 0)
                {
                    this.Children.Add(new BoxView()
                    {
                        WidthRequest = 1,
                        HeightRequest = 30,
                        Color = Xamarin.Forms.Color.FromRgb(203, 205, 210),
                    });
                }
                var lableTap = new Label
                {
                    BackgroundColor = _tabBackground,
                    TextColor = Color.FromHex("3bb777"),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 30,
                    Margin = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = item
                };
                // Either a fixed 80-unit width, or no wrapping so each tab sizes to its one-line
                // text.
                if (isDefaultWidth)
                {
                    lableTap.WidthRequest = 80;
                }
                else
                {
                    lableTap.LineBreakMode = LineBreakMode.NoWrap;
                }
                // With an empty array nothing is added and SelectedItem stays null.
                if (i == 0)
                {
                    lableTap.TextColor = Color.White;
                    lableTap.BackgroundColor = Color.FromHex("3bb777");
                    SelectedItem = item;
                }
                var taptap = new TapGestureRecognizer();
                taptap.Tapped += TapItem_Tapped;
                lableTap.GestureRecognizers.Add(taptap);
                this.Children.Add(lableTap);
                i++;
            }
        }
        /// <summary>
        /// TAB Tapped
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TapItem_Tapped(object sender, EventArgs e)
        {
            // The cast holds because the recognizer is only attached to the tab labels.
            var l = (Label)sender;
            ResetSeletedItem(l.Text);
            // Raised even when the tapped tab was already selected, since ResetSeletedItem
            // returning early does not stop this line.
            TabItemClicked?.Invoke(this, l.Text);
        }
        /// <summary>
        /// 设置当前选择项(index)
        /// </summary>
        /// <param name="index"></param>
        public void SetSelectedItem(int index)
        {
            // Only the upper bound is checked: with three tabs, index 3 returns quietly, while a
            // negative index reaches the list indexer, which throws ArgumentOutOfRangeException.
            if (index > _tabItems.Count - 1)
            {
                return;
            }
            var itemStr = _tabItems[index];
            ResetSeletedItem(itemStr);
        }
        /// <summary>
        /// 设置当前选择项（名称）
        /// </summary>
        /// <param name="itemName"></param>
        public void SetSelectedItem(string itemName)
        {
            // Unknown names are ignored and leave the selection unchanged.
            if (!_tabItems.Contains(itemName))
            {
                return;
            }
            ResetSeletedItem(itemName);
        }
        /// <summary>
        /// 重置选择项显示
        /// </summary>
        /// <param name="itemName"></param>
        private void ResetSeletedItem(string itemName)
        {
            // Selecting the current tab again changes nothing.
            if (SelectedItem == itemName)
            {
                return;
            }
            foreach (var item in Children)
            {
                // The exact-type test skips the BoxView dividers; every label whose text equals
                // itemName is highlighted, so duplicate tab names would be styled together.
                if (item.GetType() == typeof(Label))
                {
                    var l = (Label)item;
                    if (l.Text == itemName)
                    {
                        l.TextColor = Color.White;
                        l.BackgroundColor = Color.FromHex("3bb777");
                    }
                    else
                    {
                        l.TextColor = Color.FromHex("3bb777");
                        l.BackgroundColor = _tabBackground;
                    }
                }
            }
            SelectedItem = itemName;
        }
    }
}
