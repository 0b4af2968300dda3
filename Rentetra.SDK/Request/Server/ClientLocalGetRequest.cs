
/*
 * Sends a device number, the total online hours and a flag for whether a master server can be
 * assigned to "Server" and "GetClientLocal". The reply is a ClientLocalGetResponse, and only the
 * base validation runs.
 */
namespace Rentetra.SDK.Request.Server
{
    public class ClientLocalGetRequest : BaseRequest<ClientLocalGetResponse>
    {
        public ClientLocalGetRequest() : base("Server", "GetClientLocal")
        {
        }
        /// <summary>
        /// 客户端在线的总时长
        /// </summary>
        public double TotalHours { set; get; }

        public string DeviceNo { set; get; }
        /// <summary>
        /// 是否有可以分配的主服务器
        /// </summary>
        public bool HasClientLocalServer { set; get; }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
