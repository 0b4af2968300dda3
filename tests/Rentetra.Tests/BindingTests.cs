using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using Rentetra.Helper;
using Xamarin.Forms;
using Xunit;

namespace Rentetra.Tests
{
    public class BindingTests
    {
        /// <summary>
        /// The list cells of the side menu, the group member picker, the certificate pages and the
        /// mail multi-select take their row's data as a list gives it (Forms 5 calls ConvertBack
        /// of a TwoWay binding then, and these converters can't convert back).
        /// </summary>
        [Fact]
        public void ListCellsTakeTheirRowData()
        {
            FormsHost.Host.Init();
            Rentetra.Host.Program.RegisterPlatform();
            var rows = new (System.Type, object)[]
            {
                (typeof(MenuItemCell), new MailFolderModel(new Branenor.Portable.Model.MailFolderInfo { FolderName = "Inbox", FullName = "INBOX" })),
                (typeof(ContactsSelectCell), new ContactModel()),
                (typeof(CertificateChooseCell), new CertificateModel()),
                (typeof(CertItemShowCell), new CertItemShowModel { CertItemContent = "CN=bob" }),
                (typeof(PublicCertCell), new CertPublicKeyModel()),
                (typeof(MailListMultiCell), new MailListModel()),
                (typeof(MailListMultiOutboxCell), new MailListModel()),
            };
            foreach (var (cell, row) in rows)
            {
                var list = new ListView { ItemTemplate = new DataTemplate(cell), ItemsSource = new[] { row } };
                Assert.Same(row, list.TemplatedItems[0].BindingContext);
            }
        }
    }
}
