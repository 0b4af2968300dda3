using System.Linq;
using Branenor.Server.Common;
using Newtonsoft.Json;

namespace Branenor.Server.PKI
{
    /// <summary>
    /// PKI服务器(VS系统)通讯
    /// </summary>
    public class PKIService
    {
        /// <summary>
        /// 向VS系统备案: posts the account's key and kid to the PKI server chosen by
        /// Runtime.UsePkiAddress; null with errmsg set when the call fails.
        /// </summary>
        public static PKIRecord GoToPKIForRecord(string mailAccount, string key, string kid, out string errmsg)
        {
            errmsg = string.Empty;
            var servers = ApiServerPath.GetServers(Client.PKIServerPath1, Client.PKIServerPath2);
            var server = servers.ElementAtOrDefault(Runtime.UsePkiAddress - 1) ?? servers.First();
            var request = new PKIRequest { email = mailAccount, key = key, kid = kid };
            var result = new HttpClientHelper().PostToPKI(server.ServerPath + "/record", request, ref errmsg);
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<PKIRecord>(result);
        }
    }

    /// <summary>
    /// 备案请求
    /// </summary>
    public class PKIRequest
    {
        public string email { get; set; }
        public string key { get; set; }
        public string kid { get; set; }
    }

    /// <summary>
    /// 备案结果: status "0" is success.
    /// </summary>
    public class PKIRecord
    {
        public string status { get; set; }
        public string v_random { get; set; }
        public string pin { get; set; }
    }
}
