/*
 * Request for the User/SaveLoginKeyToNext service on the Login controller. It carries a login key,
 * a target type, page parameters and a LoginKeyAction value.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Login
{
    public class LoginKeyToNextSaveRequest : BaseRequest<LoginKeyToNextSaveResponse>
    {
        public LoginKeyToNextSaveRequest() : base("Login", "SaveLoginKeyToNext")
        {
        }

        /// <summary>
        /// 登录执行标识Key
        /// </summary>
        public string LoginKey { get; set; }

        /// <summary>
        /// 后续需要跳转的类型
        /// </summary>
        public string GoToType { get; set; }

        /// <summary>
        /// 跳转时需要向客户端传递的信息
        /// </summary>
        public string PageParameters { get; set; }

        /// <summary>
        /// 标识行为
        /// </summary>
        public LoginKeyAction LoginKeyAction { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            // The shared random check runs first, so a request lacking both the random value and
            // LoginKey reports the random error. LoginKey must then be a non-empty string.
            base.Validate();
            Validator.Required(nameof(LoginKey), LoginKey);
        }
    }
}
