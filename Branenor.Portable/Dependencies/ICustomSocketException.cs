using Branenor.Portable.Model;
using System;
using System.Collections.Generic;

namespace Branenor.Portable.Dependencies
{
    /// <summary>
    /// CustomSocketException
    /// </summary>
    public interface ICustomSocketException
    {
        /// <summary>
        /// 得到对应的Code 错误码
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        ExceptionInfo GetException(Func<List<MailFolderInfo>> func, ref List<MailFolderInfo> folderList);
    }
}
