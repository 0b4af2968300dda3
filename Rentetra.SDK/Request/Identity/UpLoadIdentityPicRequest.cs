/*
 * Uploads an identity picture as "Identity" and "UpLoadIdentityPic" under an ApplyID, with an
 * IsOver flag. None of these fields is checked beyond the base validation.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Identity
{
    public class UpLoadIdentityPicRequest : BaseRequest<UpLoadIdentityPicResponse>
    {
        public UpLoadIdentityPicRequest() : base("Identity", "UpLoadIdentityPic")
        {
        }

        public string ApplyID { get; set; }

        public bool IsOver { get; set; }

        public PicModel IdentityPicModel { get; set; }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
