/*
 * Carries a failure's error code and message as separate values, alongside the combined
 * Exception.Message text, so callers can branch on ErrorCode, ErrorMsg or ErrorCodeEnum. Only the
 * two code-taking constructors fill these fields; the other constructors leave the strings null
 * and the enum at its default value.
 */
using System;
using Rentetra.SDK.Enum;

namespace Rentetra.SDK
{
    public class ApiException : Exception
    {
        private string errorCode;

        private string errorMessage;

        private ExceptionErrorCode errorCodeEnum;

        public string ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        public string ErrorMsg
        {
            get
            {
                return errorMessage;
            }
        }

        public ExceptionErrorCode ErrorCodeEnum
        {
            get
            {
                return errorCodeEnum;
            }
        }

        public ApiException() 
        {
        }

        public ApiException(string message)
            : base(message) 
        {
        }

        protected ApiException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public ApiException(string message, Exception innerException): base(message, innerException)
        {
        }

        /// <summary>
        /// The base message joins code and text with a colon, e.g. ("E1", "bad") gives "E1:bad";
        /// ErrorCodeEnum stays at its default here.
        /// </summary>
        public ApiException(String errorCode, String errorMsg)
            : base(errorCode + ":" + errorMsg)
        {
            this.errorCode = errorCode;
            this.errorMessage = errorMsg;
        }

        /// <summary>
        /// ErrorCode holds the enum member's name as text, so ErrorCode and ErrorCodeEnum describe
        /// the same code.
        /// </summary>
        public ApiException(ExceptionErrorCode code, String msg)
            : base(code.ToString() + ":" + msg)
        {
            this.errorCode = code.ToString();
            this.errorCodeEnum = code;
            this.errorMessage = msg;
        }
    }
}
