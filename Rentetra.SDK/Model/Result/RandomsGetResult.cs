using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// 用户的随机数
    /// </summary>
    public class RandomsGetResult
    {
        /// <summary>
        /// 集合
        /// </summary>
        public List<RandomModel> Randoms { get; set; }
    }
    /// <summary>
    /// Random-number or upgrade record for an account; the meaning of deviceNo depends on Type.
    /// </summary>
    public class RandomModel
    {
        /// <summary>
        /// 邮箱
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 设备号（机器码）
        /// <remarks>当类型为升级时为设备号，类型升级类型时为随机数</remarks>
        /// </summary>
        public string deviceNo { get; set; }
        /// <summary>
        /// 类型
        /// <remarks>当为44时为升级类型，其他为密钥发布随机数类型</remarks>
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 条数
        /// </summary>
        public int Sum { get; set; }
    }
}
