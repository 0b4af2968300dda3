/*
 * Order counters: created, waiting on me, waiting on others, and signed.
 */
namespace Rentetra.SDK.Model.Result.Sign
{
    public class SignOrderCountGetResult
    {
        public int CreateSum { get; set; }

        public int WaitMeSum { get; set; }

        public int WaitOhterSum { get; set; }

        public int SignedSum { get; set; }
    }
}
