using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 群信息
    /// </summary>
    [Serializable]
    public class GroupInfoModel
    {
        /// <summary>
        /// 群组ID，用于统计群的唯一性
        /// </summary>
        public string _id { get; set; }
        /// <summary>
        /// 创建者给群取名称
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 群创建者邮箱账户
        /// </summary>
        public string GroupCreateMailAccount { get; set; }
        /// <summary>
        /// 群创建时间
        /// </summary>
        public DateTime GroupCreateTime { get; set; }
        /// <summary>
        /// 全局更新标志，记录群信息版本
        /// <remarks>群创建部分基础信息是由创建者创建PKI群生成，基本信息为客户端创建，群修改信息存放到服务器端，
        /// 客户端与服务器协商修改，本属性记录记录协商节点，每次客户更改规则时，在原有的基础上加其加上应用程序版本号；
        /// 当服务器端更改规则时，需加上服务器的最小版本号432</remarks>
        /// </summary>
        public int GroupVersion { get; set; }
    }
}
