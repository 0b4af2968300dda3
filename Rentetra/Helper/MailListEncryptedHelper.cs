/*
 * Pages encrypted mails of one folder into an observable list, 40 at a time, and then resolves the
 * visible window of that list in the background so that each row gets a summary and a security
 * status. FirstLoadData or PullUpMoreData waits on the AutoResetEvent and then starts
 * BindEncryptedData on a task. That method queries the business layer, appends rows on the UI
 * thread and, on a first load, calls BeginResolve for the window. BeginResolve walks the window
 * and passes each row under one lock to MailResolverPartialContent. The flags _isStopAddOrResolve,
 * _isCanResolve, _isSliding and _isOneTimeLoadFinish are shared across threads and decide when
 * adding, resolving or paging stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Threading;
using Branenor.Portable.Business;
using Xamarin.Forms;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Branenor.Portable.Model;
using Branenor.Portable.Helper;
using Branenor.Portable.Res;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Crypto;
using MimeKit;
using Plugin.Connectivity.Abstractions;
using System.IO;
using Branenor.Portable.PKI;
using Branenor.Portable.Common;

namespace Rentetra.Helper
{
    public class MailListEncryptedHelper
    {
        #region name
        public MailFolderModel FolderModel { get; set; }
        public ObservableCollection<MailListModel> EncryptedMailListCollection { get; set; }

        /// <summary>
        /// Set by DisposeData and cleared by FirstLoadData; while true, queued rows are no longer
        /// added and running resolve loops stop at their next item.
        /// </summary>
        public bool _isStopAddOrResolve { get; set; }
        /// <summary>
        /// Cleared by PullUpMoreData or IsCanResolve(false) so a running BeginResolve loop breaks
        /// before its next item; each BeginResolve pass sets it back to true.
        /// </summary>
        private bool _isCanResolve; 
        /// <summary>
        /// Starts true, so no paging happens until UpOrDown(false) reports that scrolling has
        /// stopped.
        /// </summary>
        private bool _isSliding = true;
        /// <summary>
        /// False while a page load is in flight; PullUpMoreData refuses to start another page until
        /// the UI-thread callback or the failure path sets it again.
        /// </summary>
        private bool _isOneTimeLoadFinish;
        /// <summary>
        /// Paging cursor: the last mail of the previous page, or null to fetch from the newest
        /// mail.
        /// </summary>
        private MailInfo _lastMailInfo;
        /// <summary>
        /// Inclusive end of the window to resolve; by default rows 0 to 7.
        /// </summary>
        private int _lastItemIndex = 7;
        private int _firstVisibleItemIndex;
        /// <summary>
        /// Visible row count measured on iOS when the last row is reached, and reused to detect the
        /// approach to the end.
        /// </summary>
        private int _showCount;

        /// <summary>
        /// Serialises MailResolverPartialContent, so overlapping BeginResolve passes never parse
        /// two mails at once.
        /// </summary>
        private object _lockResolverObj = new object();
        /// <summary>
        /// Starts signalled so the first load can pass; each WaitOne consumes the signal until
        /// BindEncryptedData sets it again.
        /// </summary>
        AutoResetEvent _resetEvent = new AutoResetEvent(false);

        protected readonly MailBLL _mailBLL = BusinessFactory.GetInstance<MailBLL>();

        #endregion

        public MailListEncryptedHelper()
        {
            EncryptedMailListCollection = new ObservableCollection<MailListModel>();
            _resetEvent.Set();
        }

        /// <summary>
        /// 切换的时候dispose数据释放
        /// </summary>
        public void DisposeData()
        {
            // Sets the event first, so a later FirstLoadData cannot block on a load that this stop
            // has cut short. Clearing _lastMailInfo makes the next load start again from the
            // newest mail.
            _resetEvent.Set();
            _isStopAddOrResolve = true;
            EncryptedMailListCollection.Clear();
            _lastMailInfo = null;
        }


        /// <summary>
        /// 解密数据的 首次加载数据
        /// </summary> 
        public void FirstLoadData()
        {
            // Resets the resolve window to rows 0 to 7 and reopens adding and resolving before the
            // list is refilled.
            _firstVisibleItemIndex = 0;
            _lastItemIndex = 7;
            _isCanResolve = true;
            EncryptedMailListCollection.Clear();

            _isStopAddOrResolve = false;

            // WaitOne with no timeout blocks the calling thread until any earlier load has
            // released the event, so two loads never run at once.
            if (_resetEvent.WaitOne())
            {
                System.Threading.Tasks.Task.Run(() => { this.BindEncryptedData(false); });
            }
        }

        /// <summary>
        /// 向上循环加载
        /// </summary> 
        public void PullUpMoreData(int lastItemIndex)
        {
            
           // Paging is skipped while the list is still moving or while a page is still being
           // loaded.
           if(_isSliding == true || _isOneTimeLoadFinish==false)
            {
                return;
            }


            bool isLoadMore = false;

            if(Device.RuntimePlatform == Device.iOS)
            {
                // True when the given index is the last row. For example, with Count 40 and
                // lastItemIndex 39, 40 − 39 = 1.
                var is10 = (EncryptedMailListCollection.Count - lastItemIndex) == 1;
                //ios 10直接 加载更多
                if(is10)
                {
                    // With the default window 0 to 7, _showCount becomes 7.
                    _showCount = _lastItemIndex - _firstVisibleItemIndex;
                }

                //ios 图标开启加载
                var is6sLike5 = (EncryptedMailListCollection.Count -_showCount- lastItemIndex) <= 1;

                // Also loads when the remaining rows fit in about one screen. For example, with
                // Count 40, _showCount 7 and lastItemIndex 32, the check is 40 − 7 − 32 = 1 ≤ 1.
                isLoadMore = is10 || is6sLike5;
            }
            else
            {
                // Loads when fewer than 7 rows remain. For example, with Count 40 and
                // lastItemIndex 34, 6 < 7 loads, while lastItemIndex 33 gives 7 and does not.
                isLoadMore = EncryptedMailListCollection.Count - lastItemIndex < 7;
            }

            if(!isLoadMore)
            {
                return;
            }

            // Ends any resolve loop in progress at its next item, so it does not race with the
            // rows being appended.
            _isCanResolve = false;

         

            if (_isOneTimeLoadFinish)
            {
                // Cleared before waiting, so repeated scroll callbacks do not queue further pages.
                _isOneTimeLoadFinish = false;

                if (_resetEvent.WaitOne())
                {
                    System.Threading.Tasks.Task.Run(() => { this.BindEncryptedData(true); });
                }
            }
        }

        public void BindEncryptedData(bool isLoadMore)
        {
            // Without a folder, nothing is loaded, but the event is released so the next waiter is
            // not blocked.
            if(FolderModel == null)
            {
                _resetEvent.Set();
                return;
            }

            try
            {
                DateTime currentDate = Comm.CurrentApp.DefaultAccountModel.SyncMailDatetime;
                int loadMailCount = 40;

                //获取邮件,并且转化为MailListModelCollection
                List<MailInfo> mailModelList;
                // With no cursor, the newest mails up to the account's sync date are fetched;
                // otherwise the next page follows the cursor.
                if (_lastMailInfo == null)
                {
                    mailModelList = GetNewMails(FolderModel.Id, currentDate, loadMailCount);
                }
                else
                {
                    mailModelList = GetHistoryMails(FolderModel.Id, _lastMailInfo, currentDate, loadMailCount);
                }


                if (mailModelList.Count > 0)
                {
                    var tempMailInfo = mailModelList.Last();
                    if (_lastMailInfo != null)
                    {
                        // When the page's last mail is already in the list, the cursor stays where
                        // it is and the duplicate is dropped from this page. A new last mail
                        // becomes the cursor for the next page.
                        if (EncryptedMailListCollection.FirstOrDefault(t => t.Id == tempMailInfo.Id) == null)
                        {
                            _lastMailInfo = tempMailInfo;
                        }
                        else
                        {
                            mailModelList.Remove(tempMailInfo);
                        }
                    }
                    else
                    {
                        _lastMailInfo = tempMailInfo;
                    }
                }

                List<MailListModel> mailModelListModel = ViewModelHelper.ToMailListModels(mailModelList);

                // Rows are added to the observable collection on the main thread. The finally
                // block inside this callback marks the load as finished and releases the event
                // only after the adding is done.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        foreach (var t in mailModelListModel)
                        {
                            // Returns as soon as DisposeData stops the list, leaving the page
                            // partly added; the finally block still runs.
                            if (_isStopAddOrResolve)
                            {
                                return;
                            }
                            EncryptedMailListCollection.Add(t);
                        }

                        if (!_isStopAddOrResolve)
                        {
                            // Only a first load starts resolving by itself; for a page added on
                            // scroll, resolving waits for a later BeginResolve call.
                            if (!isLoadMore)
                            {
                                // Keeps the initial window within the list. For example, with 3
                                // rows _lastItemIndex becomes 3, and BeginResolve then trims it to
                                // 2.
                                if (EncryptedMailListCollection.Count < 7)
                                {
                                    _lastItemIndex = EncryptedMailListCollection.Count;
                                }
                                else if(_lastItemIndex>7)
                                {
                                    _lastItemIndex = 7;
                                }

                                //首次进来，解析前7封数据
                                BeginResolve(_firstVisibleItemIndex,_lastItemIndex,false);
                            }
                        }

                        return;
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                    finally
                    {
                        _isOneTimeLoadFinish = true;
                        _resetEvent.Set();
                    }
                });
            }
            catch (Exception)
            {
                // A failed query still marks the load as finished, so scrolling can try again. The
                // finally block below releases the event.
                _isOneTimeLoadFinish = true;

                //首次加载失败 不再自动刷新
            }
            finally
            {
                _resetEvent.Set();
            }
        }


        /// <summary>
        /// 触发解析邮件
        /// </summary> 
        public void BeginResolve(int firstVisibleItemIndex, int lastItemIndex, bool isNeedReparse = false)
        {
            // Nothing is resolved until certificate setup has finished; the window is left
            // unchanged in that case.
            if (!CurrentApp.IsCertInitCompleted)
                return;
            _firstVisibleItemIndex = firstVisibleItemIndex;

            // Trims the window end to the last row. For example, with Count 40 and lastItemIndex
            // 40, it becomes 39. An empty list gives −1, so the loop does not run.
            if(EncryptedMailListCollection.Count <= lastItemIndex)
            {
                _lastItemIndex = EncryptedMailListCollection.Count - 1;
            }
            else
            {
                _lastItemIndex = lastItemIndex;
            }
            

            Task.Run(() =>
            {
                try
                {
                    // Each pass re-enables resolving. The loop reads _lastItemIndex on every step,
                    // so a newer BeginResolve call also moves this pass's end.
                    _isCanResolve = true;
                    //解析
                    for (int i = firstVisibleItemIndex; i <= _lastItemIndex; i++)//当结束的时候，不再解析
                    {
                        if (_isCanResolve == false || _isStopAddOrResolve)
                        {
                            break;
                        }
                        // Any exception inside the loop ends the pass without being reported.
                        MailResolverPartialContent(EncryptedMailListCollection[i], isNeedReparse);
                    }
                }
                catch (Exception)
                {

                }
            });
        }

        /// <summary>
        /// 邮件解析
        /// </summary>
        /// <param name="mailListModel"></param>
        /// <param name="isNeedReparse"></param>
        private void MailResolverPartialContent(MailListModel mailListModel, bool isNeedReparse = false)
        {

            lock (_lockResolverObj)
            {
                // Checked again inside the lock, because a pass may have been queued before
                // certificate setup changed.
                if (!CurrentApp.IsCertInitCompleted)
                    return;
                #region 实际的解析

                // A row is resolved when it has no summary yet or its earlier result still needs
                // resolving, provided its MIME path is set.
                var condition1 = (string.IsNullOrEmpty(mailListModel.MailSummary) ||//没有解析过的
                                  MailHelper.IsNeedResove(mailListModel.ResolveResult)) &&//加载过但是解析过程中失败
                                  mailListModel.MimeMessagePath != null;//最后一个条件-防止下载不完整，或者下载失败的时候无法显示
                // When a re-parse is requested, rows that failed an MD5, signature or PDF check
                // are resolved again, whatever condition1 says.
                var condition2 = isNeedReparse && (mailListModel.ResolveResult == ResolveMailResult.MD5_NOT_MATCH ||
                                 mailListModel.ResolveResult == ResolveMailResult.SigntureVerifyFailure ||
                                 mailListModel.ResolveResult == ResolveMailResult.PDF_CHECK_FAIL);

                if (condition1 || condition2)
                {
                    var mailBodyInfo = BusinessFactory.GetInstance<MailBodyBLL>().
                                                       GetByMailId(mailListModel.Id);

                    // Without stored body bytes, the row is left unchanged.
                    if (mailBodyInfo?.BodyContent == null)
                        return;

                    MimeMessage mimeMessage;

                    using (MemoryStream ms = new MemoryStream(mailBodyInfo.BodyContent))
                    {
                        // With persistent set to false, MimeKit loads the content into memory
                        // instead of referencing the stream, so the message is still usable after
                        // the stream is disposed.
                        MimeParser parser = new MimeParser(ms, false);
                        mimeMessage = parser.ParseMessage();
                    }

                    if (mimeMessage != null)
                    {
                        // The resolve model is seeded with the row's current security state. The
                        // sender address is normalised to lower case with no surrounding spaces.
                        var resolveMailModel = new ResolveMailModel(mailListModel.MailAccount,
                                                                 mailListModel.SecurityType,
                                                                  mailListModel.ResolveResult,
                                                                  mailListModel.MatchSenderSignCertEmail,
                                                                  mailListModel.MatchSenderEncryptCertEmail,
                                                                  mailListModel.MatchCurrentReceiverEncryptCertEmail,
                                                                  mailListModel.CertAfterDate,
                                                                  mailListModel.MailDate)
                        {
                            SenderMailAddress = StringFormatHelper.GetEmailAddress(mailListModel.MailFrom, true).ToLowerInvariant().Trim()
                        };

                        ResolveMailHelper.ResolveMail(mimeMessage, resolveMailModel);

                        // The summary is copied after every resolve. The stored status is updated
                        // and persisted only when the resolve result changed.
                        mailListModel.MailSummary = resolveMailModel.MailSummary;
                        mailListModel.SummaryType = resolveMailModel.SummaryType;

                        //这是 mailListModel 不会解析 hasAttachment,并且只是更新了解析状态，和列表的信息
                        if (mailListModel.ResolveResult != resolveMailModel.ResolveResult)
                        {
                            UpdateResolveMailResult(mailListModel, resolveMailModel);
                        }

                        // Also runs when the result has not changed, so the bound
                        // certificate-level string is rebuilt after each resolve.
                        ChangeBingCertLevel(mailListModel);
                    }
                }
                #endregion

                #region 没有解析过但是没有下载的情况,显示没有下载邮件内容
                else if (mailListModel.MimeMessagePath == null && mailListModel.Size >= (1024 * 1024) && string.IsNullOrEmpty(mailListModel.MailSummary))
                {
                    //网络不存在  或者 非WiFi状态下并且不允许下载大邮件  显示点击下载
                    if (!CurrentApp.IsNetworkConnected || (CurrentApp.NetworkType != ConnectionType.WiFi && CurrentApp.Download == false))
                    {
                        // A download placeholder is shown only for unresolved mails of at least
                        // 1,048,576 bytes, and only when there is no network, or when the device
                        // is off Wi-Fi and large downloads are not allowed. On Wi-Fi the row is
                        // left without a summary.
                        mailListModel.SummaryType = MailSummaryType.NoContent;
                        mailListModel.MailSummary = AppResource.此邮件大于1MB_点击下载;
                    }
                }
                #endregion

                #region 没有摘要情况
                else
                {
                    // Rows that need no resolving get a fixed text from their summary type; other
                    // types keep whatever summary they have.
                    if (mailListModel.SummaryType == MailSummaryType.NoText)
                    {
                        mailListModel.MailSummary = AppResource.此邮件没有文字内容;
                    }
                    else if (mailListModel.SummaryType == MailSummaryType.ParseFailed)
                    {
                        mailListModel.MailSummary = AppResource.邮件格式解析失败;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// 更新index7-23出现 更新的入口
        /// </summary>
        /// <param name="mailListModel"></param>
        /// <param name="resolveMailModel"></param>
        private void UpdateResolveMailResult(MailListModel mailListModel, ResolveMailModel resolveMailModel)
        {
            mailListModel.SecurityType = resolveMailModel.SecurityType;
            mailListModel.ResolveResult = resolveMailModel.ResolveResult;
            mailListModel.MatchSenderSignCertEmail = resolveMailModel.MatchSenderSignCertEmail;
            mailListModel.MatchSenderEncryptCertEmail = resolveMailModel.MatchSenderEncryptCertEmail;
            mailListModel.MatchCurrentReceiverEncryptCertEmail = resolveMailModel.MatchCurrentReceiverEncryptCertEmail;
            mailListModel.CertLevel = resolveMailModel.CertLevel;
            // Packs the result, the sender-sign match and the cert level as integers joined by
            // "|". For example, values 3, 1 and 2 give "3|1|2".
            mailListModel.BindingResolveResult =
                (int)mailListModel.ResolveResult + "|" +
                (int)mailListModel.MatchSenderSignCertEmail + "|"
                + mailListModel.CertLevel;
            if (FolderModel.Id == mailListModel.MailFolderId && FolderModel.FolderAttribute == FolderAttributeType.PreBackUp)
            {
                mailListModel.HasAttachment = false;
            }
            else
            {
                mailListModel.HasAttachment = resolveMailModel.HasAttachment;
            }

            mailListModel.HasAttachment = resolveMailModel.HasAttachment;
            mailListModel.TsaStatus = resolveMailModel.TsaStatus;
            // Persists the new resolve state, so this mail is not resolved again on the next load.
            _mailBLL.UpdateResolveResultForList(mailListModel.Id, resolveMailModel);
        }


        private void ChangeBingCertLevel(MailListModel mailListModel)
        {
            int bitStatus = 0;
            // Any verify time later than year 3 counts as set and gives 1. The default
            // DateTime.MinValue gives 0.
            if (mailListModel.LastVerifytime > (DateTime.MinValue.AddYears(2)))
            {
                bitStatus = 1;
            }

            // For example, CertLevel 2 with a recorded verify time gives "2|1".
            mailListModel.BingCertLevel = (mailListModel.CertLevel).ToString() + "|" + bitStatus.ToString();
        }


        /// <summary>
        /// The newest mails of the list; this list holds the encrypted ones.
        /// </summary>
        protected virtual List<MailInfo> GetNewMails(int folderId, DateTime syncDate, int count)
        {
            // Virtual so that a derived list can supply other mails through the same paging and
            // resolve flow.
            return _mailBLL.GetNewEncryptMails(folderId, syncDate, count);
        }

        /// <summary>
        /// The next page after the given mail; this list holds the encrypted ones.
        /// </summary>
        protected virtual List<MailInfo> GetHistoryMails(int folderId, MailInfo lastMail, DateTime syncDate, int count)
        {
            // Paging cursor: the next page follows the given mail's Uid and date.
            return _mailBLL.GetHistoryEncryptMails(folderId, lastMail.Uid, syncDate, lastMail.MailDate, count);
        }

        #region 长按进入多选功能

        public void ListView_LongPressMultiSelect(int position, INavigation navigation)
        {
            try
            {
                if (FolderModel == null)
                {
                    return;
                }
                // Multi-select opens for non-mail folders and for Sent and Draft folders; other
                // mail folders return without doing anything.
                if (FolderModel.FolderType == FolderType.FolderOfMail &&
                    FolderModel.FolderAttribute != FolderAttributeType.Sent && FolderModel.FolderAttribute != FolderAttributeType.Draft)
                {
                    return;
                }

                // Existing selections are cleared, so the multi-select page starts with no rows
                // chosen.
                foreach (var t in EncryptedMailListCollection)
                {
                    t.IsSelected = false;
                }
             // The multi-select page receives the same collection instance, the pressed position
             // and the folder. Any failure while opening it is ignored.
             var mailListMulti = new Rentetra.Views.MailListMulti(EncryptedMailListCollection, position, FolderModel, true);
                PageNavigationHelper.PushAsync(mailListMulti,navigation, false);
            }
            catch (Exception)
            {

            }
          
        }


        #endregion

        internal void UpOrDown(bool isUpOrDown)
        {
            // While this is true, PullUpMoreData does not page.
            _isSliding = isUpOrDown;
        }

        internal void IsCanResolve(bool isCanResolve)
        {
            // Passing false stops a running resolve loop before its next mail.
            _isCanResolve = isCanResolve;
        }
    }
}
