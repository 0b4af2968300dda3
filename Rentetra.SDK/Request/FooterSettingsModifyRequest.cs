/*
 * Request for the User/FooterSettingsModify service carrying a footer settings model; the base
 * random check is its only validation.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    public class FooterSettingsModifyRequest : BaseRequest<FooterSettingsModifyResponse>
    {
        public FooterSettingsModifyRequest() : base("User", "FooterSettingsModify")
        {
        }

        /// <summary>
        /// 页脚Model
        /// </summary>
        public Model.FooterSettingsModel model { get; set; }
    }
}
