/*
 * Returns per-platform delay lengths in milliseconds, working each out from Device.RuntimePlatform
 * on first use and caching it in a static field.
 */
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class DelayHelper
    {
        /// <summary>
        /// 0 marks a value not yet worked out. On a platform other than iOS, Android or UWP the
        /// switch sets nothing, so 0 is returned and the switch runs again on every call.
        /// </summary>
        static int _millisecond = 0;
        static int _millisecondForAdd = 0;
        public static int GetDelayTime()
        {
            if (_millisecond != 0)
                return _millisecond;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    _millisecond = 10;
                    break;
                case Device.Android:
                    _millisecond = 300;
                    break;
                case Device.UWP:
                    _millisecond = 30;
                    break;
            }
            return _millisecond;
        }

        /// <summary>
        /// Same caching as GetDelayTime, with its own field and a shorter Android value of 50
        /// instead of 300.
        /// </summary>
        public static int GetDelayTimeForAdd()
        {
            if (_millisecondForAdd != 0)
                return _millisecondForAdd;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    _millisecondForAdd = 10;
                    break;
                case Device.Android:
                    _millisecondForAdd = 50;
                    break;
                case Device.UWP:
                    _millisecondForAdd = 30;
                    break;
            }
            return _millisecondForAdd;
        }
    }
}
