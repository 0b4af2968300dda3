/*
 * Parameterless exception type that signals, by its type alone, that the server side is disabled.
 */
using Rentetra.SDK.Enum;
using System;

namespace Rentetra.SDK
{
    /// <summary>
    /// 服务端停用异常
    /// </summary>
    public class ApiServerDisableException : Exception
    {
        public ApiServerDisableException() : base()
        {
        }
    }
}
