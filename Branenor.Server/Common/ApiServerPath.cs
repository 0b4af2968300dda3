/*
 * Builds the ordered API server list from the addresses the caller passes, unless the environment
 * variable named by ApiServersVariable holds a list, which then replaces them entirely. Each
 * address becomes a model named by its position, and the first one is marked master.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetra.SDK.Model;

namespace Branenor.Server.Common
{
    /// <summary>
    /// 服务器地址
    /// </summary>
    public static class ApiServerPath
    {
        /// <summary>
        /// 启动程序的设置：逗号分隔的Api服务器地址，设置后取代代码中的地址
        /// </summary>
        public const string ApiServersVariable = "RENTETRA_API_SERVERS";
        /// <summary>
        /// 中文更新地址
        /// </summary>
        public static string ZhUpdateAddress = "http://www.product.example/update/zh";
        /// <summary>
        /// 英文更新地址
        /// </summary>
        public static string EnUpdateAddress = "http://www.product.example/update/en";

        /// <summary>
        /// 服务器列表，按先后次序；名称 Server1、Server2... 让Api与CDN地址按名称对应
        /// </summary>
        public static List<ClientLocalServerModel> GetServers(params string[] serverPaths)
        {
            // The variable is read on every call, so a change takes effect the next time a list is
            // built.
            var setting = Environment.GetEnvironmentVariable(ApiServersVariable);
            if (!string.IsNullOrWhiteSpace(setting))
            {
                // Commas and semicolons both split, and empty pieces are dropped, so "a,,b;" gives
                // two servers.
                serverPaths = setting.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            // Index 0 becomes "Server1" and the master. Spaces are trimmed before trailing slashes
            // are removed, so " h:5080/ " becomes "h:5080".
            return serverPaths.Select((path, i) => new ClientLocalServerModel
            {
                Name = "Server" + (i + 1),
                IsMaster = i == 0,
                ServerPath = path.Trim().TrimEnd('/')
            }).ToList();
        }
    }
}
