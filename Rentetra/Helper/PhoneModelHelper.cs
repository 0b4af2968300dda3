/*
 * Identifies the phone maker from DeviceInfo and builds the guidance text for background refresh,
 * adding a maker-specific hint on Android.
 */
using System;
using Branenor.Portable.Res;
using Rentetra.Dependencies;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class PhoneModelHelper
    {
        public static PhoneModelType GetPhoneType()
        {
            var manufacturer = DeviceInfo.GetManufacturer();
            var type = PhoneModelType.Unknown;
            // The name is lower-cased before matching, so "Xiaomi" and "XIAOMI" both map to
            // XiaoMi. Makers outside these six stay Unknown, and a null manufacturer would throw
            // here.
            switch (manufacturer.ToLower())
            {
                case "xiaomi":
                    type = PhoneModelType.XiaoMi;
                    break;

                case "huawei":
                    type = PhoneModelType.HuaWei;
                    break;

                case "oppo":
                    type = PhoneModelType.Oppo;
                    break;

                case "vivo":
                    type = PhoneModelType.Vivo;
                    break;

                case "samsung":
                    type = PhoneModelType.SamSung;
                    break;

                case "meizu":
                    type = PhoneModelType.Meizu;
                    break;
            }

            return type;

        }

        public static string GetSettingGuideMsg()
        {
            var msg = AppResource.后台刷新耗电提示;
            // Other platforms get only the base message, with no appended hint.
            if (Device.RuntimePlatform == Device.Android)
            {
                switch (GetPhoneType())
                {
                    case PhoneModelType.XiaoMi:
                        msg = msg + "\n" + AppResource.小米开启后台权限提示;
                        break;

                    case PhoneModelType.HuaWei:
                        msg = msg + "\n" + AppResource.华为开启后台权限提示;
                        break;
                    case PhoneModelType.Oppo:
                        msg = msg + "\n" + AppResource.Oppo开启后台权限提示;
                        break;

                    case PhoneModelType.Vivo:
                        msg = msg + "\n" + AppResource.Vivo开启后台权限提示;
                        break;

                    // Samsung, Meizu and Unknown share this generic hint. For example, a Samsung
                    // phone on Android gets the base message, a newline, then
                    // AppResource.其他手机开启后台权限提示.
                    default:
                        msg = msg + "\n" + AppResource.其他手机开启后台权限提示;
                        break;
                }
            }

            return msg;
        }
    }
}
