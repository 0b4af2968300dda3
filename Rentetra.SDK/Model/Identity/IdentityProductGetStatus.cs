/*
 * Product fetch outcome: zero is success, 1 is failure and 2 is an empty result.
 */
namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 获取产品结果类型
    /// </summary>
    public enum IdentityProductGetStatus
    {
        Success = 0,
        Failed = 1,
        Empty = 2
    }
}
