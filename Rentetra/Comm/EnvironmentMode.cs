namespace Rentetra.Comm
{
    /// <summary>
    /// Selects the server environment; Live is the first member, so it is the default value.
    /// </summary>
    public enum EnvironmentMode
    {
        //正式环境
        Live,
        Test, //测试环境
        Dev, //开发环境
    }
}
