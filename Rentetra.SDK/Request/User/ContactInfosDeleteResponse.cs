/*
 * Reply to the contact deletion, carrying only the base response fields.
 */
namespace Rentetra.SDK.Request.User
{
    public class ContactInfosDeleteResponse : BaseResponse
    {
    }
}
