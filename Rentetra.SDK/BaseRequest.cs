/*
 * Base for every service request. Each subclass passes a controller and action name, which
 * ServicePath joins into the call path, and supplies its matching response class as T. A request
 * carries connection data, a 15-second default timeout and a start time taken when the object is
 * built. Validate rejects a request with no Connect.Random unless it is one of the two
 * random-number requests, and subclasses call it before their own checks.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using System;

namespace Rentetra.SDK
{
    public abstract class BaseRequest<T> : IBaseRequest
    {
        public BaseDictionary Header;

        public string Controller { get; set; }
        public string Action { get; set; }




        /// <summary>
        /// 连接信息
        /// </summary>
        public Connect Connect { get; set; } = new Connect();

        /// <summary>
        /// Api请求的超时时间
        /// </summary>
        public TimeSpan ClientRequestTimeout { get; set; } = new TimeSpan(0, 0, 15);

        /// <summary>
        /// Api客户端开始执行的时间
        /// </summary>
        public DateTime ClientStartTime { get; set; } = DateTime.Now;

        protected BaseRequest(string controller, string action)
        {
            Controller = controller;
            Action = action;
        }

        /// <summary>
        /// 客户端IP
        /// </summary>
        public string ClientIP { get; set; }

        /// <summary>
        /// post请求类型Json,Byte,Json模式下body用来提交数据，Byte模式下用来提交文件
        /// </summary>
        public string RequestType { get; set; }

        /// <summary>
        /// 客户端设备信息
        /// </summary>
        public DeviceModel Device { get; set; }




        /// <summary>
        /// Request验证
        /// </summary>
        public virtual void Validate()
        {
            // This is an exact type comparison, so only RandomGetRequest and RandomsGetRequest
            // themselves are exempt; a class derived from them is still checked.
            if (this.GetType() != typeof(Request.RequestRandom.RandomGetRequest) && this.GetType() != typeof(Request.RequestRandom.RandomsGetRequest) && string.IsNullOrEmpty(Connect.Random))
            {
                throw new ApiException(ExceptionErrorCode.RandomError, "client-error:Invalid arguments:Random");
            }
        }

        /// <summary>
        /// 服务名
        /// </summary>
        public string ServicePath
        {
            get
            {
                // Every "Controller" substring is removed, e.g. "UserController" with action
                // "GetGroups" gives "User/GetGroups".
                return Controller.Replace("Controller", "") + "/" + Action;
            }
        }

        /// <summary>
        /// Debug用户信息
        /// </summary>
        public string DebugUser
        {
            get
            {
                string user = ServicePath;
                try
                {
                    user = this.ServicePath ?? "";
                    // If Connect is null, the exception is swallowed and the result is just the
                    // service path.
                    user += " " + Connect.Email;
                }
                catch
                {
                    ;
                }

                return user;
            }
        }

        public bool IsSignEmail(string email)
        {
            // A null or empty email never matches; anything else is compared case-sensitively and
            // ordinally with Connect.Email.
            return string.IsNullOrEmpty(email) ? false : email.Equals(Connect.Email);
        }
    }
}
