/*
 * Reports in IsAddSuccess whether the blacklist entries were added.
 */
namespace Rentetra.SDK.Request.Email
{
    public class BlackAddResponse : BaseResponse
    {
        public bool IsAddSuccess { get; set; }

    }
}
