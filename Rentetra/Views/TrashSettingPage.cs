/*
 * Builds the spam options page for one mail account: four rows for white list, black list,
 * keywords and cloud black list, stacked on a white panel. Tapping a row pushes the matching page
 * and passes it the same account model. Each tap handler first asks
 * PageNavigationHelper.CheckWhetherNavigation about the target page type, and pushes the page only
 * when that call returns true.
 */
using System;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 垃圾邮件选项
    /// </summary>
    public class TrashSettingPage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// 垃圾邮件选项展示
        /// </summary>
        public TrashSettingPage(MailAccountModel mailAccountModel)
        {
            Title = AppResource.垃圾邮件选项;

            // The rows are given an empty image name and empty extra text; each is labelled only
            // by its resource title.
            var whiteListOption = new OptionItem(CommonHelper.GetImageSource(""), AppResource.白名单, "", "",Branenor.Portable.Common.Enum.OptionItemType.WhiteList,true);
            var blackListOption = new OptionItem(CommonHelper.GetImageSource(""), AppResource.黑名单, "", "",Branenor.Portable.Common.Enum.OptionItemType.WhiteList,true);
            var keywordOption = new OptionItem(CommonHelper.GetImageSource(""), AppResource.关键字, "", "",Branenor.Portable.Common.Enum.OptionItemType.WhiteList,true);
            var cloudBlackList = new OptionItem(CommonHelper.GetImageSource(""), AppResource.云端黑名单, "", "",Branenor.Portable.Common.Enum.OptionItemType.WhiteList,true);

            // The order of Children below is the order of the rows on screen.
            var optionStackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10),
                Spacing =5
            };
            optionStackLayout.Children.Add(whiteListOption);
            optionStackLayout.Children.Add(blackListOption);
            optionStackLayout.Children.Add(keywordOption);
            optionStackLayout.Children.Add(cloudBlackList);

            Content = optionStackLayout;

            // Each handler captures mailAccountModel from the constructor, so every pushed page
            // works on the account this page was opened for.
            whiteListOption.ItemClickEvent += (seend, e) =>
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(this.Navigation, typeof(WhiteListPage)))
                {
                    return;
                }

                // PushAsync is not awaited, so the handler returns before the push finishes.
                Navigation.PushAsync(new WhiteListPage(mailAccountModel));
            };

            blackListOption.ItemClickEvent += (seend, e) =>
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(this.Navigation, typeof(BlackListPage)))
                {
                    return;
                }

                Navigation.PushAsync(new BlackListPage(mailAccountModel));
            };

            keywordOption.ItemClickEvent += (seend, e) =>
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(this.Navigation, typeof(KeywordPage)))
                {
                    return;
                }

                Navigation.PushAsync(new KeywordPage(mailAccountModel));
            };

            cloudBlackList.ItemClickEvent += (seend, e) =>
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(this.Navigation, typeof(CloudBlackListPage)))
                {
                    return;
                }

                Navigation.PushAsync(new CloudBlackListPage(mailAccountModel));
            };
        }
    }
}
