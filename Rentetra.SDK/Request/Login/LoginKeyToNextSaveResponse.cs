/*
 * Reply to the login-key save, reporting in IsSaved whether the server stored it.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Login
{
    public class LoginKeyToNextSaveResponse : BaseResponse
    {
        /// <summary>
        /// 是否保存成功
        /// </summary>
        public bool IsSaved { get; set; }
    }
}
