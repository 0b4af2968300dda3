/*
 * Builds the primary and CDN server lists once, in the static constructor, and takes the first
 * primary entry as the default server; the API counts as usable only if that list has entries.
 */
using System.Linq;
using Rentetra.SDK.Model;

namespace Branenor.Server.Common
{
    /// <summary>
    /// 客户端环境变量: 服务器列表与Http工具
    /// </summary>
    public partial class Client
    {
        /// <summary>
        /// Http请求工具，Execute 与 GetHttpClient 经它发送
        /// </summary>
        static IHttpClientHelper HttpClientHelper = new HttpClientHelper();

        /// <summary>
        /// 服务器列表取自 ApiServerPath（启动程序的设置可把它指向本机）
        /// </summary>
        static Client()
        {
            ApiServers = ApiServerPath.GetServers(ServerPath1, ServerPath2);
            ApiServersCDN = ApiServerPath.GetServers(ServerPath1CDN, ServerPath2CDN);
            ApiServerDefault = ApiServers.FirstOrDefault();
            // When this is false, Execute returns default(T) without sending anything.
            IsSafedApiServer = ApiServers.Count > 0;
        }
    }
}
