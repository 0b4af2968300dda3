using System;
using Xamarin.Forms;

namespace Rentetra.Renderers
{
    /// <summary>
    /// Entry whose border the renderer hid on request.
    /// </summary>
    public class MyEntry : Entry
    {
        public static readonly BindableProperty HasBorderProperty =
            BindableProperty.Create(nameof(HasBorder), typeof(bool), typeof(MyEntry), true);

        public bool HasBorder
        {
            get { return (bool)GetValue(HasBorderProperty); }
            set { SetValue(HasBorderProperty, value); }
        }
    }

    /// <summary>
    /// Password entry of the popup dialogs.
    /// </summary>
    public class CustomEntry : Entry
    {
    }

    /// <summary>
    /// Search entry with round corners.
    /// </summary>
    public class MyRoundRadiusEntry : Entry
    {
    }

    /// <summary>
    /// Search bar; EvaluateAction is set by whoever shows it and is run before the text is read.
    /// </summary>
    public class CustomSearchBar : SearchBar
    {
        public Action EvaluateAction { get; set; }
    }

    /// <summary>
    /// Editor with a placeholder and a length limit.
    /// </summary>
    public class MyEditor : Editor
    {
        public static readonly BindableProperty HasBorderProperty =
            BindableProperty.Create(nameof(HasBorder), typeof(bool), typeof(MyEditor), true);

        public MyEditor()
        {
        }

        public MyEditor(string placeholder, int maxLength, bool isAutoSize, bool hasBorder)
        {
            Placeholder = placeholder;
            MaxLength = maxLength;
            AutoSize = isAutoSize ? EditorAutoSizeOption.TextChanges : EditorAutoSizeOption.Disabled;
            HasBorder = hasBorder;
        }

        public bool HasBorder
        {
            get { return (bool)GetValue(HasBorderProperty); }
            set { SetValue(HasBorderProperty, value); }
        }
    }
}
