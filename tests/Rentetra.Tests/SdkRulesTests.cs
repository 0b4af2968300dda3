/*
 * Checks SDK rules that need no server: the length and digits of Client's random numbers, how a
 * request builds ServicePath from Controller and Action, and that Validate passes a
 * RandomGetRequest but refuses another request that lacks Random. It also checks Validator's
 * email, required and list checks.
 */
using System.Linq;
using Rentetra.SDK;
using Rentetra.SDK.Request.RequestRandom;
using Xunit;

namespace Rentetra.Tests
{
    public class SdkRulesTests
    {
        [Fact]
        public void GetRandomHasTheAskedLength()
        {
            // The length is counted on the value's text form from ToString.
            Assert.Equal(18, Client.GetRandom(18).ToString().Length);
        }

        [Fact]
        public void GetRandom48HasAnEightAndNoFour()
        {
            // Fifty draws are made because one random value could meet a digit rule by chance.
            for (int i = 0; i < 50; i++)
            {
                var s = Client.GetRandom48(10).ToString();
                Assert.Contains('8', s);
                Assert.DoesNotContain('4', s);
            }
        }

        [Fact]
        public void ServicePathDropsTheControllerSuffix()
        {
            var request = new RandomGetRequest();
            Assert.DoesNotContain("Controller", request.ServicePath);
            // The "Controller" suffix is removed and the action is appended after a slash.
            Assert.Equal(request.Controller.Replace("Controller", "") + "/" + request.Action, request.ServicePath);
        }

        [Fact]
        public void RequestWithoutRandomIsRefusedButRandomRequestIsNot()
        {
            // There is no assertion here, so the test fails only if Validate throws for a
            // RandomGetRequest that has a RequestID.
            new RandomGetRequest { RequestID = "device-1" }.Validate();
            var other = new Rentetra.SDK.Request.Email.BlackGetRequest();
            var e = Assert.Throws<ApiException>(() => other.Validate());
            // The message must name Random, which ties the refusal to that missing value.
            Assert.Contains("Random", e.Message);
        }

        [Theory]
        [InlineData("user@example.com", true)]
        [InlineData("user.example.com", false)]
        public void ValidatorIsEmail(string value, bool expected)
        {
            Assert.Equal(expected, Validator.IsEmail(value));
        }

        [Fact]
        public void ValidatorRequiredThrowsOnMissingValue()
        {
            var e = Assert.Throws<ApiException>(() => Validator.Required("Email", null));
            Assert.Contains("Email", e.Message);
        }

        [Fact]
        public void ValidatorMatchArraySkipsAnUnsetValueAndRefusesOneNotListed()
        {
            // A null value is skipped, while "c" is checked against the list and refused.
            Validator.MatchArray("Type", null, new[] { "a", "b" });
            Assert.Throws<ApiException>(() => Validator.MatchArray("Type", "c", new[] { "a", "b" }));
        }
    }
}
