/*
 * Kinds of uploaded picture or document, valued 0 to 14. Each Description attribute holds the
 * display text. The extra names after a value on the same line alias that value, so they compare
 * equal to it.
 */
using System.ComponentModel;

namespace Rentetra.SDK.Enum
{
    public enum PicType
    {
        [Description("个人证件(正)")]
        GeRenZhengJianZheng = 0,
        Num1 = GeRenZhengJianZheng,
        [Description("个人证件(反)")]
        GeRenZhengJianFan = 1,
        Num2 = GeRenZhengJianFan,
        [Description("公司营业执照")]
        GongSiYingYeZhiZhao = 2,
        /// <summary>
        /// Both names here map to 2, the company business licence value.
        /// </summary>
        CaptureBizFile = GongSiYingYeZhiZhao, 联合校验请求发往路由服务器图 = GongSiYingYeZhiZhao,
        [Description("其他材料")]
        ShuiDianFei = 3,
        [Description("活体认证照片")]
        HuoTiRenZhengZhaoPian = 4,
        Face = HuoTiRenZhengZhaoPian, Liveness = HuoTiRenZhengZhaoPian, CERTIFICATE4 = HuoTiRenZhengZhaoPian, 人像照片 = HuoTiRenZhengZhaoPian,
        [Description("单位授权书")]
        ShouQuanShu = 5,
        [Description("删除账户授权书")]
        ApplyDeleteShouQuanShu = 6,
        [Description("高管职位证明书")]
        PositionProofDoc = 7,
        /// <summary>
        /// Values 8 to 10 have no Description attribute.
        /// </summary>
        BusinessWebsiteVerification = 8,
        OrganizationCodeCertificate = 9,
        Other=10,
        /// <summary>
        /// Uses the same Description text as value 5, so the text alone cannot tell 5 from 11.
        /// </summary>
        [Description("单位授权书")]
        OrgShouQuanShu = 11,
        LetterOfAttorneyOfOrg = OrgShouQuanShu,
        [Description("身份证证明")]
        StaffZhengJian = 12,
        CaptureCertFile = StaffZhengJian, CredentialsPic = StaffZhengJian,
        [Description("员工清单授权书")]
        StaffShouQuanShu=13,
        LetterOfAttorney = StaffShouQuanShu,
        [Description("协议书")]
        Agreement=14,
    }
}
