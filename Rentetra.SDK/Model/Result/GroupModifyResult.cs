namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// 安全组群修改返回结果模型
    /// </summary>
    public class GroupModifyResult
    {
    }
}
