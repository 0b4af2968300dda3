/*
 * Create result: a status plus the new order's ID and number.
 */
namespace Rentetra.SDK.Model.Result.Sign
{
    public class SignOrderCreateResult
    {
        public int Status { get; set; }

        public string OrderId { get; set; }

        public string OrderNumber { get; set; }
    }
}
