using System;
using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 设备类型（移动端）
    /// </summary>
    public class DeviceModel
    {
        /// <summary>
        /// 移动端名称　如：张三的iphone
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 品牌 如：apple
        /// </summary>
        public string Brand { get; set; }
        /// <summary>
        /// 型号 如：iphone6s
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// 设备编号(机器码)
        /// <remarks>用于标识设备的身份，防止用户间的重复,需传匿名化加密后的
        /// （原始值使用MD5Helper.StringEncrypt(DeviceNo),后（AesHelper.EncryptString(DeviceNo, "", "&lt;AES_KEY&gt;"））</remarks>
        /// </summary>
        public string DeviceNo { get; set; }
        /// <summary>
        /// 平台 如：ios/ android
        /// </summary>
        public Rentetra.SDK.Enum.Platform Platform { get; set; }
        /// <summary>
        /// 语言:
        /// <remarks>当值为1时，表示汉语，值为0时表示为英语</remarks>
        /// </summary>
        public int Language { get; set; }
    }
}
