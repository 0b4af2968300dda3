/*
 * Keeps one signing identity per mail account in a process-wide dictionary. SetUser stores or
 * replaces an entry and GetUser reads it back, both keyed by the lowercased account and both under
 * a lock on that dictionary.
 */
using System.Collections.Generic;

namespace Branenor.Server.Common
{
    /// <summary>
    /// 当前可签名请求的用户：账户、证书序列号及其公私钥(PEM)，按账户(小写)缓存在内存中
    /// </summary>
    public class ActionUser
    {
        private static readonly Dictionary<string, ActionUser> Users = new Dictionary<string, ActionUser>();

        public string Email { get; set; }

        public string SerialNumber { get; set; }

        public string PublicKey { get; set; }

        public string PrivateKey { get; set; }

        public static void SetUser(string account, string serialNumber, string publicKey, string privateKey)
        {
            lock (Users)
            {
                // A later call for the same account replaces the whole entry, while Email keeps
                // the caller's casing.
                Users[account.ToLowerInvariant()] = new ActionUser { Email = account, SerialNumber = serialNumber, PublicKey = publicKey, PrivateKey = privateKey };
            }
        }

        public static ActionUser GetUser(string account)
        {
            // A null or empty account returns null without taking the lock.
            if (string.IsNullOrEmpty(account))
            {
                return null;
            }
            lock (Users)
            {
                ActionUser user;
                return Users.TryGetValue(account.ToLowerInvariant(), out user) ? user : null;
            }
        }
    }
}
