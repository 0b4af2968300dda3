using Branenor.Portable.Helper;
using Xunit;

namespace Rentetra.Tests
{
    public class PagesTests
    {
        [Fact]
        public void ContactNamesSpellFromThePinyinTableWithTheSurnameReadingFirstOnly()
        {
            // 单 read as a surname (SHAN) only in first place; elsewhere its usual reading (DAN).
            Assert.Equal("SHANTIAN", HanziToPinyinHelper.GetPinyin("单田"));
            Assert.Equal("TIANDAN", HanziToPinyinHelper.GetPinyin("田单"));
            Assert.Equal("S", HanziToPinyinHelper.GetFirstPinyin("单田"));
            Assert.Equal("Z", HanziToPinyinHelper.GetFirstPinyin("张三"));
            Assert.Equal("Bob", HanziToPinyinHelper.GetPinyin("Bob"));
        }
    }
}
