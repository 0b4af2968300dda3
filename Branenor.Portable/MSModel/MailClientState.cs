/*
 * Attaches extra per-connection state to MailKit mail services without subclassing them. It keeps
 * a weak table keyed by the service object and exposes the state as extension properties. It also
 * adds a POP3 delete-by-UID helper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using MailKit;
using MailKit.Net.Pop3;

namespace Branenor.Portable.MSModel
{
    /// <summary>
    /// 邮件客户端（IMAP、POP3、SMTP）的连接状态：是否从登录界面连接，以及服务器证书的验证结果。
    /// IMailServer.ConnectServer 记录验证结果，各Helper读取。验证结果为 VerifyCertCachResult 的名称。
    /// </summary>
    public static class MailClientState
    {
        private class State
        {
            public bool IsFromLogin;
            /// <summary>
            /// Defaults to true, so a service whose certificate was never checked reads as passed.
            /// </summary>
            public bool ValidaServerCertSuccess = true;
            public string ValidateResult;
        }

        /// <summary>
        /// Keys are held weakly, so the state goes away with its service and never keeps the
        /// service alive.
        /// </summary>
        private static readonly ConditionalWeakTable<MailService, State> States = new ConditionalWeakTable<MailService, State>();

        private static State Of(MailService client)
        {
            // Created on first access, so reading a property of a new service returns the defaults
            // instead of failing.
            return States.GetValue(client, c => new State());
        }

        extension(MailService client)
        {
            /// <summary>
            /// 是否为登录界面点击连接服务器
            /// </summary>
            public bool IsFromLogin
            {
                get { return Of(client).IsFromLogin; }
                set { Of(client).IsFromLogin = value; }
            }

            /// <summary>
            /// 服务器证书是否验证通过
            /// </summary>
            public bool ValidaServerCertSuccess
            {
                get { return Of(client).ValidaServerCertSuccess; }
                set { Of(client).ValidaServerCertSuccess = value; }
            }

            /// <summary>
            /// 服务器证书验证结果（VerifyCertCachResult 的名称）
            /// </summary>
            public string ValidateResult
            {
                get { return Of(client).ValidateResult; }
                set { Of(client).ValidateResult = value; }
            }
        }

        /// <summary>
        /// 按UID删除邮件：服务端按序号删除，每个UID换成它的序号
        /// </summary>
        public static void DeleteMessages(this Pop3Client client, List<string> uids, CancellationToken cancellationToken)
        {
            var serverUids = client.GetMessageUids(cancellationToken);
            // UIDs not on the server get index -1 and are dropped. Example: server UIDs a, b, c
            // and uids c, x give the index list [2], so only the third message is deleted.
            client.DeleteMessages(uids.Select(uid => serverUids.IndexOf(uid)).Where(index => index >= 0).ToList(), cancellationToken);
        }
    }
}
