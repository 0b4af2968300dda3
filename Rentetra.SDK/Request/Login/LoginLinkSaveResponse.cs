/*
 * Reply carrying the client page flag string returned by the page-flag service.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Login
{
    public class LoginLinkSaveResponse : BaseResponse
    {
        /// <summary>
        /// 客户端页面标记
        /// </summary>
        public string ClientPageFlag { get; set; }
    }
}
