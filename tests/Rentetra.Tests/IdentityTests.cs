using System;
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Res;
using Rentetra.Identity.Helper;
using Rentetra.SDK.Model.Identity;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// The identity verification helpers (004 Identity) as the pages use them.
    /// </summary>
    public class IdentityTests
    {
        /// <summary>
        /// The four China-region entries lead the Chinese list, the English list is sorted by name,
        /// a lookup is by exact code, and only those four show their Chinese name.
        /// </summary>
        [Fact]
        public void CountryListAndDisplayNames()
        {
            var zh = IdentityCountryHelper.GetAllCountries(true);
            Assert.Equal(new[] { "CN", "HK", "MO", "TW" }, zh.Take(4).Select(c => c.CountryCode));
            var en = IdentityCountryHelper.GetAllCountries(false).Select(c => c.Name).ToList();
            Assert.Equal(en.OrderBy(n => n).ToList(), en);
            Assert.Null(IdentityCountryHelper.GetCountryInfo("cn"));
            Assert.Equal("中国", IdentityCountryHelper.GetChinaInfo().GetDisplayName(true));
            Assert.Equal("France", IdentityCountryHelper.GetCountryInfo("FR").GetDisplayName(true));
        }

        /// <summary>
        /// A personal application in "requesting" asks first for payment, then for the material.
        /// </summary>
        [Fact]
        public void PersonalRequestAsksForPaymentThenMaterial()
        {
            var info = new IdentityInfo { Level = 2, ApplicantInfo = new IdentityApplicant { Status = "requesting" } };
            var unpaid = new IdentityDetailHelper(info);
            Assert.Equal(AppResource.待支付, unpaid.GetV2StatusTip());
            Assert.Equal(AppResource.请支付, unpaid.GetV2StatusLink());

            info.IsPay = true;
            var paid = new IdentityDetailHelper(info);
            Assert.Equal(AppResource.待补充认证资料, paid.GetV2StatusTip());
            Assert.Equal(AppResource.请补充认证资料, paid.GetV2StatusLink());
        }

        /// <summary>
        /// A member of an organisation sees the staff status once the organisation application is
        /// closed, and an expired one as expired (both compared as ValidStatus.X.ToString() with the
        /// server's status); while it is open, only its applicant sees its real status, others
        /// "under review".
        /// </summary>
        [Fact]
        public void MemberViewOfAnOrganisation()
        {
            FormsHost.Host.Init();
            var info = new IdentityInfo
            {
                Level = 3,
                IsPay = true,
                OrgInfo = new IdentityOrg { Status = "Closed" },
                StaffInfo = new IdentityStaff { Status = "valid" }
            };
            var closed = new IdentityDetailHelper(info).GetV4HtmlString(false, true);
            Assert.Contains(AppResource.单位员工认证 + " (" + AppResource.已审核 + ")", closed);

            info.OrgInfo.Status = "rejected";
            Assert.Contains(AppResource.单位认证 + " (" + AppResource.审核中 + ")", new IdentityDetailHelper(info).GetV4HtmlString(false, true));
            info.OrgInfo.Status = "expired";
            Assert.Contains(AppResource.单位认证 + " (" + AppResource.已过期 + ")", new IdentityDetailHelper(info).GetV4HtmlString(false, true));
            info.OrgInfo.Status = "rejected";
            info.IsAdmin = true;
            Assert.Contains(AppResource.单位认证 + " (" + AppResource.已驳回 + ")", new IdentityDetailHelper(info).GetV4HtmlString(false, true));
        }
    }

    /// <summary>
    /// The free offers of identity verification, kept in the database.
    /// </summary>
    [Collection("Database")]
    public class IdentityFreeTests : IDisposable
    {
        public void Dispose()
        {
            CommonHelpersTests.ForgetSharedBlls();
        }

        /// <summary>
        /// An offer is prompted once per account: the first sight records it, later ones find it.
        /// </summary>
        [Fact]
        public void EachFreeOfferIsPromptedOnce()
        {
            CommonHelpersTests.InitApp();
            var offer = new IdentityGetResult { FreeID = "free-1", Levels = new List<FreeLevel> { new FreeLevel { Level = 2, Year = 1 } } };

            Assert.False(IdentityFreeHelper.HasExist("ann@mail.example.com", offer));
            Assert.True(IdentityFreeHelper.HasExist("ann@mail.example.com", offer));
            Assert.False(IdentityFreeHelper.HasExist("bob@mail.example.com", offer));
        }
    }
}
