/*
 * Log query result: an integer status and its content string.
 */
namespace Rentetra.SDK.Model.Result.Sign
{
    public class SignLogsGetResult
    {
        public int Status { get; set; }
        public string Content { get; set; }
    }
}
