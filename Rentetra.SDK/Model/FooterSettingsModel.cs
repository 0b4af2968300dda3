using System;
using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 签名档通用设置和样式设置
    /// </summary>
    public class FooterSettingsModel
    {
        /// <summary>
        /// 更改类型（通用设置和签名档设置）
        /// </summary>
        public FooterActionEnum Action { get; set; }
        /// <summary>
        /// 新邮件的签名文件数据
        /// </summary>
        public byte[] NewMailSign { get; set; }
        /// <summary>
        /// 回复邮件的签名档文件数据
        /// </summary>
        public byte[] ReMailSign { get; set; }
        /// <summary>
        /// 是否添加二维码
        /// </summary>
        public bool AddQR { get; set; }
        /// <summary>
        /// 是否自动发送公用签名档邮件
        /// </summary>
        public bool AutoSendNoticeMail { get; set; }
        /// <summary>
        /// 新邮件与回复邮件使用相同签名档
        /// </summary>
        public bool UseNewMailSameSign { get; set; }
        /// <summary>
        /// 保存时间，用于设置保证最后一次设置生效
        /// </summary>
        public DateTime SaveTime { get; set; }
    }
}
