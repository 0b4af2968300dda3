using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 管理证书吊销的状态值
    /// </summary>
    public enum RevokeCertStatus
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        Success = 0,

        /// <summary>
        /// 指定的 KeyId 并不存在
        /// </summary>
        KeyIdNotExist = -1
    }
}
