/*
 * Deserialization target for the Google user-info response: each property binds to the snake-case
 * JSON name in its attribute, and verified_email binds as a bool.
 */
using Newtonsoft.Json;

namespace Branenor.Portable.OAuth.Google
{
    /// <summary>
    /// JsonObject with no member mode keeps Newtonsoft's default opt-out binding, so the
    /// JsonProperty attributes only rename members.
    /// </summary>
    [JsonObject]
    public class GoogleOAuthUser : BaseOAuthUser
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("verified_email")]
        public bool VerifiedEmail { get; set; }

        [JsonProperty("given_name")]
        public string GivenName { get; set; }

        [JsonProperty("family_name")]
        public string FamilyName { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("picture")]
        public string Picture { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }
    }
}
