/*
 * Wraps a nested PaymentResult enum in an otherwise empty class, so callers write
 * PaymentResultEnum.PaymentResult.
 */
using Xamarin.Forms;

namespace Rentetra.Identity.Enums
{
    public class PaymentResultEnum
    {
        public PaymentResultEnum()
        {
        }
        public enum PaymentResult
        {
            Success,
            Failed,
            Orderpaid,
            Unknown,
            NoAPP,//未安裝支付宝app
        };
    }
}
