/*
 * Reply to the contact and group save, giving a success flag and the server's download time.
 */
using System;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.User
{
    public class ContactAndGroupSaveResponse : BaseResponse
    {
        public bool OperationResult { get; set; }

        /// <summary>
        /// 服务器下发时间
        /// </summary>
        public DateTime DownloadTime { get; set; }
    }
}
