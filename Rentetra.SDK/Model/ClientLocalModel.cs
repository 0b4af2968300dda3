namespace Rentetra.SDK.Model
{
    /// <summary>
    ///  客户端服务器比较
    /// </summary>
    public class ClientLocalModel
    {
        /// <summary>
        /// 服务机名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 设备号
        /// </summary>
        public string DeviceNo { set; get; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { set; get; }

        /// <summary>
        /// 在线总时长
        /// </summary>
        public double TotalHours { set; get; }

        /// <summary>
        /// 是否主服务器，不是主服务器就是备用服务器
        /// </summary>
        public bool IsMaster { set; get; }

        /// <summary>
        /// 说明
        /// </summary>
        public string ServerPath { set; get; }
    }
}
