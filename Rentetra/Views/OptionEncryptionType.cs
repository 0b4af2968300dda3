/*
 * Lets the user pick the account's certificate algorithm, RSA or SM2, from a two-row list and
 * saves each change at once through MailAccountBLL. The constructor flags the account's current
 * type, falling back to RSA, and remembers it. When the page disappears, a changed type starts a
 * background server-certificate check, and the callback receives the final type.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.ViewModel;
using Rentetra.Certificate;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Dependencies;
using System.Threading.Tasks;
using System.Linq;
using Branenor.Portable.Res;
using Xamarin.Forms;
using Branenor.Portable.Model;
using System.Collections.ObjectModel;
using System;

namespace Rentetra.Views
{
    /// <summary>
    /// 单选类型界面
    /// 目前仅支持加密算法
    /// </summary>
    public class OptionEncryptionType : ClearIOSBackButtonTitlePage
    {
        private MailAccountModel accountModel;

        /// <summary>
        /// Called on every disappearance with the type in force at that moment.
        /// </summary>
        private Action<CertAlgType> updateAction;

        /// <summary>
        /// Captured once at construction, so OnDisappearing compares against the type the page
        /// opened with.
        /// </summary>
        private CertAlgType oldAlgType;

        private AlgTypeViewModel selectMod;
        MailAccountBLL mailAccountBLL;

        private ObservableCollection<AlgTypeViewModel> encryptList ;
        public OptionEncryptionType(MailAccountModel mod, Action<CertAlgType> updateAlgType)
        {
            mailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
            // Display names depend on the app language, while ItemText holds the value that is
            // saved.
            encryptList = new ObservableCollection<AlgTypeViewModel>() {
                new AlgTypeViewModel(){ ItemText= CertAlgType.Rsa,ItemName=CurrentApp.IsChineseLang()?"国际RSA":"RSA",IsShow=false },
                new AlgTypeViewModel(){ ItemText= CertAlgType.SM2,ItemName=CurrentApp.IsChineseLang()?"国密SM2(GB/T 35275-2017)":"SM2",IsShow=false},
            };

            accountModel = mod;
            oldAlgType=accountModel.AlgType;
            updateAction = updateAlgType;
            Title = AppResource.加密算法;

            var listOption = new ListView();
            listOption.SeparatorColor = Color.FromHex("dbdbdb");
            listOption.ItemTemplate = new DataTemplate(typeof(SycnMailItemCell));
            listOption.ItemTapped += OptionList_ItemTapped;

            // An account whose type matches neither row shows RSA as selected, though nothing is
            // saved until a row is tapped.
            selectMod = encryptList.FirstOrDefault(a => a.ItemText == mod.AlgType);
            if (selectMod == null)
            {
                selectMod = encryptList.First(a => a.ItemText == CertAlgType.Rsa);
            }
            selectMod.IsShow = true;

            listOption.ItemsSource = encryptList;

            var content = new StackLayout();
            content.BackgroundColor = Color.White;
            content.Children.Add(listOption);

            Content = content;
        }

        private void OptionList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var mod = (AlgTypeViewModel)e.Item;
            // Tapping the row that is already selected does nothing.
            if (selectMod != mod)
            {
                // The change is saved first. Only on success do the model and flags move, so a
                // failure keeps the old row marked and shows a message.
                if (mailAccountBLL.UpdateAlgType(accountModel.MailAccount, mod.ItemText))
                {
                    selectMod.IsShow = false;
                    accountModel.AlgType = mod.ItemText;
                    selectMod = mod;
                    selectMod.IsShow = true;
                }
                else 
                {
                    HUD.Instance.Show(AppResource.设置失败);
                }
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            //重置服务端发送的证书
            if (accountModel.AlgType!=oldAlgType)
            {
                Task.Run(() => { ServerCertManager.CheckServerCert(accountModel.MailAccount); });
            }

            updateAction?.Invoke(accountModel.AlgType);
        }

    }
}
