namespace Branenor.Portable.PKI
{
    /// <summary>
    /// Which kind of certificate check to run; the numeric values are fixed.
    /// </summary>
    public enum CheckType
    {
        /// <summary>
        /// 全部验证
        /// </summary>
        CheckClient = 0,

        /// <summary>
        /// 验证SSL
        /// </summary>
        CheckSSL = 1,

        /// <summary>
        /// 验证签名代码
        /// </summary>
        CheckCodeSign = 2

    }
}
