namespace Rentetra.SDK
{
    /// <summary>
    /// Api 异常返回类
    /// </summary>
    public class ExceptionResponse : BaseResponse
    {
    }
}
