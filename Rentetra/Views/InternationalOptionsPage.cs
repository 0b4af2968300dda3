/*
 * Shows two check rows for a mail account's international options and saves any change when the
 * page goes away. The constructor snapshots both flags from the model. Each tap handler flips the
 * matching flag directly on the model and swaps that row's image. On disappearing, the snapshot is
 * compared with the model. Only if a flag differs does the page update the default account's entry
 * and write the new values through MailAccountBLL.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Helper;
using System.Linq;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class InternationalOptionsPage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// The tap handlers change this model directly; nothing is persisted until OnDisappearing.
        /// </summary>
        private MailAccountModel _mailAccountModel = null;
        /// <summary>
        /// These flags are captured when the page is built, and OnDisappearing compares them with
        /// the model to detect whether anything changed.
        /// </summary>
        private bool _isMailHeaderTagChecked = false;
        private bool _isMailHeaderReplyOrForwardChecked = false;

        public InternationalOptionsPage(MailAccountModel mailAccountModel)
        {
            _mailAccountModel = mailAccountModel;
            Title = AppResource.国际选项;
            _isMailHeaderTagChecked = mailAccountModel.IsMailHeaderTagChecked;
            _isMailHeaderReplyOrForwardChecked = mailAccountModel.IsMailHeaderReplyOrForwardChecked;

            var mailHeaderFlag = new ImageCheckBoxLayout(AppResource.邮件标志标签使用英语, _isMailHeaderTagChecked, ChengHeaderFlagCheckStatus);
            var mailHeaderReply = new ImageCheckBoxLayout(AppResource.回复或转发邮件头使用英语, _isMailHeaderReplyOrForwardChecked, ChengHeaderCheckStatus);

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(10, 10, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical,
                Children = { mailHeaderFlag, mailHeaderReply }
            };
            Content = stackLayout;
        }

        void ChengHeaderFlagCheckStatus(Image image)
        {
            // The toggle starts from the model's current value, not the snapshot, so repeated taps
            // alternate, and the image follows the new value.
            _mailAccountModel.IsMailHeaderTagChecked = !_mailAccountModel.IsMailHeaderTagChecked;
            image.Source =CommonHelper.GetImageSource(_mailAccountModel.IsMailHeaderTagChecked ? "checked.png" : "unchecked.png");
        }

        void ChengHeaderCheckStatus(Image image)
        {
            _mailAccountModel.IsMailHeaderReplyOrForwardChecked = !_mailAccountModel.IsMailHeaderReplyOrForwardChecked;
            image.Source = CommonHelper.GetImageSource(_mailAccountModel.IsMailHeaderReplyOrForwardChecked ? "checked.png" : "unchecked.png");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Toggling a box twice returns the model to its snapshot, for example false to true to
            // false, so the early return skips any write.
            if (_isMailHeaderTagChecked == _mailAccountModel.IsMailHeaderTagChecked
                && _isMailHeaderReplyOrForwardChecked == _mailAccountModel.IsMailHeaderReplyOrForwardChecked)
            {
                return;
            }

            //默认账号：同步当前账户设置-标志标签使用英语-回复或者转发邮件头使用英语
            if (_mailAccountModel.MailAccount == CurrentApp.DefaultAccountModel.MailAccount)
            {
                // When this is the default account, the collection entry marked IsDefault gets the
                // same two flags, keeping it in step with the edited model.
                var currentAccount = CurrentApp.MailAccountModelCollection.FirstOrDefault(c => c.IsDefault);
                currentAccount.IsMailHeaderTagChecked = _mailAccountModel.IsMailHeaderTagChecked;
                currentAccount.IsMailHeaderReplyOrForwardChecked = _mailAccountModel.IsMailHeaderReplyOrForwardChecked;
            }

            //更新邮箱账户国际选项设置
            BusinessFactory.GetInstance<MailAccountBLL>().UpdateInternationalOption(_mailAccountModel.MailAccount, _mailAccountModel.IsMailHeaderTagChecked, _mailAccountModel.IsMailHeaderReplyOrForwardChecked);
        }

    }
}
