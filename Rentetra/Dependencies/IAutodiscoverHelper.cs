using System.Collections.Generic;
using System.Text;

using Rentetra.Helper;

namespace Rentetra.Dependencies
{
    /// <summary>
    /// Autodiscover helper.
    /// </summary>
    public interface IAutodiscoverHelper
    {
        /// <summary>
        /// Get mail auto discover.
        /// </summary>
        /// <param name="email">Email address.</param>
        /// <param name="logs">Request log.</param>
        IList<XmlHelper.Protocol> GetAutoDiscover(string email, StringBuilder logs);
    }
}
