/*
 * Sets the app's green bar colors and, each time a pop returns to the root page, restores the
 * bottom tab bar of the BottomTabbedPage that is the detail of the app's MasterDetailPage. When
 * that root is the MailList page it also re-enables the master drawer gesture, and it turns
 * Android swipe paging back on. The Pushed handler is attached but does nothing.
 */
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 自定义主导航控制器，用来控制底部TabberPage 的显示和隐藏
    /// </summary>
    public class MainNavigationPage : NavigationPage
    {
        /// <summary>
        /// Bindable flag, default false; this class only stores it.
        /// </summary>
        public static readonly BindableProperty IsHiddenBackIconProperty =
            BindableProperty.Create(nameof(IsHiddenBackIcon), typeof(bool), typeof(MainNavigationPage), false);

        public bool IsHiddenBackIcon
        {
            get { return (bool) GetValue(IsHiddenBackIconProperty); }
            set { SetValue(IsHiddenBackIconProperty, value); }
        }

        public MainNavigationPage()
        {
            SetBarColor();
            Pushed += NavigationPage_Pushed;
            Popped += NavigationPage_Popped;
        }

        public MainNavigationPage(Page root) : base(root)
        {
            SetBarColor();
            Pushed += NavigationPage_Pushed;
            Popped += NavigationPage_Popped;
        }

        private void SetBarColor()
        {
            BarTextColor = Color.White;
            BarBackgroundColor = Color.FromHex("3bb777");
        }

        //返回上级页面事件
        private void NavigationPage_Popped(object sender, NavigationEventArgs e)
        {
            // Only a pop that lands on the root page restores the tabs; pops deeper in the stack
            // leave them as they are.
            if (CurrentPage != RootPage) return;
            var masterDetailPage = Application.Current.MainPage as MasterDetailPage;
            var bottomTabbedPage = masterDetailPage?.Detail as BottomTabbedPage;
            // Does nothing when the main page is not a MasterDetailPage with a BottomTabbedPage
            // detail.
            if (bottomTabbedPage == null) return;
            bottomTabbedPage.IsHiddenBottomTab = false;
            bottomTabbedPage?.ShowBottomTab();
            if (CurrentPage.GetType() == typeof(MailList))
            {
                masterDetailPage.IsGestureEnabled = true;
            }
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSwipePagingEnabled(bottomTabbedPage, true); 
        }

        private void NavigationPage_Pushed(object sender, NavigationEventArgs e)
        {
        }
    }
}
