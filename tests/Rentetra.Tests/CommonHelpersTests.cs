using System.Globalization;
using System.IO;
using System.Text;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Rentetra.Helper;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// Rules of the shared helpers (address parsing and checks, sizes, hashes, safe XML) as the
    /// pages and mail helpers call them.
    /// </summary>
    public class CommonHelpersTests
    {
        [Fact]
        public void SenderTextSplitsIntoDisplayNameAndLowerCaseAddress()
        {
            string name = null, address = null;
            StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail("\"Zhang San\" <Zhang.San@Mail.Example.com>", ref name, ref address);
            Assert.Equal("Zhang San", name);
            Assert.Equal("zhang.san@mail.example.com", address);

            // Without a display name the address stands for the name.
            StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail("<ann@mail.example.com>", ref name, ref address);
            Assert.Equal("ann@mail.example.com", name);
        }

        [Fact]
        public void AddressFormatRefusesBadLocalParts()
        {
            Assert.True(StringFormatHelper.IsEmailAddress("a.b+tag@mail.example.com"));
            Assert.False(StringFormatHelper.IsEmailAddress(".ab@mail.example.com"));
            Assert.False(StringFormatHelper.IsEmailAddress("a..b@mail.example.com"));
            Assert.False(StringFormatHelper.IsEmailAddress("ab.@mail.example.com"));
            Assert.False(StringFormatHelper.IsEmailAddress("ab@-mail.example.com"));
            // Angle brackets around anything but an address give no address.
            Assert.Equal(string.Empty, StringFormatHelper.GetEmailAddress("Ann <not an address>"));
        }

        [Fact]
        public void FileSizeIsShownInTheLargestFittingUnit()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("512B", StringFormatHelper.GetFileSize(512));
                Assert.Equal("1.50KB", StringFormatHelper.GetFileSize(1536));
                Assert.Equal("2.50MB", StringFormatHelper.GetFileSize(2.5f * 1024 * 1024));
                Assert.Equal("0B", StringFormatHelper.GetFileSize(-3));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Md5IsLowerCaseHex()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", StringFormatHelper.GetMD5(Encoding.ASCII.GetBytes("abc")));
        }

        [Fact]
        public void XmlWithDtdMarkupOrWithoutDeclarationIsNotRead()
        {
            Assert.Null(XmlHelper.GetSecureReader("<?xml version=\"1.0\"?><!doctype a [<!ENTITY x \"y\">]><a>&x;</a>"));
            Assert.Null(XmlHelper.GetSecureReader("<a>1</a>"));
            using (var reader = XmlHelper.GetSecureReader("<?xml version=\"1.0\"?><a>1</a>"))
            {
                reader.ReadToFollowing("a");
                Assert.Equal("1", reader.ReadElementContentAsString());
            }
        }

        [Fact]
        public void ContactCheckRefusesWhatTheLoginAndContactPagesRefuse()
        {
            Rentetra.Host.Program.RegisterPlatform();
            typeof(Xamarin.Forms.DependencyService).GetField("s_initialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.SetValue(null, true);
            var helper = new ContactCheckHelper();
            Assert.True(helper.CheckNameAndAddress("ann", "ann@mail.example.com", false));
            Assert.False(helper.CheckNameAndAddress("ann", "", false));
            Assert.False(helper.CheckNameAndAddress("", "ann@mail.example.com", false));
            Assert.False(helper.CheckNameAndAddress(new string('a', 65), "ann@mail.example.com", false));
            Assert.False(helper.CheckNameAndAddress("ann", "ann@" + new string('m', 240) + ".com", false));

            // Phone entries keep their digits and a leading '+'.
            var contact = new ContactInfo { NickName = "ann", MailAddress = "ann@mail.example.com", PhoneNumber = "+86 (10) 1234-5678;010 8888" };
            Assert.True(helper.CheckFieldValue(contact, false));
            Assert.Equal("+861012345678;0108888", contact.PhoneNumber);
        }
    }
}
