/*
 * Sign result: an integer status and the sign data string.
 */
namespace Rentetra.SDK.Model.Result.Sign
{
    /// <summary>
    /// 文件签名返回结果
    /// </summary>
    public class PDFSignResult
    {
        public int Status { get; set; }

        public string SignData { get; set; }
    }
}
