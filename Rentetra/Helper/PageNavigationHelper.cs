/*
 * Wraps Xamarin.Forms navigation for a layout where a MasterDetailPage hosts a BottomTabbedPage.
 * Pushing a page hides the bottom tabs and turns off the drawer gesture and Android swipe paging,
 * and popping to root restores them. It also guards against pushing a page of the same type twice
 * and finds the navigation page of the current tab.
 */
using Rentetra.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;

namespace Rentetra.Helper
{
    public class PageNavigationHelper
    {
        /// <summary>
        /// On iOS this always allows navigation. Elsewhere it refuses only when the top page
        /// already has the requested type; for example, with a stack of [Inbox, MailDetail] and
        /// type MailDetail it returns false.
        /// </summary>
        public static bool CheckWhetherNavigation(INavigation navigation, System.Type type)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                return true;
            }
            int lenght = navigation.NavigationStack.Count;
            if (lenght > 0)
            {
                if (navigation.NavigationStack[lenght-1].GetType() == type)
                {
                    return false;
                }
            }
            return true;
        }

        public static void PushAsync(Page page, INavigation navigation, bool animated = true)
        {
            // When the main page is a MasterDetailPage whose Detail is not a BottomTabbedPage,
            // nothing is pushed. When the main page is not a MasterDetailPage at all, the push
            // goes ahead without the tab changes.
            if (Application.Current.MainPage is MasterDetailPage)
            {
                var mdp = Application.Current.MainPage as MasterDetailPage;
                if (mdp.Detail is BottomTabbedPage)
                {
                    BottomTabbedPage tabbedPage = mdp.Detail as BottomTabbedPage;
                    tabbedPage.IsHiddenBottomTab = true;
                    tabbedPage.HideBottomTab?.Invoke();
                    mdp.IsGestureEnabled = false;
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSwipePagingEnabled(tabbedPage, false);
                }
                else
                {
                    return;
                }
            }
            // The returned task is not awaited, so this method returns before the push animation
            // finishes.
            navigation.PushAsync(page, animated);
        }

        public static void PopToRootAsync(INavigation navigation, bool isGestureEnabled = false, bool animated = true)
        {
            // Unlike PushAsync, this pops only in the MasterDetailPage plus BottomTabbedPage
            // layout; every other layout leaves the stack as it is.
            if (Application.Current.MainPage is MasterDetailPage)
            {
                var mdp = Application.Current.MainPage as MasterDetailPage;
                if (mdp.Detail is BottomTabbedPage)
                {
                    BottomTabbedPage tabbedPage = mdp.Detail as BottomTabbedPage;
                    tabbedPage.IsHiddenBottomTab = false;
                    tabbedPage.ShowBottomTab?.Invoke();
                    mdp.IsGestureEnabled = isGestureEnabled;
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSwipePagingEnabled(tabbedPage, true);
                    // Selects the first tab, so popping to root always returns the user to tab 0.
                    tabbedPage.CurrentPage = tabbedPage.Children[0];
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            navigation.PopToRootAsync(animated);
        }

        /// <summary>
        /// Returns null when the layout does not match or the current tab is not a
        /// MainNavigationPage.
        /// </summary>
        public static Page GetCurrentPage()
        {
            var navigationPage = GetCurrentNavigationPage();
            if (navigationPage==null)
            {
                return null;
            }
            return navigationPage.CurrentPage;
        }

        public static MainNavigationPage GetCurrentNavigationPage()
        {
            if (Application.Current.MainPage is MasterDetailPage)
            {
                MasterDetailPage masterDetail = Application.Current.MainPage as MasterDetailPage;
                if (masterDetail.Detail is BottomTabbedPage)
                {
                    // The as cast yields null when the selected tab is some other page type.
                    return (masterDetail.Detail as BottomTabbedPage).CurrentPage as MainNavigationPage;
                }
            }
            return null;
        }
    }
}
