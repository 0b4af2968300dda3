/*
 * Wraps one POP3 client so several threads can share a connection: each wrapped call takes
 * lock(Client.SyncRoot), so only one command runs at a time. It carries the same coordination
 * state as the IMAP wrapper: an event that starts signalled, a cancellation source, a separate
 * lock object and two flags. Messages are addressed by position for reading and by UID string for
 * deletion.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using MailKit;
using MailKit.Net.Pop3;
using MimeKit;
using System.Collections.Generic;
using System.Threading;

namespace Branenor.Portable.MSModel
{
    /// <summary>
    /// 自定义的POP3客服端，为了锁定文件夹下载邮件和批量下载邮件之间的矛盾
    /// </summary>
    public class CustomPop3Client
    {
        public string MailAccount { get; set; }

        /// <summary>
        /// POP3客服端对象
        /// </summary>
        public Pop3Client Client { get; set; }

        /// <summary>
        /// 线程信号灯
        /// </summary>
        public AutoResetEvent ResetEvent { get; set; }
        /// <summary>
        /// 线程结束信号
        /// </summary>
        public CancellationTokenSource TokenSource { get; set; }
        /// <summary>
        /// POP3是否切换文件夹
        /// </summary>
        public bool IsFolderChange { get; set; }

        /// <summary>
        /// 是否启用了定时检查邮件
        /// </summary>
        public bool IsTimerRun { get; set; }

        /// <summary>
        /// 对象锁
        /// </summary>
        public object ObjLock { get; private set; }

        /// <summary>
        /// The event is set right after creation so the first waiter passes; Client has a public
        /// setter, and each wrapped call locks whichever client it holds at call time.
        /// </summary>
        public CustomPop3Client()
        {
            IsFolderChange = false;
            Client = new Pop3Client();
            TokenSource = new CancellationTokenSource();
            ObjLock = new object();
            ResetEvent = new AutoResetEvent(false);
            ResetEvent.Set();
        }



        #region 对POP3客服端做了一层封装，同一时刻只允许一个线程访问客服端

        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <param name="mailServer">连接接口</param>
        /// <param name="serverInfo">邮件服务器信息</param>
        /// <param name="oaServerType">授权类型</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <param name="isFromLogin">是否为登录界面点击连接服务器</param>
        public void ConnectServer(IMailServer mailServer, MailServerInfo serverInfo, OAuthServerType oaServerType, CancellationToken cancellationToken = default(CancellationToken), bool isFromLogin = false)
        {
            lock (Client.SyncRoot)
            {
                // Skips the connect when already connected; the check and the connect share one
                // lock, so two threads cannot both connect.
                if (Client.IsConnected)
                {
                    return;
                }
                Client.IsFromLogin = isFromLogin;
                // Reset to true before each attempt so a false from an earlier connect does not
                // carry over.
                Client.ValidaServerCertSuccess = true;
                mailServer.ConnectServer(Client, serverInfo, oaServerType, cancellationToken, isFromLogin);
            }
        }

        /// <summary>
        /// 登录邮箱
        /// </summary>
        /// <param name="userName">邮箱</param>
        /// <param name="password">密码</param>
        /// <param name="cancellationToken">线程取消</param>
        public void Authenticate(string userName, string password, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // Unlike the IMAP wrapper there is no already-authenticated check here, so every
                // call goes straight to the client.
                Client.Authenticate(userName, password, cancellationToken);
            }
        }

        /// <summary>
        /// 获取邮箱UID列表
        /// </summary>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>邮箱UID列表</returns>
        public IList<string> GetMessageUids(CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // The UIDs come back in message order, so a position in this list is the index
                // that GetMessage, GetMessageSize and GetMessageHeaders take.
                return Client.GetMessageUids(cancellationToken);
            }
        }

        /// <summary>
        /// 通过邮件索引获取邮件
        /// </summary>
        /// <param name="index">下标</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>邮件信息</returns>
        public MimeMessage GetMessage(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                return Client.GetMessage(index);
            }
        }

        /// <summary>
        /// 获取邮件大小
        /// </summary>
        /// <param name="index">下标</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>邮件大小</returns>
        public int GetMessageSize(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // Returns the size the server reports, which lets a caller decide before
                // downloading the full message.
                return Client.GetMessageSize(index, cancellationToken);
            }
        }

        /// <summary>
        /// 获取邮件头部
        /// </summary>
        /// <param name="index">下标</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>邮件头部列表</returns>
        public HeaderList GetMessageHeaders(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // Fetches only the headers of one message, without its body.
                return Client.GetMessageHeaders(index, cancellationToken);
            }
        }

        /// <summary>
        /// 删除邮件
        /// </summary>
        /// <param name="uids">UID列表</param>
        /// <param name="cancellationToken">线程取消</param>
        public void DeleteMessages(List<string> uids, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // Deletes by UID string rather than by index.
                Client.DeleteMessages(uids, cancellationToken);
            }
        }

        /// <summary>
        /// 断开服务器
        /// </summary>
        /// <param name="quit">邮件服务器退出</param>
        /// <param name="cancellationToken">线程取消</param>
        public void Disconnect(bool quit, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // Disconnecting a closed client is a no-op.
                if (Client.IsConnected)
                {
                    Client.Disconnect(quit, cancellationToken);
                }
            }
        }
        #endregion
    }
}
