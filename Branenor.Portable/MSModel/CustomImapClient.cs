/*
 * Wraps one MailKit ImapClient so that several threads can share a connection. Every wrapped
 * operation, from connect and login through folder lookup, search, fetch, flag changes and close,
 * runs inside lock(Client.SyncRoot), so only one command is in progress at a time. Folder
 * operations must go through these methods rather than the IMailFolder directly, or they bypass
 * the lock. Besides the client, the class holds coordination state for its callers: an
 * AutoResetEvent that starts signalled, a CancellationTokenSource, a separate lock object and two
 * flags. A session connects with ConnectServer and logs in with Authenticate before any folder
 * call.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MimeKit;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Branenor.Portable.MSModel
{
    /// <summary>
    /// 自定义的IMAP客服端，为了锁定文件夹下载邮件和批量下载邮件之间的矛盾
    /// </summary>
    public class CustomImapClient
    {
        public string MailAccount { get; set; }

        /// <summary>
        /// Imap客服端对象
        /// </summary>
        public ImapClient Client { get; }

        /// <summary>
        /// 线程信号灯
        /// </summary>
        public AutoResetEvent ResetEvent { get; set; }
        /// <summary>
        /// 线程结束信号
        /// </summary>
        public CancellationTokenSource TokenSource { get; set; }
        /// <summary>
        /// IMAP是否切换文件夹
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
        /// Builds a disconnected client with both flags false and a fresh token source; ObjLock is
        /// a lock object separate from Client.SyncRoot, which the wrapped calls below use.
        /// </summary>
        public CustomImapClient()
        {
            IsTimerRun = false;
            IsFolderChange = false;
            ResetEvent = new AutoResetEvent(false);
            // The event is created unsignalled and set at once, so the first WaitOne passes
            // without blocking; an AutoResetEvent then resets itself, and each later waiter needs
            // a new Set.
            ResetEvent.Set();
            Client = new ImapClient();
            TokenSource = new CancellationTokenSource();
            ObjLock = new object();            
        }
        #region 对IMAp客服端做了一层封装，同一时刻只允许一个线程访问客服端


        /// <summary>
        /// 客户端连接状态
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Read without taking the lock, so the value can change right after it is returned
                // while another thread holds the client.
                return Client.IsConnected;
            }
        }
        public bool IsAuthenticated 
        {
            get
            {
                return Client.IsAuthenticated;
            }
        }
        public bool ValidaServerCertSuccess             
        {
            get
            {
                // Exposes the certificate-validation result held on the client; ConnectServer sets
                // it to true before each attempt.
                return Client.ValidaServerCertSuccess;
            }
        }

        public string ValidateResult 
        {
            get
            {
                return Client.ValidateResult;
            }
        }


        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <param name="msMailServer">连接接口</param>
        /// <param name="mailServer">邮件服务器信息</param>
        /// <param name="oaServerType">授权类型</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <param name="isFromLogin">是否为登录界面点击连接服务器</param>
        public void ConnectServer(IMailServer msMailServer, MailServerInfo mailServer, OAuthServerType oaServerType, CancellationToken cancellationToken = default(CancellationToken), bool isFromLogin = false)
        {
            lock (Client.SyncRoot)
            {
                // Connecting an already connected client is a no-op, so callers may call this
                // before every operation; the check and the connect share one lock, so two threads
                // cannot both connect.
                if (Client.IsConnected)
                {
                    return;
                }
                Client.IsFromLogin = isFromLogin;
                // Reset to true before each attempt so a false left by an earlier attempt does not
                // carry over into this one.
                Client.ValidaServerCertSuccess = true;
                // The connection itself is made by the IMailServer implementation, which receives
                // this wrapper's client, the server details, the auth type and the token.
                msMailServer.ConnectServer(Client, mailServer, oaServerType, cancellationToken, isFromLogin);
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
                // Skips login when the session is already authenticated.
                if (Client.IsAuthenticated)
                {
                    return;
                }

                Client.Authenticate(userName, password, cancellationToken);

                // If the server advertises the IMAP ID capability, the client identifies itself
                // with a fixed name and version after login; servers without it get no ID command.
                if (Client.Capabilities.HasFlag(ImapCapabilities.Id))
                {
                    var implementation = new ImapImplementation
                    {
                        Name = "MailClient.example",
                        Version = "1.0"
                    };

                    Client.Identify(implementation);
                }
            }
        }

        /// <summary>
        /// 获取文件夹列表
        /// </summary>
        /// <param name="namespace">文件夹名称空间</param>
        /// <param name="items">状态Flags</param>
        /// <param name="subscribedOnly">是订阅文件夹</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>文件夹列表</returns>
        public IEnumerable<IMailFolder> GetFolders(FolderNamespace @namespace, StatusItems items = StatusItems.None, bool subscribedOnly = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // The lock covers only the listing itself; MailKit returns a finished list, so
                // enumerating the result afterwards does not touch the connection.
                return Client.GetFolders(@namespace, items, subscribedOnly, cancellationToken);
            }
        }

        /// <summary>
        /// 根据文件夹路径获取文件夹
        /// </summary>
        /// <param name="path">文件夹路径</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>IMap文件夹</returns>
        public IMailFolder GetFolder(string path, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                return Client.GetFolder(path, cancellationToken);
            }
        }
        /// <summary>
        /// 打开文件夹
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="access">文件夹访问模式</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>可访问类型</returns>
        public FolderAccess Open(IMailFolder folder, FolderAccess access, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // Returns the access the server actually granted, which can be less than
                // requested, for example ReadOnly when ReadWrite was asked for.
                return folder.Open(access, cancellationToken);
            }
        }

        /// <summary>
        /// 查询邮件
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="query">查询条件对象</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>邮箱UID列表</returns>
        public IList<UniqueId> Search(IMailFolder folder, SearchQuery query, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                return folder.Search(query, cancellationToken);
            }
        }

        /// <summary>
        /// 查询邮件
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="uids">邮箱UID列表</param>
        /// <param name="query">查询条件对象</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>邮箱UID列表</returns>
        public IList<UniqueId> Search(IMailFolder folder, IList<UniqueId> uids, SearchQuery query, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // Searches only within the given UIDs instead of the whole folder.
                return folder.Search(uids, query, cancellationToken);
            }
        }

        /// <summary>
        /// 获取邮件
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="uids">邮箱UID列表</param>
        /// <param name="items">邮箱描述类</param>
        /// <param name="fields">邮件头部项</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>邮箱描述类列表</returns>
        public IList<IMessageSummary> Fetch(IMailFolder folder, IList<UniqueId> uids, MessageSummaryItems items, HashSet<string> fields, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // fields names extra header fields to fetch along with the summary items.
                return folder.Fetch(uids, items, fields, cancellationToken);
            }
        }

        /// <summary>
        /// 获取邮件
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="uid">邮箱UID</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <param name="progress">传输进度</param>
        /// <returns>邮件信息</returns>
        public MimeMessage GetMessage(IMailFolder folder, UniqueId uid, CancellationToken cancellationToken = default(CancellationToken), ITransferProgress progress = null)
        {
            lock (Client.SyncRoot)
            {
                // progress, when given, receives transfer updates while the message downloads
                // under the lock.
                return folder.GetMessage(uid, cancellationToken, progress);
            }
        }

        /// <summary>
        /// 设置文件夹邮件状态
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="uids">邮箱UID列表</param>
        /// <param name="flags">文件夹状态</param>
        /// <param name="silent">是否发送通知</param>
        /// <param name="cancellationToken">线程取消</param>
        public void SetFlags(IMailFolder folder, IList<UniqueId> uids, MessageFlags flags, bool silent, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // SetFlags replaces the messages' flags with flags, while AddFlags and RemoveFlags
                // below change only the named ones; silent asks the server not to send the updated
                // flags back.
                folder.SetFlags(uids, flags, silent, cancellationToken);
            }
        }

        /// <summary>
        /// 添加邮件到文件夹
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="uids">邮箱UID列表</param>
        /// <param name="flags">文件夹状态</param>
        /// <param name="silent">是否发送通知</param>
        /// <param name="cancellationToken">线程取消</param>
        public void AddFlags(IMailFolder folder, IList<UniqueId> uids, MessageFlags flags, bool silent, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                folder.AddFlags(uids, flags, silent, cancellationToken);
            }
        }

        /// <summary>
        /// 从文件夹移除邮件
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="uids">邮箱UID列表</param>
        /// <param name="flags">文件夹状态</param>
        /// <param name="silent">是否发送通知</param>
        /// <param name="cancellationToken">线程取消</param>
        public void RemoveFlags(IMailFolder folder, IList<UniqueId> uids, MessageFlags flags, bool silent, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                folder.RemoveFlags(uids, flags, silent, cancellationToken);
            }
        }

        /// <summary>
        /// 删除邮件标记为已删除的邮件
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="cancellationToken">线程取消</param>
        public void Expunge(IMailFolder folder, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // Removes every message currently marked Deleted in the folder, which must be open
                // with write access.
                folder.Expunge(cancellationToken);
            }
        }

        /// <summary>
        /// 关闭文件夹
        /// </summary>
        /// <param name="folder">IMAP文件夹接口</param>
        /// <param name="expunge">是否删除标记为已删除的邮件</param>
        /// <param name="cancellationToken">线程取消</param>
        public void Close(IMailFolder folder, bool expunge = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            lock (Client.SyncRoot)
            {
                // With expunge true, messages marked Deleted are removed as the folder closes.
                folder.Close(expunge, cancellationToken);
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
                // Disconnecting a closed client is a no-op; quit true sends LOGOUT before the
                // connection drops.
                if (Client.IsConnected)
                {
                    Client.Disconnect(quit, cancellationToken);
                }
            }
        }
        #endregion

        /// <summary>
        /// 创建服务器文件夹
        /// </summary>
        /// <param name="folderName">文件夹名称</param>
        /// <param name="cancellationToken">线程取消</param>
        /// <returns>成功后返回文件夹全名</returns>
        public string CreateFolder(string folderName, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                lock (Client.SyncRoot)
                {
                    // Creates the folder under the root of the first personal namespace as a
                    // folder that can hold messages, and returns its full server path.
                    return Client.GetFolder(Client.PersonalNamespaces[0]).Create(folderName, true, cancellationToken).FullName;
                }
            }
            catch (Exception)
            {
                // Any failure, including an account with no personal namespace, returns an empty
                // string instead of throwing, so callers test for empty.
                return string.Empty;
            }
        }
    }
}
