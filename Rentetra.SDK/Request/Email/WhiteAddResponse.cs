/*
 * Reports in IsAddSuccess whether the whitelist entries were added.
 */
namespace Rentetra.SDK.Request.Email
{
    public class WhiteAddResponse : BaseResponse
    {
        public bool IsAddSuccess { set; get; }

    }
}
