/*
 * Reply reporting in IsSaved whether the usage counts were stored.
 */
namespace Rentetra.SDK.Request.User
{
    public class ClientUsedCountResponse : BaseResponse
    {
        public bool IsSaved { get; set; }
    }
}
