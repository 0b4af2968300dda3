/*
 * Returns one client entry plus a list of servers. Each server entry has a name, hours, a master
 * flag and a path, but no device number or email.
 */
using Rentetra.SDK.Model;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Server
{
    public class ClientLocalGetResponse : BaseResponse
    {
        public ClientLocalModel ClientLocal { set; get; }
        /// <summary>
        /// 服务器列表
        /// </summary>
        public IList<ClientLocalServerModel> ClientLocalServers { set; get; }
    }
}
