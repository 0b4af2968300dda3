using System.ComponentModel;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// Descriptions give display text; member names and descriptions differ, as ShuiDianFei shows
    /// "其他材料".
    /// </summary>
    public enum PicType
    {
        [Description("个人证件(正)")]
        GeRenZhengJianZheng = 0,
        [Description("个人证件(反)")]
        GeRenZhengJianFan = 1,
        [Description("公司营业执照")]
        GongSiYingYeZhiZhao = 2,
        [Description("其他材料")]
        ShuiDianFei = 3,
        [Description("活体认证照片")]
        HuoTiRenZhengZhaoPian = 4,
        [Description("单位授权书")]
        ShouQuanShu = 5,
        [Description("删除账户授权书")]
        ApplyDeleteShouQuanShu = 6,
        [Description("高管职位证明书")]
        PositionProofDoc = 7,
        /// <summary>
        /// Members 8 to 10 carry no Description attribute, so lookups of the description get
        /// nothing for them.
        /// </summary>
        BusinessWebsiteVerification = 8,
        OrganizationCodeCertificate = 9,
        Other=10,
        /// <summary>
        /// Same description as ShouQuanShu (5); the text does not tell the two apart.
        /// </summary>
        [Description("单位授权书")]
        OrgShouQuanShu = 11,
        [Description("身份证证明")]
        StaffZhengJian = 12,
        [Description("员工清单授权书")]
        StaffShouQuanShu=13,
        [Description("协议书")]
        Agreement=14,
        Num1 = GeRenZhengJianZheng,
        Num2 = GeRenZhengJianFan,
        CaptureBizFile = GongSiYingYeZhiZhao,
        Face = HuoTiRenZhengZhaoPian,
        Liveness = HuoTiRenZhengZhaoPian,
        人像照片 = HuoTiRenZhengZhaoPian,
        LetterOfAttorney = ShouQuanShu,
        LetterOfAttorneyOfOrg = OrgShouQuanShu,
        CredentialsPic = StaffZhengJian,
        CaptureCertFile = 15,
        CERTIFICATE4 = 16,
        联合校验请求发往路由服务器图 = 17,
    }
}
