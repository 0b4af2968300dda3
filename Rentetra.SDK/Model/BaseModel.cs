using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 本地实体基础类
    /// </summary>
    [Serializable]
    public class BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
