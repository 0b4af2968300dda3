using System;
namespace Rentetra.Dependencies
{
    /// <summary>
    /// Http client.
    /// </summary>
    public interface IHttpUtil
    {
        /// <summary>
        /// Http Post.
        /// </summary>
        /// <param name="Url">URL.</param>
        /// <param name="postDataStr">Post parameters.</param>
        string HttpPost(String Url, String postDataStr);

        /// <summary>
        /// Http Get.
        /// </summary>
        /// <param name="Url">URL.</param>
        /// <param name="postDataStr">Post parameters.</param>
        String HttpGet(String Url, String postDataStr);
    }
}
