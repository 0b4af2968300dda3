/*
 * Query for signing orders by sort mode, count and search time.
 */
namespace Rentetra.SDK.Model.RequestModel.Sign
{
    public class SignOrdersGet
    {
        public int SortMode { get; set; }

        public int Sum { get; set; }

        public string SearchTime { get; set; }
    }
}
