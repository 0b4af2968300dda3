using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.CustomSocketExceptionPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ICustomSocketException of this machine: runs the call and, when it throws, reports the socket error
    /// code found in the exception or its inner exceptions (SocketError when there is none).
    /// </summary>
    public class CustomSocketExceptionPlatform : ICustomSocketException
    {
        public ExceptionInfo GetException(Func<List<MailFolderInfo>> func, ref List<MailFolderInfo> folderList)
        {
            try
            {
                folderList = func();
                return null;
            }
            catch (Exception ex)
            {
                var inner = ex;
                while (inner != null && !(inner is SocketException))
                {
                    inner = inner.InnerException;
                }
                var socketException = inner as SocketException;
                return new ExceptionInfo
                {
                    ErrorCode = socketException?.ErrorCode ?? ex.HResult,
                    Message = ex.Message,
                    SocketErrorCode = socketException == null ? CustomSocketError.SocketError : (CustomSocketError)socketException.SocketErrorCode
                };
            }
        }
    }
}
