/*
 * Order submit outcomes valued 0 to 4, where zero, the default, is Success.
 */
namespace Rentetra.SDK.Model
{
    public enum SubmitOrderResultEnum
    {
        Success=0,
        Failed =1,
        Orderpaid =2,
        Unknown =3,
        RepeatPayment =4
    }
}
