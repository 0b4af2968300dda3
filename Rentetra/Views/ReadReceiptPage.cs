/*
 * Lets the user switch the read-receipt request for one mail account. Each tap flips the flag on
 * the model in memory and swaps the checkbox image. The setting is saved only when the page
 * disappears and the flag differs from its value when the page opened.
 */
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 已读回执设置
    /// </summary>
	public class ReadReceiptPage : ClearIOSBackButtonTitlePage
	{
        MailAccountModel _mailAccountModel;
        /// <summary>
        /// Snapshot of the flag when the page opened, compared in OnDisappearing to decide whether
        /// anything needs saving.
        /// </summary>
        bool _isReadReceiptChecked;
        public ReadReceiptPage(MailAccountModel mailAccountModel)
        {
            _mailAccountModel = mailAccountModel;

            Title = AppResource.已读回执;

            _isReadReceiptChecked = mailAccountModel.HasDispositionNotificationTo;
            // The callback receives the checkbox image so the handler can update its picture.
            ImageCheckBoxLayout imageCheckBoxLayout = new ImageCheckBoxLayout(AppResource.请求已读回执, _isReadReceiptChecked, ChengReadReceiptCheckStatus);
            StackLayout readReceiptLayout = new StackLayout
            {
                Padding = new Thickness(10, 10, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    imageCheckBoxLayout
                }
            };

            Content = readReceiptLayout;
        }

        /// <summary>
        /// Flips the flag and swaps the image between checked and unchecked; nothing is saved here.
        /// </summary>
        void ChengReadReceiptCheckStatus(Image image)
        {
            _mailAccountModel.HasDispositionNotificationTo = !_mailAccountModel.HasDispositionNotificationTo;
            image.Source = CommonHelper.GetImageSource(_mailAccountModel.HasDispositionNotificationTo ? "checked.png" : "unchecked.png");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Toggling an even number of times restores the original value, so no update is
            // written.
            if (_isReadReceiptChecked == _mailAccountModel.HasDispositionNotificationTo)
            {
                return;
            }

            // When this is the default account, the default entry in the app's account collection
            // gets the new flag too, so it matches the saved value.
            if(_mailAccountModel.MailAccount == CurrentApp.DefaultAccountModel.MailAccount)
            {
                CurrentApp.MailAccountModelCollection.FirstOrDefault((c) => c.IsDefault).HasDispositionNotificationTo = _mailAccountModel.HasDispositionNotificationTo;
            }
            BusinessFactory.GetInstance<MailAccountBLL>().UpdateReadReceipt(_mailAccountModel.MailAccount, _mailAccountModel.HasDispositionNotificationTo);
        }
    }
}
