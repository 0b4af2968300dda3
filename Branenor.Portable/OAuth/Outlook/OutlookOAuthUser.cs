using Newtonsoft.Json;

namespace Branenor.Portable.OAuth.Outlook
{
    /// <summary>
    /// Fields of the Microsoft user profile JSON that the login page reads.
    /// </summary>
    [JsonObject]
    public class OutlookOAuthUser : BaseOAuthUser
    {
        [JsonProperty("displayName")]
        public string Name { get; set; }

        [JsonProperty("mail")]
        public string Email { get; set; }
    }
}
