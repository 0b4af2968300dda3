/*
 * A tappable bordered card that shows a price label, a year label, a note and a hidden check mark
 * in one horizontal row, meant as one option in a group of choices. The constructor builds the
 * four child views, adds them to a stack layout and attaches a tap gesture that hands the frame
 * itself to the callback given at construction. Selected and UnSelected only restyle the card:
 * selecting hides the note and shows the check image, and unselecting reverses both changes.
 * Price, Year, PriceSymbol, VLevel and PaymentCode are plain values that this class never reads
 * itself, and callers set the label texts.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.Identity.Controls
{
	public class VPriceFrame : Frame
    {
		private StackLayout _layout;

		/// <summary>
		/// The tap handler reads this field at tap time, so replacing it after construction takes
		/// effect, and a null value makes taps do nothing.
		/// </summary>
		public Action<VPriceFrame> _tapAction;

		public int VLevel { get; set; }

		public double Price { get; set; }
		public int Year { get; set; }
		public string PriceSymbol { get; set; }

		public Label PriceLabel { get; set; }
		public Label YearLabel { get; set; }
		public Label NoteLabel { get; set; }

		public string PaymentCode { get; set; }

		public Image CheckImage { get; set; }

		public VPriceFrame(Action<VPriceFrame> tapAction)
		{
			_tapAction = tapAction;
			PriceLabel = new Label
			{
				FontSize = 16,
				TextColor = Color.Black,
				Margin = new Thickness(10, 0, 0, 0),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Transparent
			};

			YearLabel = new Label
			{
				FontSize = 12,
				TextColor = Color.Gray,
				Margin = 0,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Transparent
			};

			NoteLabel = new Label
			{
				FontSize = 12,
				TextColor = Color.Gray,
				Margin = new Thickness(15, 0, 0, 0),
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation,
				BackgroundColor = Color.Transparent
			};

			CheckImage = new Image {
				WidthRequest = 25,
				HeightRequest = 25,
				Margin = new Thickness(0,0,10,0),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			// The check image is created hidden and only Selected makes it visible.
			CheckImage.Source = Rentetra.Helper.CommonHelper.GetImageSource("v_checked.png");
			CheckImage.IsVisible = false;

			this.Margin = 0;
			this.Padding = 0;


			_layout = new StackLayout
			{
				Margin = 0,
				Spacing = 0,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent
			};
			_layout.Children.Add(PriceLabel);
			_layout.Children.Add(YearLabel);
			// StartAndExpand lets the note take the width left over in the row, which pushes the
			// check image to the right edge and truncates a long note at its tail.
			_layout.Children.Add(NoteLabel);
			_layout.Children.Add(CheckImage);

			Content = _layout;
			BorderColor = Color.FromHex("D6D6D6");
			// This starting background differs from the one UnSelected sets, so the card's look
			// depends on whether UnSelected has been called yet.
			BackgroundColor = Color.FromHex("EDEDED");
			HasShadow = true;
			CornerRadius = 5;
			var tapGesture = new TapGestureRecognizer();
			tapGesture.Tapped += (sender, e) =>
			{
				// Passing the frame itself lets one callback serve many frames and tell which one
				// was tapped.
				_tapAction?.Invoke(this);
			};
			GestureRecognizers.Add(tapGesture);
		}

		public void Selected()
		{
			BackgroundColor = Color.FromHex("3bb777");
			PriceLabel.TextColor = Color.White;
			YearLabel.TextColor = Color.FromHex("F8FBF8");
			NoteLabel.IsVisible = false;
			CheckImage.IsVisible = true;
			// With the note hidden, EndAndExpand lets the check image claim the freed space so it
			// still sits at the row's end.
			CheckImage.HorizontalOptions = LayoutOptions.EndAndExpand;
		}

		public void UnSelected()
		{
			BackgroundColor = Color.FromHex("F9F9F9");
			PriceLabel.TextColor = Color.Black;
			YearLabel.TextColor = Color.Gray;
			NoteLabel.IsVisible = true;
			CheckImage.IsVisible = false;
			CheckImage.HorizontalOptions = LayoutOptions.End;
		}
	}
}
