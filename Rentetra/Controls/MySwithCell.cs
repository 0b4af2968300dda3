/*
 * Settings-style cell that pairs a label with a MySwitch. The switch reports changes through a
 * callback that updates On and raises OnChanged. The initial state is applied only after that
 * callback is wired.
 */
using System;

using Xamarin.Forms;
using Rentetra.Renderers;

namespace Rentetra.Controls
{
    public class MySwithCell : ViewCell
    {
        /// <summary>
        /// Text and On are copied from the constructor arguments. Setting Text later does not
        /// change the label, and setting On does not move the switch.
        /// </summary>
        public string Text { set; get; }
        public bool On { set; get; }

        private MySwitch swi;

        /// <summary>
        /// 定义标签和开关
        /// </summary>
        /// <param name="label">开关标签</param>
        /// <param name="on">开关状态</param>
        public MySwithCell(string label, bool on)
        {
            On = on;
            Text = label;
            var labelView = new Label()
            {
                Text = Text,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            swi = new MySwitch() {
                WidthRequest = 53,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            // Statechange is handed to the switch as its Stagechange callback.
            swi.Stagechange = new Action<bool>(Statechange);

            swi.on = on; //开关设定是放在stagechange声明之后，否则listener接收不到通知


            var labelAndSwitch = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                Children = { 
                    labelView,
                    swi
                }
            };

            View = labelAndSwitch;
        }


        /// <summary>
        /// This event is raised from Statechange with the new state, and the cell itself is the
        /// sender.
        /// </summary>
        public event EventHandler<ToggledEventArgs> OnChanged;
        void Statechange(bool isOn)
        {
            // On is updated before the event fires, so handlers that read On see the new value.
            On = isOn;
            if (OnChanged != null)
                OnChanged(this, new ToggledEventArgs(isOn));

        }

    }
}
