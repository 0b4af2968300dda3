/*
 * Builds a read-only page that lists the fields of one certificate. Each constructor sets the page
 * header, calls InitPage to create the list, and then fills the list's ItemsSource from a
 * CertDetailsHelper method chosen by the argument's type. InitPage has to run before ItemsSource
 * is assigned, because _listView is null until then.
 */
using System;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Rentetra.Controls;
using Rentetra.Helper;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using Xamarin.Forms;

namespace Rentetra.Views
{
	public class CertificateDetails : ClearIOSBackButtonTitlePage
    {
		private ListView _listView;

		public CertificateDetails(CertificateInfo certificateInfo)
        {
			Title = certificateInfo.SerialNumber;
		    InitPage();
            // RSA certificates go through the InitCertPKInfo overload that takes a
            // CertificateInfo. Every other algorithm type goes through InitCertInfo.
            if (certificateInfo.AlgType == CertAlgType.RSA)
                _listView.ItemsSource = new CertDetailsHelper().InitCertPKInfo(certificateInfo);
			else
                _listView.ItemsSource = new CertDetailsHelper().InitCertInfo(certificateInfo);
		}

	    public CertificateDetails(CertPublicKeyInfo certificateInfo)
	    {
	        // The null-conditional operator leaves the title null when there is no serial number,
	        // instead of throwing.
	        Title = certificateInfo.SerialNumber?.ToUpperInvariant();
	        InitPage();
	        _listView.ItemsSource = new CertDetailsHelper().InitCertPKInfo(certificateInfo);
	    }

	    public CertificateDetails(SignCertPublicKeyInfo certificateInfo)
	    {
	        Title = certificateInfo.SerialNumber;
	        InitPage();
	        _listView.ItemsSource = new CertDetailsHelper().InitCertPKInfo(certificateInfo);
	    }

	    public CertificateDetails(X509Certificate cert, string iconStr)
		{
		    var iconImage = new Image
		    {
		        HeightRequest = 22,
		        WidthRequest = 22,
		        HorizontalOptions =  Device.RuntimePlatform == "iOS" ? LayoutOptions.Center :  LayoutOptions.Start,
		        VerticalOptions = LayoutOptions.Center,
		        Source = "SenderSignature_icon.png"
		    };
            // This page shows no text title. The navigation bar's title view is replaced by the
            // 22x22 icon.
            NavigationPage.SetTitleView(this, iconImage);
		    InitPage();
            // BouncyCastle's BigInteger.ToByteArray returns signed big-endian bytes, so a serial
            // whose top bit is set gains a leading zero byte. For example, serial 0x80 becomes
            // {0x00, 0x80} and is shown as "0080".
            var serialNumber = Hex.ToHexString(cert.SerialNumber.ToByteArray()).ToUpperInvariant();
		    _listView.ItemsSource = new CertDetailsHelper().InitMailDetailCert(cert, serialNumber);
		}

        private void InitPage()
        {
            _listView = new ListView { SeparatorVisibility = SeparatorVisibility.None, HasUnevenRows = true };
            _listView.ItemTemplate = new DataTemplate(typeof(CertItemShowCell));
            // Selection is cleared as soon as it happens, so rows never stay highlighted. Clearing
            // it raises ItemSelected again with a null item, and that second call only sets null
            // again.
            _listView.ItemSelected += (sender, args) => _listView.SelectedItem = null;
			Content = _listView;
		}
	}
}
