/*
 * Reply to the footer change, adding a status number and the footer settings model to the base
 * fields.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    public class FooterSettingsModifyResponse : BaseResponse
    {
        /// <summary>
        /// 运行状态
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 页脚Model
        /// </summary>
        public Model.FooterSettingsModel result { get; set; }
    }
}
