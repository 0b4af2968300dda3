/*
 * Shows the base message dialog with its text left-aligned and a two-button row whose taps run the
 * popup model's own ConfirmAction and CancelAction. Neither handler closes the popup or guards
 * against repeat taps, so those callbacks decide what happens next.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.PopupPage
{
	public class PopupMessageLeft : BasePopupDialog
	{
		public PopupMessageLeft(PopupModel popupModel) : base(popupModel)
		{
		}

		/// <summary>
		/// A base message view that is not a Label is returned as it is; a Label is moved to the
		/// start side and its text is left-aligned.
		/// </summary>
		protected override View CreateDialogMessage()
		{
			var messageLabel = base.CreateDialogMessage();
			if (!(messageLabel is Label label))
			{
				return messageLabel;
			}
			label.HorizontalOptions = LayoutOptions.Start;
			label.HorizontalTextAlignment = TextAlignment.Start;
			return label;
		}

		protected override View CreateTwoBtn()
		{
			var confirmBtn = new Button
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent,
				TextColor = Color.FromHex("037bff"),
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				Text = _popupModel.Submit
			};


			var sepBoxView = new BoxView
			{
				WidthRequest = 1,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Center,
				BackgroundColor = Color.FromHex("c6c6c6"),
				Margin = 0,
			};
			var cancelBtn = new Button
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent,
				TextColor = Color.FromHex("037bff"),
				FontSize = 14,
				FontAttributes = FontAttributes.None,
				Text = _popupModel.Cancel
			};

			// Weights 0.35, 0.02 and 0.63 make confirm the wide right-hand button: on 300 units
			// that is about 105 for cancel, 6 for the separator and 189 for confirm.
			var contentGrid = new Grid
			{
				Margin = new Thickness(20, 0),
				ColumnSpacing = 0,
				Padding = 0,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0,
				ColumnDefinitions =
				{
					new ColumnDefinition
					{
						Width = new GridLength(0.35, GridUnitType.Star),
					},
					new ColumnDefinition
					{
						Width = new GridLength(0.02, GridUnitType.Star),
					},
					new ColumnDefinition
					{
						Width = new GridLength(0.63, GridUnitType.Star),
					}
				}
			};
			// Add the contentview to the Gridview
			contentGrid.Children.Add(cancelBtn, 0, 0);
			contentGrid.Children.Add(sepBoxView, 1, 0);
			contentGrid.Children.Add(confirmBtn, 2, 0);

			confirmBtn.Clicked += Btn_Clicked;
			cancelBtn.Clicked += BtncCancel_Clicked;

			return contentGrid;
		}

		/// <summary>
		/// When ConfirmAction is null, the tap does nothing.
		/// </summary>
		private void Btn_Clicked(object sender, EventArgs e)
		{
			_popupModel.ConfirmAction?.Invoke();
		}

		/// <summary>
		/// Runs the model's CancelAction, if set, and otherwise does nothing.
		/// </summary>
		private void BtncCancel_Clicked(object sender, EventArgs e)
		{
			_popupModel.CancelAction?.Invoke();
		}
	}
}
