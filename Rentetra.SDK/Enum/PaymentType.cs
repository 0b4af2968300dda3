/*
 * Payment methods are valued 0 to 6, so the default zero is WeiXin while Undefind is 6.
 */
using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 支付方式
    /// </summary>
    public enum PaymentType
    {
        WeiXin = 0,
        Stripe = 1,
        Paypal=2,
        Alipay =3,
        AppleInAppPurchase=4,
        AppleInAppPurchaseSave=5,
        Undefind =6
    }
}
