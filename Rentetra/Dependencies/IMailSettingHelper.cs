using System.Collections.Generic;
using System.Text;
using Rentetra.Helper;

namespace Rentetra.Dependencies
{
    /// <summary>
    /// Mail setting helper.
    /// </summary>
    public interface IMailSettingHelper
    {
        /// <summary>
        /// Gets the exchage version.
        /// </summary>
        /// <returns>The exchage version.</returns>
        /// <param name="email">Email.</param>
        /// <param name="password">Password.</param>
        /// <param name="url">URL.</param>
        string GetExchageVersion(DNSLocal local, string email, string password, string url, StringBuilder logs);

        /// <summary>
        /// Get auto discover by ews.
        /// </summary>
        /// <returns>The autodiscover.</returns>
        /// <param name="email">Email address.</param>
        /// <param name="password">Password.</param>
        /// <param name="exchangeVersion">Exchange version.</param>
		IList<XmlHelper.Protocol> GetAutodiscover(DNSLocal local, string email, string password, ref string exchangeVersion, StringBuilder logs);

		/// <summary>
		/// 通过域名获取 autodiscover 发现信息
		/// </summary>
        IList<XmlHelper.Protocol> GetAutodiscover(DNSLocal local, string email, string password, ref string queryUrl, ref string queryType);

        /// <summary>
		/// Get auto discover by autoconfig.
		/// </summary>
		/// <returns>The autoconfig.</returns>
		/// <param name="email">Email.</param>
		/// <param name="password">Password.</param>
		XmlHelper.MailAutoConfig GetAutoconfig(DNSLocal local, string email, string password, StringBuilder logs);
    }
}
