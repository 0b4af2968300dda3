/*
 * Runs a ZXing camera scanner for QR and EAN-13 codes behind a dimmed overlay with a square
 * window, white corner brackets and a moving scan line, then turns the decoded text into
 * navigation. OnScanResult stops the camera and, depending on the QRCodeType given to the
 * constructor, either gathers business-card contacts into _selectedContacts and raises
 * OnScanCompleted, or passes the text to HandleQrCode. HandleQrCode picks a handler by prefix or
 * suffix: business-card links import or merge a contact, login links open a login page, one suffix
 * opens an identity page, and anything else goes to ShowQRCodeContent. Most handlers replace the
 * scanner in the navigation stack by inserting the next page below it and popping the scanner
 * without animation. The scan-line animation shares its stop, pause and running flags with the
 * page lifecycle methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Identity.Views;
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Xamarin.Forms;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace Rentetra.Views
{
	/// <summary>
	/// The view tree is not built in the constructor; OnAppearing builds it on first appearance, so
	/// _zxing and _boxes stay null until then.
	/// </summary>
	public class QRCodeScanPage : ClearIOSBackButtonTitlePage
	{
		private ContactBLL _bllContact;
		private ZXingScannerView _zxing;
		/// <summary>
		/// The eight white corner bars from CreateOverlay, stored as top-left, top-right,
		/// bottom-left and bottom-right pairs; SetBoxesColor recolours them to signal a scan.
		/// </summary>
		private List<BoxView> _boxes;
		/// <summary>
		/// Mail account read once on first appearance; it owns looked-up and imported contacts and
		/// is passed to ContactEdit and QRCodeLoginPage.
		/// </summary>
		private string _defaultAccount;
		/// <summary>
		/// Chooses what a scan leads to: AddedContactMulti collects contacts and ignores non-card
		/// codes, Contact opens the contact editor for a card, and any other value opens a compose
		/// page for a card.
		/// </summary>
		private QRCodeType _qRCode;
		/// <summary>
		/// Raised only in AddedContactMulti mode, once per scan result, with the _selectedContacts
		/// list, just before the scanner pops itself.
		/// </summary>
		public event Action<List<ContactInfo>> OnScanCompleted;
		/// <summary>
		/// Must be assigned by the caller before a scan in AddedContactMulti mode, because
		/// HandleContactQrCode calls Find and Add on it without a null check; contacts are added to
		/// it in place.
		/// </summary>
		public List<ContactInfo> _selectedContacts;

		public QRCodeScanPage(QRCodeType qRCode)
		{
			_qRCode = qRCode;
			Title = AppResource.扫一扫;
		}

		/// <summary>
		/// Steps taken in the current scan-line direction; DelayBox flips direction and resets it
		/// to 0 whenever it reaches 100.
		/// </summary>
		private double _scrolllineLocation = 0;
		/// <summary>
		/// false moves the scan line down by 2 dip each tick, true moves it up.
		/// </summary>
		private bool _scrolllineDirection = false;
		/// <summary>
		/// Checked at the start of every DelayBox tick; setting it ends the animation chain at its
		/// next tick, not at once.
		/// </summary>
		private bool _scrolllineStop = false;
		private bool _isInit = false;
		/// <summary>
		/// True only when OnDisappearing stopped a running line, so OnAppearing knows to resume it;
		/// a line stopped by a scan result is never marked paused and stays still.
		/// </summary>
		private bool _scrolllinePaused = false;
		/// <summary>
		/// True while a DelayBox chain still has a tick pending; it turns false only when a tick
		/// sees _scrolllineStop.
		/// </summary>
		private bool _scrolllineRunning = false;
		/// <summary>
		/// Set by CreateOverlay to a closure over the scan-line view and window geometry that moves
		/// the line back to the top of the window and starts a new chain.
		/// </summary>
		private Action _scrolllineRestart;

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (!_isInit)
			{
				// First appearance only: the contact business object and default account are
				// fetched before InitPage because the scan handlers read both.
				_isInit = true;
				_bllContact = BusinessFactory.GetInstance<ContactBLL>();
				_defaultAccount = Comm.CurrentApp.DefaultAccountModel.MailAccount;
				InitPage();
			}

			// Android turns scanning back on at every appearance to undo OnDisappearing; on iOS
			// scanning is switched on in InitPage.
			if (Device.RuntimePlatform == "Android")
			{
				_zxing.IsScanning = true;
			}

			if (_scrolllinePaused)
			{
				_scrolllinePaused = false;
				_scrolllineStop = false;
				// If the old chain has not yet noticed the stop flag its tick is still pending, so
				// clearing the flag lets it carry on; starting a second chain here would move the
				// line twice per tick.
				if (!_scrolllineRunning)
				{
					_scrolllineRestart?.Invoke();
				}
			}
		}

		protected override void OnDisappearing()
		{
			_zxing.IsScanning = false;
			// Only a line that is still running is marked paused; after a scan result
			// _scrolllineStop is already set, so the line is not resumed on return.
			if (!_scrolllineStop)
			{
				_scrolllineStop = true;
				_scrolllinePaused = true;
			}
			base.OnDisappearing();
		}

		private void InitPage()
		{
			_zxing = new ZXingScannerView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};

			_zxing.OnScanResult += OnScanResult;
			// Decoding is limited to QR and EAN-13; other barcode formats give no result.
			_zxing.Options = new MobileBarcodeScanningOptions()
			{
				PossibleFormats = new List<ZXing.BarcodeFormat>()
				{
					ZXing.BarcodeFormat.QR_CODE,
					ZXing.BarcodeFormat.EAN_13,
				}
			};

			var overlay = CreateOverlay();

			var rootGrid = new Grid();
			rootGrid.VerticalOptions = LayoutOptions.FillAndExpand;
			rootGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
			// The scanner is added before the overlay so the overlay draws on top of the camera
			// preview.
			rootGrid.Children.Add(_zxing);
			rootGrid.Children.Add(overlay);

			Content = rootGrid;

			if (Device.RuntimePlatform == "iOS")
			{
				_zxing.IsScanning = true;
				_zxing.IsAnalyzing = true;
			}

		}

		/// <summary>
		/// Builds the overlay in absolute coordinates from App.ScreenDipWidth and ScreenDipHeight:
		/// a 3×3 dim mask with a clear centre cell, eight corner bars, the scan line and a hint
		/// label, and starts the scan-line animation before returning.
		/// </summary>
		private AbsoluteLayout CreateOverlay()
		{
			var absoluteLayout = new AbsoluteLayout();
			var clearBorderColor = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.Transparent };
			int sideLength = 196;
			// The window is centred in the screen height less 300, which lifts it 150 dip above
			// the true centre; with height 800 and width 400, padding Y is
			// round((800−196−300)/2)=152 and padding X is round((400−196)/2)=102.
			var borderPaddingY = Math.Round((App.ScreenDipHeight - sideLength - 300) / 2);
			var borderPaddingX = Math.Round((App.ScreenDipWidth - sideLength) / 2);
			// barShort (40) is the length of each corner arm and barLong (4) its thickness, as the
			// rectangles below use them.
			var barShort = 40;
			var barLong = 4;
			var borderColor = Color.White;
			var maskGrid = new Grid()
			{
				ColumnSpacing = 0,
				RowSpacing = 0,
			};
			maskGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(borderPaddingY) });
			maskGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(sideLength) });
			// The last row and column are sized to the full screen minus the padding, more than
			// the space left, so the dim mask reaches past the bottom and right edges on any
			// screen size.
			maskGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(App.ScreenDipHeight - borderPaddingY) });
			maskGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(borderPaddingX) });
			maskGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(sideLength) });
			maskGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(App.ScreenDipWidth - borderPaddingX) });
			// Children.Add(view, column, row): the eight cells around (1,1) get a semi-transparent
			// dark grey, and the centre cell holds a transparent box so the camera shows through
			// the window.
			maskGrid.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.FromHex("#80323232") }, 0, 0);
			maskGrid.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.FromHex("#80323232") }, 0, 1);
			maskGrid.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.FromHex("#80323232") }, 0, 2);
			maskGrid.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.FromHex("#80323232") }, 1, 0);
			maskGrid.Children.Add(clearBorderColor, 1, 1);
			maskGrid.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.FromHex("#80323232") }, 1, 2);
			maskGrid.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.FromHex("#80323232") }, 2, 0);
			maskGrid.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.FromHex("#80323232") }, 2, 1);
			maskGrid.Children.Add(new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.FromHex("#80323232") }, 2, 2);
			maskGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
			maskGrid.VerticalOptions = LayoutOptions.FillAndExpand;
			AbsoluteLayout.SetLayoutBounds(maskGrid, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(maskGrid, AbsoluteLayoutFlags.All);
			absoluteLayout.Children.Add(maskGrid);
			// Each corner is an L of two bars just outside the window: a vertical
			// barLong×(barShort−barLong) bar and a horizontal barShort×barLong bar. With padding X
			// 102 and Y 152, b2 is 40×4 at (98,148) and b1 is 4×36 at (98,152), meeting at the
			// top-left corner.
			BoxView b1 = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = borderColor };
			AbsoluteLayout.SetLayoutBounds(b1, new Rectangle(borderPaddingX - barLong, borderPaddingY, barLong, barShort - barLong));
			AbsoluteLayout.SetLayoutFlags(b1, AbsoluteLayoutFlags.None);

			BoxView b2 = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = borderColor };
			AbsoluteLayout.SetLayoutBounds(b2, new Rectangle(borderPaddingX - barLong, borderPaddingY - barLong, barShort, barLong));
			AbsoluteLayout.SetLayoutFlags(b2, AbsoluteLayoutFlags.None);

			// b3 and b4 form the top-right corner, b5 and b6 the bottom-left, b7 and b8 the
			// bottom-right; offsets of sideLength + barLong − barShort put the far ends of those
			// arms flush with the outer edge of the crossing bar.
			BoxView b3 = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = borderColor };
			AbsoluteLayout.SetLayoutBounds(b3, new Rectangle(borderPaddingX + sideLength, borderPaddingY, barLong, barShort - barLong));
			AbsoluteLayout.SetLayoutFlags(b3, AbsoluteLayoutFlags.None);

			BoxView b4 = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = borderColor };
			AbsoluteLayout.SetLayoutBounds(b4, new Rectangle(borderPaddingX - barShort + sideLength + barLong, borderPaddingY - barLong, barShort, barLong));
			AbsoluteLayout.SetLayoutFlags(b4, AbsoluteLayoutFlags.None);

			BoxView b5 = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = borderColor };
			AbsoluteLayout.SetLayoutBounds(b5, new Rectangle(borderPaddingX - barLong, borderPaddingY + sideLength + barLong - barShort, barLong, barShort - barLong));
			AbsoluteLayout.SetLayoutFlags(b5, AbsoluteLayoutFlags.None);

			BoxView b6 = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = borderColor };
			AbsoluteLayout.SetLayoutBounds(b6, new Rectangle(borderPaddingX - barLong, borderPaddingY + sideLength, barShort, barLong));
			AbsoluteLayout.SetLayoutFlags(b6, AbsoluteLayoutFlags.None);

			BoxView b7 = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = borderColor };
			AbsoluteLayout.SetLayoutBounds(b7, new Rectangle(borderPaddingX + sideLength - barShort + barLong, borderPaddingY + sideLength, barShort, barLong));
			AbsoluteLayout.SetLayoutFlags(b7, AbsoluteLayoutFlags.None);

			BoxView b8 = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = borderColor };
			AbsoluteLayout.SetLayoutBounds(b8, new Rectangle(borderPaddingX + sideLength, borderPaddingY + sideLength - barShort + barLong, barLong, barShort - barLong));
			AbsoluteLayout.SetLayoutFlags(b8, AbsoluteLayoutFlags.None);

			var scrollbar = new BoxView() { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.Gray };
			// The scan line spans the window width; barLong / 3 is integer division here, so it
			// starts 1 dip high, while DelayBox receives a double and draws it about 1.33 dip
			// high.
			AbsoluteLayout.SetLayoutBounds(scrollbar, new Rectangle(borderPaddingX, borderPaddingY, sideLength, barLong / 3));
			AbsoluteLayout.SetLayoutFlags(scrollbar, AbsoluteLayoutFlags.None);

			absoluteLayout.Children.Add(b1);
			absoluteLayout.Children.Add(b2);
			absoluteLayout.Children.Add(b3);
			absoluteLayout.Children.Add(b4);
			absoluteLayout.Children.Add(b5);
			absoluteLayout.Children.Add(b6);
			absoluteLayout.Children.Add(b7);
			absoluteLayout.Children.Add(b8);
			absoluteLayout.Children.Add(scrollbar);

			// Only the corner bars are kept for recolouring; the scan line and mask keep their
			// colours.
			_boxes = new List<BoxView>() { b1, b2, b3, b4, b5, b6, b7, b8 };

			Label label = new Label() { Text = AppResource.将二维码放入框内_即可自动扫描, HorizontalTextAlignment = TextAlignment.Center, };
			var layout = new StackLayout { Children = { label }, WidthRequest = App.ScreenDipWidth };
			// The label sits just under the window at y = padding Y + 196 + 40 + 4 − 10, so 382
			// when padding Y is 152.
			absoluteLayout.Children.Add(layout, new Point(0, borderPaddingY + sideLength + barShort + barLong - 10));


			// Resetting the counter and direction matters because the sweep length and heading
			// depend on them; stale values would shorten the first sweep or start it moving up.
			_scrolllineRestart = () =>
			{
				_scrolllineLocation = 0;
				_scrolllineDirection = false;
				AbsoluteLayout.SetLayoutBounds(scrollbar, new Rectangle(borderPaddingX, borderPaddingY, sideLength, barLong / 3));
				DelayBox(scrollbar, borderPaddingX, borderPaddingY, sideLength, barLong);
			};
			// Starts the first chain at once, so the line is already moving when the page is
			// shown.
			_scrolllineRestart();

			return absoluteLayout;
		}

		private void OnScanResult(ZXing.Result result)
		{
			// Navigation and view changes below must run on the UI thread, so all handling is
			// wrapped in BeginInvokeOnMainThread.
			Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					// Camera, analysis and scan line are stopped before any handling so the
					// scanner stops decoding while navigation happens; the corners turn green and
					// go back to white once the handler returns.
					_scrolllineStop = true;
					_zxing.IsScanning = false;
					_zxing.IsAnalyzing = false;
					SetBoxesColor(Color.FromHex("#76ff03"));
					// In multi mode every scan completes the page: OnScanCompleted fires and the
					// page pops even when the text was not a business card, leaving
					// _selectedContacts unchanged.
					if (_qRCode == QRCodeType.AddedContactMulti)
					{
						HandleFormContactMultiSelectPage(result.Text);
						SetBoxesColor(Color.White);
						OnScanCompleted?.Invoke(_selectedContacts);
						Navigation.PopAsync();
					}
					else
					{
						HandleQrCode(result.Text);
						SetBoxesColor(Color.White);
					}
				}
				catch (Exception ex)
				{
					// Exceptions that reach here, such as a null _selectedContacts in multi mode,
					// are logged with message and stack trace, reported with a failure HUD, and
					// close the scanner.
					BusinessFactory.GetInstance<LogBLL>().AddErrorLog("扫描二维码报错" + ex.Message + ex.StackTrace);
					HUD.Instance.Show(AppResource.操作失败, false);
					Navigation.PopAsync();
				}
			});
		}

		private void SetBoxesColor(Color c)
		{
			foreach (BoxView b in _boxes)
			{
				b.Color = c;
			}
		}

		private void HandleQrCode(string qrcode)
		{
			// Null becomes empty so the string tests below cannot throw; an empty string matches
			// nothing and goes to ShowQRCodeContent.
			if (qrcode == null)
			{
				qrcode = string.Empty;
			}

			var hasHandled = false;
			try
			{
				// Tests run in order and the first match wins: the five business-card prefixes,
				// then the login marker anywhere in the text, then a case-insensitive ending.
				if (qrcode.StartsWith("https://www.cardhost.example/namecard?")
					|| qrcode.StartsWith("https://www.cardhost.example/?")
					|| qrcode.StartsWith("https://www.cardhost.example/BusinessCard?")
					|| qrcode.StartsWith("https://www.signhost.example/zh-cn/BusinessCard/?")
					|| qrcode.StartsWith("https://www.signhost.example/en-us/BusinessCard/?"))
				{
					HandleContactQrCode(qrcode);
					hasHandled = true;
				}
				else if (qrcode.Contains("qrlogin?content="))
				{
					HandleLoginQrCode(qrcode);
					hasHandled = true;
				}
				else if (qrcode.ToLowerInvariant().EndsWith("?for=V2Request".ToLowerInvariant()))
				{
					// The identity page replaces the scanner: it is inserted below the top page,
					// which is then popped without animation; with an empty stack it is pushed
					// instead.
					var page = new IdentityDetailPage(0, false);
					var stackCount = Navigation.NavigationStack.Count;
					if (stackCount > 0)
					{
						Navigation.InsertPageBefore(page,
							Navigation.NavigationStack[stackCount - 1]);
						Navigation.PopAsync(false);
					}
					else
					{
						Navigation.PushAsync(page);
					}
					hasHandled = true;
				}
			}
			catch (Exception)
			{ }

			// An exception inside a handler is swallowed above and skips its hasHandled
			// assignment, so the same text is then passed to ShowQRCodeContent, even if the
			// handler had already navigated.
			if (!hasHandled)
			{
				ShowQRCodeContent(qrcode);
			}
		}

		/// <summary>
		/// Multi-select counterpart of HandleQrCode: only business-card links are processed, empty
		/// text and every other code are ignored, and exceptions are caught in OnScanResult rather
		/// than here.
		/// </summary>
		private void HandleFormContactMultiSelectPage(string qrcode)
		{
			if (string.IsNullOrEmpty(qrcode))
			{
				return;
			}

			if (qrcode.StartsWith("https://www.cardhost.example/namecard?")
				|| qrcode.StartsWith("https://www.cardhost.example/?")
				|| qrcode.StartsWith("https://www.cardhost.example/BusinessCard?")
				|| qrcode.StartsWith("https://www.signhost.example/zh-cn/BusinessCard/?")
				|| qrcode.StartsWith("https://www.signhost.example/en-us/BusinessCard/?"))
			{
				HandleContactQrCode(qrcode);
			}
		}

		private void HandleContactQrCode(string qrcode)
		{
			// Each known prefix is removed wherever it occurs; the last Replace needs no check
			// because it changes nothing when the prefix is absent.
			var t = qrcode;
			if (t.Contains("https://www.cardhost.example/?"))
			{
				t = t.Replace("https://www.cardhost.example/?", "");
			}
			if (t.Contains("https://www.cardhost.example/BusinessCard?"))
			{
				t = t.Replace("https://www.cardhost.example/BusinessCard?", "");
			}
			if (t.Contains("https://www.signhost.example/zh-cn/BusinessCard/?"))
			{
				t = t.Replace("https://www.signhost.example/zh-cn/BusinessCard/?", "");
			}
			if (t.Contains("https://www.signhost.example/en-us/BusinessCard/?"))
			{
				t = t.Replace("https://www.signhost.example/en-us/BusinessCard/?", "");
			}
			t = t.Replace("https://www.cardhost.example/namecard?", "");
			var values = t.Split('&');
			if (values.Length == 0)
			{
				ShowQRCodeContent(qrcode);
				return;
			}

			var fields = new Dictionary<string, string>();

			// Each part is split at its first '=', so after the prefix is gone 'E=v1&X=v2' gives
			// E→v1 and X→v2, and a value with further '=' is kept whole. Values are not
			// URL-decoded. A part with no '=' makes Substring throw and a repeated key makes Add
			// throw; from HandleQrCode that shows the raw text, in multi mode it reaches
			// OnScanResult's catch.
			foreach (var value in values)
			{
				var index = value.IndexOf('=');
				var k = value.Substring(0, index);
				var v = value.Substring(index + 1, value.Length - index - 1);
				fields.Add(k, v);
			}

			// Without an E field the code is not taken as a card: outside multi mode its raw text
			// is shown, in multi mode it is skipped.
			if (!fields.ContainsKey("E"))
			{
				if (_qRCode != QRCodeType.AddedContactMulti)
					ShowQRCodeContent(qrcode);
				return;
			}

			// The new contact starts owned by the default account and visible; CheckField then
			// receives both it and the parsed fields.
			var contact = new ContactInfo()
			{
				MailAccount = _defaultAccount,
				IsDisplay = true,
			};

			var contactCheckHelper = new ContactCheckHelper();
			// A false result ends the scan with a failure HUD; only outside multi mode does this
			// pop the scanner, since multi mode pops in OnScanResult.
			if (!contactCheckHelper.CheckField(contact, fields))
			{
				HUD.Instance.Show(AppResource.操作失败, false);
				if (_qRCode != QRCodeType.AddedContactMulti)
					Navigation.PopAsync();
				return;
			}

			// The stored contact is looked up by the lower-cased, trimmed address under the
			// default account; a miss creates a new record, a hit merges into the stored one.
			var c = _bllContact.GetByMailAddress(_defaultAccount, contact.MailAddress.ToLowerInvariant().Trim());
			if (c == null)
			{
				// A missing nickname falls back to the address, and the pinyin, initials and
				// first-letter fields are derived from that name in upper case before the contact
				// is added.
				if (string.IsNullOrWhiteSpace(contact.NickName))
				{
					contact.NickName = contact.MailAddress;
				}
				var name = contact.NickName;
				contact.NamePinYin = HanziToPinyinHelper.GetPinyin(name).ToUpperInvariant();
				contact.NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(name).ToUpperInvariant();
				contact.NameFirstLetter = HanziToPinyinHelper.GetFirstPinyin(name).ToUpperInvariant();
				contact.MailAccount = _defaultAccount;
				contact.Type = 5;
				MailHelper.AddNewContact(contact, 0);
			}
			else
			{
				// The merge only fills fields the stored contact leaves empty; existing values are
				// never overwritten by the card.
				if (string.IsNullOrEmpty(c.Company) && !string.IsNullOrEmpty(contact.Company))
					c.Company = contact.Company;
				if (string.IsNullOrEmpty(c.Department) && !string.IsNullOrEmpty(contact.Department))
					c.Department = contact.Department;
				if (string.IsNullOrEmpty(c.Job) && !string.IsNullOrEmpty(contact.Job))
					c.Job = contact.Job;
				if (string.IsNullOrEmpty(c.Address) && !string.IsNullOrEmpty(contact.Address))
					c.Address = contact.Address;
				if (string.IsNullOrEmpty(c.ZipCode) && !string.IsNullOrEmpty(contact.ZipCode))
					c.ZipCode = contact.ZipCode;
				if (string.IsNullOrEmpty(c.Website) && !string.IsNullOrEmpty(contact.Website))
					c.Website = contact.Website;
				if (string.IsNullOrEmpty(c.PersonWebsite) && !string.IsNullOrEmpty(contact.PersonWebsite))
					c.PersonWebsite = contact.PersonWebsite;

				string newPhone;
				// Phone lists are ';'-separated: the card's numbers come first, then stored
				// numbers not already among them by exact match, so card '1;2' and stored '2;3'
				// give '1;2;3'. With one side empty the other is used, and the stored value stays
				// when both are empty.
				if (!string.IsNullOrEmpty(contact.PhoneNumber) && !string.IsNullOrEmpty(c.PhoneNumber))
				{
					var newPhoneList = contact.PhoneNumber.Split(';').ToList();
					var originPhoneList = c.PhoneNumber.Split(';').ToList();
					foreach (var phone in originPhoneList)
					{
						if (newPhoneList.FirstOrDefault(p => p == phone) == null)
							newPhoneList.Add(phone);
					}

					newPhone = string.Join(";", newPhoneList);
				}
				else if (!string.IsNullOrEmpty(contact.PhoneNumber))
				{
					newPhone = contact.PhoneNumber;
				}
				else
				{
					newPhone = c.PhoneNumber;
				}

				if (!string.IsNullOrEmpty(newPhone))
				{
					c.PhoneNumber = newPhone;
				}

				// Re-scanning makes a contact visible again and resets its status to 0 before
				// saving.
				c.IsDisplay = true;
				c.Status = 0;

				_bllContact.Update(c);
			}

			if (_qRCode == QRCodeType.AddedContactMulti)
			{
				// The list receives the scanned contact object, not the stored record, and a card
				// whose address exactly matches one already listed (case-sensitive) is not added
				// again.
				if (_selectedContacts.Find(o => o.MailAddress == contact.MailAddress) == null)
				{
					_selectedContacts.Add(contact);
				}
			}
			else if (_qRCode == QRCodeType.Contact)
			{
				// This branch needs at least two pages on the stack: the editor goes below the
				// page that opened the scanner, the scanner is removed and that page popped, so
				// [.., P, scanner] becomes [.., editor]; with exactly one page, index stackCount −
				// 2 is −1.
				var stackCount = Navigation.NavigationStack.Count;
				if (stackCount > 0)
				{
					// An existing contact opens in the editor as the stored record, a new one as
					// the scanned contact.
					if (c != null)
						Navigation.InsertPageBefore(new ContactEdit(_defaultAccount, c, true, true, false),
							Navigation.NavigationStack[stackCount - 2]);
					else
						Navigation.InsertPageBefore(new ContactEdit(_defaultAccount, contact, true, true, false),
							Navigation.NavigationStack[stackCount - 2]);
					Navigation.RemovePage(Navigation.NavigationStack[stackCount - 1]);
					Navigation.PopAsync(false);
				}
				else
				{
					if (c != null)
						Navigation.PushAsync(new ContactEdit(_defaultAccount, c, true, true, false));
					else
						Navigation.PushAsync(new ContactEdit(_defaultAccount, contact, true, true, false));
				}
			}
			else
			{
				// Other modes replace only the scanner with a WriteEmailPage built from the
				// scanned contact.
				var stackCount = Navigation.NavigationStack.Count;
				if (stackCount > 0)
				{
					Navigation.InsertPageBefore(new WriteEmailPage(contact), Navigation.NavigationStack[stackCount - 1]);
					Navigation.PopAsync(false);
				}
				else
				{
					Navigation.PushAsync(new WriteEmailPage(contact));
				}
			}
		}

		private void HandleLoginQrCode(string qrcode)
		{
			// Splitting on '=' and dropping empty parts must give exactly two pieces, the second
			// being the login content: 'x/qrlogin?content=abc' gives 'abc'. Content containing
			// another '=', or empty content, gives a different count and the text is shown raw
			// instead.
			var t = qrcode.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
			if (t.Length != 2)
			{
				ShowQRCodeContent(qrcode);
				return;
			}

			var bll = BusinessFactory.GetInstance<CertificateBLL>();
			// Login needs a default RSA encryption certificate for the account; without one the
			// scanner closes and a login-failed HUD is shown.
			var defaultCertEncry = bll.GetDefaultEncryCert(_defaultAccount, CertAlgType.rsaEncryption);
			if (defaultCertEncry == null)
			{
				Navigation.PopAsync(false);

				HUD.Instance.Show(AppResource.登录失败 + ", " + AppResource.未安装默认证书, false);
			}
			else
			{
				var stackCount = Navigation.NavigationStack.Count;
				if (stackCount > 0)
				{
					// QRCodeLoginPage replaces the scanner and also receives the scan mode.
					Navigation.InsertPageBefore(new QRCodeLoginPage(_defaultAccount, t[1], _qRCode),
						Navigation.NavigationStack[stackCount - 1]);
					Navigation.PopAsync(false);
				}
				else
				{
					Navigation.PushAsync(new QRCodeLoginPage(_defaultAccount, t[1], _qRCode));
				}
			}
		}

		/// <summary>
		/// async void, so callers do not wait for the link scan or the navigation that follows it.
		/// </summary>
		private async void ShowQRCodeContent(string qrcode)
		{
			// URLs are checked by the link scan under the current default account while a progress
			// HUD shows; a FishingLink status asks for confirmation before opening, any other
			// status opens at once.
			if (StringFormatHelper.IsUrl(qrcode))
			{
				HUD.Instance.ShowProgress(AppResource.正在访问 + "...");
				var status = await SecurityScanHelper.ScanLinkAsync(Comm.CurrentApp.DefaultAccountModel.MailAccount, qrcode);
				HUD.Instance.Dismiss(false);
				if (status == SecurityScanStatus.FishingLink)
				{
					CustomAlertDialog.Instance.ShowCustomDialog(this, () =>
					{
						PushWebPageShow(qrcode);
					},
					null,
					AppResource.提示, AppResource.确定, AppResource.取消,
					AppResource.经扫描该链接地址可能不安全_是否继续访问_, false);
				}
				else
				{
					PushWebPageShow(qrcode);
				}
			}
			else
			{
				// Plain text replaces the scanner with QRCodeContentPage, or is pushed when the
				// stack is empty.
				var stackCount = Navigation.NavigationStack.Count;
				if (stackCount > 0)
				{
					Navigation.InsertPageBefore(new QRCodeContentPage(qrcode),
						Navigation.NavigationStack[stackCount - 1]);
					Navigation.PopAsync(false);
				}
				else
				{
					Navigation.PushAsync(new QRCodeContentPage(qrcode));
				}
			}
		}

		private void PushWebPageShow(string qrcode)
		{
			// The link opens outside the app through Device.OpenUri; the scanner is popped only
			// when it is not the sole page on the stack.
			if (Navigation.NavigationStack.Count > 1)
			{
				Device.OpenUri(new Uri(qrcode));
				Navigation.PopAsync();
			}
			else
			{
				Device.OpenUri(new Uri(qrcode));
			}
		}

		/// <summary>
		/// Moves the scan line by rescheduling itself on the main thread every 30 ms, passing the
		/// new y onward rather than storing it. It stops only when _scrolllineStop is set, and a
		/// line stopped because the page disappeared is restarted when the page appears again.
		/// </summary>
		private void DelayBox(BoxView scanLine, double xBegin, double yBegin, double maskSide, double barShort)
		{
			if (_scrolllineStop)
			{
				_scrolllineRunning = false;
				return;
			}

			_scrolllineRunning = true;
			// Task.Delay's continuation runs off the UI thread, so the layout update and next call
			// go through BeginInvokeOnMainThread; each tick takes at least 30 ms, about 3 s per
			// 100-step sweep.
			Task.Delay(30).ContinueWith(t =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					_scrolllineLocation += 1;
					// The counter starts at 0, so the first sweep is 99 steps (198 dip) down and
					// later sweeps 100 steps (200 dip); the line then swings between 2 dip above
					// and 198 dip below the window top, across its 196-dip height.
					if (_scrolllineLocation % 100 == 0)
					{
						_scrolllineDirection = !_scrolllineDirection;
						_scrolllineLocation = 0;
					}

					if (_scrolllineDirection)
					{
						AbsoluteLayout.SetLayoutBounds(scanLine, new Rectangle(xBegin, yBegin - 2, maskSide, barShort / 3));
						// The new y is passed to the next call rather than stored, so only
						// _scrolllineRestart can move the line back to the top.
						DelayBox(scanLine, xBegin, yBegin - 2, maskSide, barShort);
					}
					else
					{
						AbsoluteLayout.SetLayoutBounds(scanLine, new Rectangle(xBegin, yBegin + 2, maskSide, barShort / 3));
						DelayBox(scanLine, xBegin, yBegin + 2, maskSide, barShort);
					}
				});
			});
		}
	}


}
