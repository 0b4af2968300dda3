using Rentetra.SDK.Enum;
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// ActionType and EmailType are plain ints coded as in the lists below, not enums.
    /// </summary>
    public class ClientUsedCountItem
    {
        /*
        1、压缩解压
        2、邮件加密
        3、拍摄证件照
        4、电子签名
        5、合并PDF
        6、电子证照校验
        7、验证身份
        8、打印sd卡
        9、电子签章
        */
        public int ActionType { get; set; }

        /*
        1、自动登录
        2、多开账号
        3、账号切换
        4、退出账号
        */
        public int EmailType { get; set; }
        /// <summary>
        /// 使用次数
        /// </summary>
        public Int64 Count { get; set; }

        /// <summary>
        /// ActionTime records when the counted use took place.
        /// </summary>
        public DateTime ActionTime { get; set; }
    }
}
