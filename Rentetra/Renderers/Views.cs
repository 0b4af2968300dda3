using System;
using Xamarin.Forms;

namespace Rentetra.Renderers
{
    /// <summary>
    /// Image drawn as a circle on the phone.
    /// </summary>
    public class ImageCircle : Image
    {
    }

    /// <summary>
    /// TableView whose renderer hid the section headers.
    /// </summary>
    public class CustomTableView : TableView
    {
    }

    /// <summary>
    /// Button whose text wraps over several lines.
    /// </summary>
    public class ButtonWordWrap : Button
    {
    }

    /// <summary>
    /// The Android switch: on holds the state, Stagechange is told each change.
    /// </summary>
    public class MySwitch : Switch
    {
        public MySwitch()
        {
            Toggled += (s, e) => Stagechange?.Invoke(e.Value);
        }

        public bool on
        {
            get { return IsToggled; }
            set { IsToggled = value; }
        }

        public Action<bool> Stagechange { get; set; }
    }
}
