/*
 * Request pairing an order ID with a Doc string for that order.
 */
namespace Rentetra.SDK.Model.RequestModel.Sign
{
    public class SignOrderUpdate
    {
        public string OrderId { get; set; }

        public string Doc { get; set; }
    }
}
