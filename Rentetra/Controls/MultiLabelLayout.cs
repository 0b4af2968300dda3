/*
 * Stacks a grey title label above one blue, tail-truncated label for each non-null string in a
 * list, building all children once in the constructor. Each content label gets its own tap
 * recognizer, which raises OnClick with that label as the sender and its text as the argument.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class MultiLabelLayout : StackLayout
    {
        private Label _lbTitle;

        private string _title;        
        public string Title
        {
            // A null title reads as an empty string, so the title label is still added, with no
            // text.
            get { return _title ?? string.Empty; }
            set { _title = value; }
        }

        private List<string> _contents;
        public List<string> Contents
        {
            // There is no setter; a null list from the constructor is replaced here with an empty
            // one, and the view then shows only the title.
            get { return _contents ?? (_contents = new List<string>()); }
        }

        public event EventHandler<string> OnClick;

        public MultiLabelLayout(string title, List<string> contents)
        {
            _title = title;
            _contents = contents;
            // Title and Contents are read only here, so changing them later does not alter the
            // children already added.
            InitView();
        }

        void InitView()
        {
            _lbTitle = new Label
            {
                Text = Title,
                TextColor = Color.FromRgb(68, 68, 68),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(3, 3, 5, 0)
            };
            this.Children.Add(_lbTitle);
            foreach (var item in Contents)
            {
                // Null entries get no label, so there can be fewer content labels than
                // Contents.Count.
                if (item == null)
                {
                    continue;
                }
                var lbcontent = new Label
                {
                    Text = item,
                    TextColor = Color.FromHex("1e90ff"),
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(3, 3, 5, 0)
                };
                RegisterClickEvent(lbcontent);
                this.Children.Add(lbcontent);
            }
        }

        private void RegisterClickEvent(Label label)
        {
            if (label == null)
            {
                return;
            }
            var tap = new TapGestureRecognizer();
            // OnClick is read when the tap happens, so handlers added after construction still
            // run; with no handler, the tap does nothing.
            tap.Tapped += ((s, e) => OnClick?.Invoke(label, label.Text));
            label.GestureRecognizers.Add(tap);
        }
    }
}
