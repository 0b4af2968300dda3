/*
 * Builds one settings row on a RelativeLayout whose content is laid out for a fixed height of 40.
 * The row has a text label plus, depending on the OptionItemType, a trailing arrow, a leading icon
 * with a checkbox image, or a right-aligned grey detail label before the arrow. An optional
 * separator is drawn at y 40. Tapping the row raises ItemClickEvent with the value given at
 * construction. AddLabelSet measures text with StringWidthMeasure to place the detail label; the
 * constructor and SetlblSetText both rely on it, and SetBlodText restyles both labels.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Rentetra.Helper;
using Rentetra.Dependencies;
using Branenor.Portable.Res;
using Branenor.Portable.Common.Enum;

namespace Rentetra.Controls
{
    public class OptionItem : Xamarin.Forms.RelativeLayout
    {
        /// <summary>
        /// Created for every type but added to the layout only in the CheckBox branch, so
        /// SetImageVisible shows an effect only there.
        /// </summary>
        Image imgIcon;
        /// <summary>
        /// Arrow for link types, unchecked box for CheckBox; null for Switch rows.
        /// </summary>
        Image imgLink;
        public Label lbl;
        /// <summary>
        /// Non-null only for LabelLink and ContactLabelLink rows or after SetlblSetText.
        /// </summary>
        Label lblSet;
        public string ItemValue { get; set; }
        public string ItemText { get; set; }
        public int intPadding { get; set; }

        public delegate void ItemClick(object sender, string value);

        public event ItemClick ItemClickEvent;
        public OptionItem(ImageSource _ItemIcon, string _ItemText, string _ItemValue, string _ItemDetail,
            OptionItemType _OptionItemType,bool hasLine = true)
        {
            ItemValue = _ItemValue;
            ItemText = _ItemText;

            Padding = new Thickness(0);
            this.VerticalOptions = LayoutOptions.Center;
            this.HorizontalOptions = LayoutOptions.StartAndExpand;
            this.BackgroundColor = Color.White;
            this.Margin = new Thickness(0, 0);

            imgIcon = new Xamarin.Forms.Image()
            {
                WidthRequest = 24,
                HeightRequest = 24,
                Source = _ItemIcon
            };

            lbl = new Label()
            {
                Text = _ItemText,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            if (_OptionItemType == OptionItemType.Link)
            {
                imgLink = new Image
                {
                    Source = CommonHelper.GetImageSource("nexti.png"),
                    WidthRequest = 12,
                    HeightRequest = 12
                };
                // The label spans all but the last 15 units, where the 12-unit arrow at x = width
                // - 15 sits; y 15 puts the arrow near the row's middle.
                this.Children.Add(lbl, Constraint.Constant(0), Constraint.Constant(0),
                    Constraint.RelativeToParent(parent => { return parent.Width - 15; }),
                    Constraint.Constant(40));

                this.Children.Add(imgLink,
                   Constraint.RelativeToParent(parent => { return parent.Width - 15; }),
                    Constraint.Constant(15));
            }
            else if (_OptionItemType == OptionItemType.Switch)
            {
            }
            else if (_OptionItemType == OptionItemType.CheckBox)
            {
                imgLink = new Image
                {
                    WidthRequest = 24,
                    HeightRequest = 24,
                    Source = CommonHelper.GetImageSource("unchecked.png"),
                };
                // The 24-unit icon at y 8 is centred in the 40-unit row (8 + 24 + 8).
                this.Children.Add(imgIcon, Constraint.Constant(2), Constraint.Constant(8), Constraint.Constant(24), Constraint.Constant(24));
                // Starts after the icon (2 + 24 + 2) and ends at width - 23, next to the checkbox
                // placed at width - 24.
                this.Children.Add(lbl,
                 Constraint.Constant(28), Constraint.Constant(0),//相对父容器的X，Y
                 Constraint.RelativeToParent(parent => { return parent.Width - 51; }),  // 宽度根据父容器计算
                 Constraint.Constant(40)); // In Pixels height
                
                this.Children.Add(imgLink,
                    Constraint.RelativeToParent(parent => { return parent.Width - 24; }),
                     Constraint.Constant(8));
            }
            else if (_OptionItemType == OptionItemType.LabelLink)
            {
                imgLink = new Image
                {
                    Source = CommonHelper.GetImageSource("nexti.png"),
                    WidthRequest = 12,
                    HeightRequest = 12
                };
                // Empty or null detail falls back to AppResource.设置, so AddLabelSet always has
                // text to measure.
                lblSet = new Label()
                {
                    TextColor = Color.Silver,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 12,
                    Text = string.IsNullOrEmpty(_ItemDetail) ? AppResource.设置 : _ItemDetail
                };
                float lblSetWidth = StringWidthMeasure.GetWidth(lblSet.Text, lblSet.FontSize);
                this.Children.Add(lbl, Constraint.Constant(0), Constraint.Constant(0),
                    Constraint.RelativeToParent(parent => { return parent.Width - 15; }),
                    Constraint.Constant(40));
                // Added after lbl, so the detail label is drawn over the main label where they
                // overlap.
                AddLabelSet();
                this.Children.Add(imgLink,
                    Constraint.RelativeToParent(parent => { return parent.Width - 15; }),
                     Constraint.Constant(15));
            }

            else if (_OptionItemType == OptionItemType.ContactLabelLink)
            {
                imgLink = new Image
                {
                    Source = CommonHelper.GetImageSource("nexti.png"),
                    WidthRequest = 12,
                    HeightRequest = 12
                };
                lblSet = new Label()
                {
                    TextColor = Color.Silver,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 12,
                    Text = string.IsNullOrEmpty(_ItemDetail) ? AppResource.设置 : _ItemDetail
                };
                float lblSetWidth = StringWidthMeasure.GetWidth(lblSet.Text, lblSet.FontSize);
                this.Children.Add(lbl, Constraint.Constant(0), Constraint.Constant(0),
                    Constraint.RelativeToParent(parent => { return parent.Width - 15; }),
                    Constraint.Constant(40));
                AddLabelSet();
                this.Children.Add(imgLink,
                    Constraint.RelativeToParent(parent => { return parent.Width - 15; }),
                     Constraint.Constant(15));
            }

            // Spans the full parent width just under the 40-unit content.
            if (hasLine)
                this.Children.Add(new BoxView
                {
                    HeightRequest = 0.5,
                    Color = Color.FromHex("dbdbdb")
                }, Constraint.Constant(0), Constraint.Constant(40), Constraint.RelativeToParent(parent => { return parent.Width; }), Constraint.Constant(0.5));

            var tapGesture = new TapGestureRecognizer();

            // Reports the _ItemValue argument captured by this lambda, not the ItemValue property,
            // so later changes to ItemValue are not reported.
            tapGesture.Tapped += (s, e) =>
            {
                if (ItemClickEvent != null)
                {
                    ItemClickEvent(s, _ItemValue);
                }
            };
            this.GestureRecognizers.Add(tapGesture);
        }

        /// <summary>
        /// Replaces the label rather than editing it, so AddLabelSet re-measures the new text and
        /// recomputes its position; on rows without a detail label this adds one, and removing the
        /// old one first keeps a single detail label.
        /// </summary>
        public void SetlblSetText(string text)
        {
            if (lblSet != null)
            {
                this.Children.Remove(lblSet);
            }
            if (string.IsNullOrEmpty(text))
                text = AppResource.设置;
            lblSet = null;
            lblSet = new Label()
            {
                TextColor = Color.Silver,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                Text = text
            };
            AddLabelSet();
        }

        /// <summary>
        /// Right-aligns lblSet 18 units from the edge, clear of the arrow at width - 15, at y 13 in
        /// the 40-unit row; text measured wider than 220 is truncated to the smaller of 220 and the
        /// space right of the main label's measured width less a 20-unit gap.
        /// </summary>
        void AddLabelSet()
        {
            float lblLeft = StringWidthMeasure.GetWidth(lbl.Text, lbl.FontSize);
            float lblSetWidth = StringWidthMeasure.GetWidth(lblSet.Text, lblSet.FontSize);
            var lblMaxSize = 220;
            // Example: parent 360, main label 60, detail 250: size = 360 - 60 - 20 = 280, capped
            // to 220, so x = 360 - 220 - 18 = 122 and width 220; on a 250-wide parent, size 170
            // and x 62.
            if (lblSetWidth > lblMaxSize)
            {
                lblSet.LineBreakMode = LineBreakMode.TailTruncation;
                this.Children.Add(lblSet,
                                 Constraint.RelativeToParent(parent =>
                                 {
                                     var size = parent.Width - lblLeft - 20;
                                     size = size > lblMaxSize ? lblMaxSize : size;
                                     return parent.Width - size - 18;
                                 }),
                                  Constraint.Constant(13),
                                  Constraint.RelativeToParent(parent =>
                                  {
                                      var widthSize = parent.Width - lblLeft - 20;
                                      widthSize = widthSize > lblMaxSize ? lblMaxSize : widthSize;
                                      return widthSize;
                                  })
                                  );
            }
            else
            {
                // Narrow text keeps its natural width: a 100-unit detail on a 360 parent starts at
                // 360 - 100 - 18 = 242.
                this.Children.Add(lblSet,
                         Constraint.RelativeToParent(parent => { return parent.Width - lblSetWidth - 18; }),
                         Constraint.Constant(13));
            }
        }

        public void SetImageVisible(bool isVisible)
        {
            imgIcon.IsVisible = isVisible;
        }

        /// <summary>
        /// Needs lblSet to be set (LabelLink or ContactLabelLink rows, or after SetlblSetText),
        /// otherwise it throws NullReferenceException; bold makes both labels black, normal makes
        /// both grey.
        /// </summary>
        public void SetBlodText(bool isBlod)
        {
            if (isBlod)
            {
                lbl.FontAttributes = FontAttributes.Bold;
                lblSet.FontAttributes = FontAttributes.Bold;
                lbl.TextColor = Color.Black;
                lblSet.TextColor = Color.Black;
            }
            else
            {
                lbl.FontAttributes = FontAttributes.None;
                lblSet.FontAttributes = FontAttributes.None;
                lbl.TextColor = Color.Gray;
                lblSet.TextColor = Color.Gray;
            }
        }
    }
}
