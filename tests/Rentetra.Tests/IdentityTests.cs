using System.Linq;
using Rentetra.Identity.Helper;
using Rentetra.SDK.Enum.Identity;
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
    }
}
