/*
 * Shows a list of attachment files so the user can pick one to import as a certificate. Tapping a
 * row builds an InstallP12Helper for that file's path and the mail account given to the
 * constructor. It then opens a password-entry dialog whose confirm and cancel callbacks are that
 * helper's methods.
 */
using System.Collections.Generic;
using Branenor.Portable.MSModel;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class CertificateDialog : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Kept from construction so that each tap can hand the account to the install helper.
        /// </summary>
        private readonly string _mailAccount;
        public CertificateDialog(List<AttachmentModel> listFileDetails, string mailAccount)
        {
            _mailAccount = mailAccount;
            Title = AppResource.选择导入证书;

            var listView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                SeparatorColor = Color.FromHex("dbdbdb"),
                HasUnevenRows = false,
                RowHeight = 55
            };
            // With HasUnevenRows off, every row uses the fixed RowHeight of 55.
            listView.ItemTemplate = new DataTemplate(typeof(CustomImageCell));
            listView.ItemsSource = listFileDetails;
            listView.ItemTapped += listView_ItemTapped;
            Content = listView;
        }

        void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as AttachmentViewModel;
            (sender as ListView).SelectedItem = null;
            var filePath = item.AbsolutePath;
            var p12Helper = new InstallP12Helper(this, filePath, null, _mailAccount);
            // Nothing is installed here. InstallPfx or CancelInstallPfx runs only when the user
            // confirms or cancels the dialog.
            CustomAlertDialog.Instance.ShowTextEntryDialog(p12Helper.InstallPfx, p12Helper.CancelInstallPfx, AppResource.安装证书,
                item.AttachmentName, AppResource.请输入证书保护密码, AppResource.安装, AppResource.取消);
        }
    }
}
