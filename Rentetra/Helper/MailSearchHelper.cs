/*
 * Searches the mail stored in the local database for one folder and loads the matches page by page
 * into an observable list. It also fills in each visible row's summary and its signature or
 * encryption result. Search records the text in the search history, resets the paging state and
 * runs BindData on a worker thread. BindData queries through SearchDataBase, adds rows on the main
 * thread, and starts BeginResolve over the visible range for the first page only. PullUpMoreData
 * loads further pages, using the last loaded mail as the anchor. An AutoResetEvent holds back a
 * new load until the previous BindData returns, and DisposeData bumps a generation counter so a
 * query still running when the list is cleared adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using Rentetra.Comm;
using Rentetra.Views;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class MailSearchHelper
    {
        //data
        private MailBLL _mailBLL;
        private MailSearchHistoryBLL _mailSearchHistoryBLL;
        private MailFolderModel _folderModel;
        /// <summary>
        /// Set by DisposeData and cleared by Search; while true, pending main-thread adds and the
        /// resolve loop stop.
        /// </summary>
        private bool _isStopAddOrResolve;
        /// <summary>
        /// Cleared by PullUpMoreData or IsCanResolve(false); a running BeginResolve loop checks it
        /// before each row and breaks.
        /// </summary>
        public bool _isCanResolve;
        /// <summary>
        /// False while a page load is in progress; PullUpMoreData does nothing until it is true
        /// again.
        /// </summary>
        private bool _isOneTimeLoadFinish;
        /// <summary>
        /// Range of row indexes to resolve; the default 7 means the first page resolves indexes 0
        /// to 7 when it has more than 7 rows.
        /// </summary>
        private int _firstVisibleItemIndex;
        private int _lastItemIndex = 7;
        /// <summary>
        /// Serializes MailResolverPartialContent, so only one row's message is parsed at a time
        /// even when several resolve loops overlap.
        /// </summary>
        private readonly object _lockResolverObj = new object();
        /// <summary>
        /// Starts signaled (the constructor calls Set), so the first Search does not block; each
        /// WaitOne consumes the signal until BindData or DisposeData sets it again.
        /// </summary>
        private AutoResetEvent _resetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Starts true, so PullUpMoreData ignores calls until UpOrDown(false) is received.
        /// </summary>
        private bool _isSliding = true;
        /// <summary>
        /// iOS only: the number of rows shown, remembered when the last row is reached.
        /// </summary>
        private int _showCount;
        //params
        private string _searchText;
        /// <summary>
        /// Paging anchor: the oldest mail of the loaded pages; null means the next query fetches
        /// the first page.
        /// </summary>
        private MailInfo _lastMailInfo;
        // Counts DisposeData calls, so a page query that was running then leaves the next search alone.
        private int _searchGeneration;
        //extra param
        private List<FilterModel> _selectedFilterModelList;
        private MailListTabEnum _mailListTab;

        //init
        public MailSearchHelper(MailFolderModel folderModel, List<FilterModel> selectedFilterModelList, MailListTabEnum mailListTab)
        {
            _folderModel = folderModel;
            _selectedFilterModelList = selectedFilterModelList;
            _mailListTab = mailListTab;
            MailListModels = new ObservableCollection<MailListModel>();
            SearchHistoryInfos = new ObservableCollection<MailSearchHistoryInfo>();
            _mailBLL = BusinessFactory.GetInstance<MailBLL>();
            _mailSearchHistoryBLL = BusinessFactory.GetInstance<MailSearchHistoryBLL>();
            // Signals the event so the first Search can pass WaitOne immediately.
            _resetEvent.Set();

            //init history
            InitSearchHistotryData();
        }

        /// <summary>
        /// Replaced with a new collection by InitSearchHistotryData rather than filled in place.
        /// </summary>
        public ObservableCollection<MailSearchHistoryInfo> SearchHistoryInfos { get; private set; }

        private void InitSearchHistotryData()
        {
            if (_folderModel == null)
            {
                return;
            }
            // History is read per mail account, not per folder.
            var list = _mailSearchHistoryBLL.GetListByMailAccout(_folderModel.MailAccount);
            if (list != null)
            {
                SearchHistoryInfos = new ObservableCollection<MailSearchHistoryInfo>(list);
            }
        }

        public ObservableCollection<MailListModel> MailListModels { get; private set; }

        /// <summary>
        /// The paging indexes are reset before the null folder check, so they are reset even when
        /// no search runs. Search leaves _lastMailInfo and MailListModels as they are; only
        /// DisposeData clears them, so a search without it pages on from the old anchor.
        /// </summary>
        public void Search(string searchText, Action action)
        {
            _isStopAddOrResolve = false;
            _isCanResolve = true;
            _firstVisibleItemIndex = 0;
            _lastItemIndex = 7;
            if (_folderModel == null)
            {
                return;
            }

            AddToSearchHistoryInfos(searchText);
            // Trimmed and upper-cased because the SQL compares the pattern against UPPER(column).
            _searchText = searchText.Trim().ToUpperInvariant();
            // Blocks the calling thread until the previous load has released the event.
            if (_resetEvent.WaitOne())
            {
                Task.Run(() => BindData(false, action));
            }
        }

        private void BindData(bool isLoadMore, Action callBackAction = null)
        {
            // Captures the generation, so a DisposeData call during the query or during the
            // main-thread add makes the result be dropped.
            int generation = _searchGeneration;
            try
            {
                _isOneTimeLoadFinish = false;
                List<MailInfo> mailInfos = SearchDataBase();
                if (generation != _searchGeneration)
                {
                    return;
                }
                if (mailInfos.Count == 0)
                {
                    // An empty page still calls back on the main thread, e.g. so the view can show
                    // that nothing was found.
                    Device.BeginInvokeOnMainThread(() => callBackAction?.Invoke());
                }
                else
                {
                    // If the page's last mail is already in the list, the page overlaps rows
                    // already shown: that row is dropped and the anchor stays. Otherwise that mail
                    // becomes the anchor for the next page.
                    MailInfo tempMailInfo = mailInfos.Last();
                    if (_lastMailInfo != null)
                    {
                        var mail =
                            MailListModels.FirstOrDefault(
                                (t) => t.Id == tempMailInfo.Id);
                        if (mail == null)
                        {
                            _lastMailInfo = tempMailInfo;
                        }
                        else
                        {
                            mailInfos.Remove(tempMailInfo);
                        }       
                    }
                    else
                    {
                        _lastMailInfo = tempMailInfo;
                    }

                    // Converted on the worker thread so the main thread only has to add the
                    // models.
                    var mailModelList = ViewModelHelper.ToMailListModels(mailInfos);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            foreach (var model in mailModelList)
                            {
                                // Checked before every row, so a DisposeData call mid-add stops
                                // the rest of the page.
                                if (_isStopAddOrResolve || generation != _searchGeneration)
                                {
                                    return;
                                }
                                MailListModels.Add(model);
                            }
                            if (MailListModels.Count <= 0)
                            {
                                callBackAction?.Invoke();
                            }
                            //resolver
                            if (!_isStopAddOrResolve)
                            {
                                // Only the first page starts resolving here; pages added by
                                // load-more are not resolved by this method.
                                if (!isLoadMore)
                                {
                                    // Example: a 5-row result sets the end to 5, and BeginResolve
                                    // clamps it to index 4.
                                    if (MailListModels.Count < 7)
                                    {
                                        _lastItemIndex = MailListModels.Count;
                                    }
                                    BeginResolve(_firstVisibleItemIndex, _lastItemIndex);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            // Runs after the rows are added, letting PullUpMoreData start the next
                            // page.
                            _isOneTimeLoadFinish = true;
                            _resetEvent.Set();
                        }
                    });
                }
            }
            catch (Exception)
            {
                // A failed query still marks the load finished, so scrolling can trigger another
                // attempt.
                _isOneTimeLoadFinish = true;
            }
            finally
            {
                // Released as soon as the worker returns, which can be before the posted
                // main-thread add has run.
                _resetEvent.Set();
            }
        }

        /// <summary>
        /// Returns at most 40 rows, newest first. The first page only needs MailDate &gt;= the
        /// account sync time. Later pages come after the anchor in the list's order (MailDate,
        /// then Uid, descending), as the mail list's own paging does.
        /// </summary>
        private List<MailInfo> SearchDataBase()
        {
            // Lower bound on MailDate: mail older than the account's sync time is never returned.
            var syncMailDatetime = CurrentApp.DefaultAccountModel.SyncMailDatetime;
            int pageSize = 40;
            List<MailInfo> mailInfos;
            //处理搜索文字条件
            string searchText = GetNewSearchText();
            //基本条件
            var sql = $@"select * from MailInfo where ((MailFolderId == {_folderModel.Id} and NewFolderId == 0) or NewFolderId == {_folderModel.Id})
                        and IsSoftDelete=0  and IsFiltered <>1 
                        and MailDate >= ? ";
            //翻页条件
            if (_lastMailInfo != null)
            {
                // Keyset paging. Example: with an anchor at date D and Uid 500, the next page
                // holds mail older than D, or mail at D with a Uid below 500.
                sql += "  and (MailDate < ? or (MailDate = ? and Uid < ?)) ";
            }
            //搜索文字条件
            var textStastus = 0;
            // After the filter words are removed the text may be empty; then no text condition is
            // added and textStastus stays 0.
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Sent-type folders search the recipient fields instead of the sender.
                if (_folderModel.FolderAttribute == FolderAttributeType.Sent
                    || _folderModel.FullName.ToLowerInvariant() == "Sent_TelneLia".ToLowerInvariant()
                    || string.Equals(_folderModel.FolderName, MailFolderHelper.CustomSentFolderName, StringComparison.OrdinalIgnoreCase))
                {   //主题|代理昵称|收件人
                    // The count of LIKE placeholders, so the pattern is bound five times.
                    textStastus = 5;
                    sql += @" and (UPPER(Subject) like ? or UPPER(MailNickName) like ? 
                          or UPPER(MailTo) like ? or UPPER(MailCc) like ? or UPPER(MailBcc) like ? )";
                }
                else
                {   //主题|代理昵称|发件人
                    // Three LIKE placeholders for subject, nickname and sender.
                    textStastus = 3;
                    sql += " and (UPPER(Subject) like ? or UPPER(MailNickName) like ?   or UPPER(MailFrom) like ?) ";
                }
            }
            //加工处理filter|Unread|me
            sql = StitchMailListCondition(sql);
            //翻页条件
            sql += $" order by MailDate desc, Uid desc limit {pageSize} offset 0 ";
            //查询数据
            if (_lastMailInfo == null)
            {
                // The placeholder order matches the SQL: sync date, then the anchor (date, date, Uid) on
                // later pages, then the pattern repeated textStastus times. Example: "abc" becomes
                // "%ABC%".
                mailInfos = _mailBLL.SearchByFilterAndText(sql, syncMailDatetime, "%" + searchText + "%", textStastus);
            }
            else
            {
                // The anchor's date is bound twice and its Uid once, matching the paging clause.
                mailInfos = _mailBLL.SearchHistoryByFilterAndText(sql, syncMailDatetime, _lastMailInfo.MailDate, _lastMailInfo.Uid, "%" + searchText + "%", textStastus);
            }
            return mailInfos;
        }

        /// <summary>
        /// Removes every occurrence of each selected filter's text. Example: "STAR INVOICE" with a
        /// filter whose text is "Star" becomes " INVOICE".
        /// </summary>
        private string GetNewSearchText()
        {
            //搜索条件包含filter关键词时，将key从搜索条件中去掉，没有去重，只去全部
            var searchText = _searchText.ToUpperInvariant();
            foreach (var t in _selectedFilterModelList)
            {
                searchText = searchText.Replace(t.Text.ToUpperInvariant(), string.Empty);
            }
            return searchText;
        }

        private string StitchMailListCondition(string sql)
        {
            // All adds the selected filters, Me adds SecurityType 2 or 3 plus the filters, and
            // Unread adds ReadStatus 0 or 2 without the selected filters.
            switch (_mailListTab)
            {
                case MailListTabEnum.All:
                    sql = StitchFilterCondition(sql);
                    break;
                case MailListTabEnum.Me:
                    sql += $" and (SecurityType=={2} or SecurityType=={3})";
                    sql = StitchFilterCondition(sql);
                    break;
                case MailListTabEnum.Unread:
                    sql += $" and (ReadStatus=={0} or ReadStatus=={2})";
                    break;
                default:
                    break;
            }
            return sql;
        }

        private string StitchFilterCondition(string sql)
        {
            if (_selectedFilterModelList.Count > 0)
            {
                // Each selected filter ANDs one more clause, so several filters narrow the result
                // together.
                foreach (var model in _selectedFilterModelList)
                {
                    switch (model.MailSearchFilter)
                    {
                        case MailSearchFilterEnum.SecurityType:
                            sql += $" and SecurityType=={1} ";
                            break;
                        case MailSearchFilterEnum.HasAttachment:
                            sql += $" and HasAttach=={1} ";
                            break;
                        case MailSearchFilterEnum.Star:
                            sql += $" and (StarStatus=={1} or StarStatus={3}) ";
                            break;
                        default:
                            break;
                    }
                }
            }
            return sql;
        }

        public void BeginResolve(int firstVisibleItemIndex, int lastItemIndex, bool isNeedReparse = false)
        {
            // Nothing resolves until certificate initialization has completed.
            if (!CurrentApp.IsCertInitCompleted)
            {
                return;
            }
            _firstVisibleItemIndex = firstVisibleItemIndex;
            //第一次需要给默认7条解析
            if (MailListModels.Count <= lastItemIndex)
            {
                _lastItemIndex = MailListModels.Count - 1;
            }
            else
            {
                _lastItemIndex = lastItemIndex;
            }
            Task.Run(() =>
            {
                try
                {
                    // Set at the start, which overrides an earlier false from PullUpMoreData or
                    // IsCanResolve.
                    _isCanResolve = true;
                    for (int j = firstVisibleItemIndex; j <= _lastItemIndex; j++)
                    {
						if (!_isCanResolve || _isStopAddOrResolve)
                        {
                            break;
                        }
                        // Reads MailListModels from the worker thread by index; any exception ends
                        // the loop silently.
                        MailResolverPartialContent(MailListModels[j], isNeedReparse);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        private void MailResolverPartialContent(MailListModel mailListModel, bool isNeedReparse = false)
        {
            lock (_lockResolverObj)
            {
                // Checked again inside the lock, since the state may have changed while the loop
                // waited.
                if (!CurrentApp.IsCertInitCompleted)
                {
                    return;
                }
                // A full parse happens only when the summary is missing or the result needs
                // resolving, and the message has a stored path.
                bool needResolveByUi = (string.IsNullOrEmpty(mailListModel.MailSummary) || MailHelper.IsNeedResove(mailListModel.ResolveResult)) && mailListModel.MimeMessagePath != null;
                // A reparse is done only on request, and only for rows whose last result was a
                // certificate or unknown error.
                bool needReparse = isNeedReparse
                                   && (mailListModel.ResolveResult == ResolveMailResult.CERT_ERROR
                                       || mailListModel.ResolveResult == ResolveMailResult.CERT_CHANGE
                                       || mailListModel.ResolveResult == ResolveMailResult.UNKOWN_ERROR);
                if (needResolveByUi || needReparse)
                {
                    var mailBodyInfo = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(mailListModel.Id);
                    if (mailBodyInfo?.BodyContent == null)
                    {
                        return;
                    }
                    // The stored raw body is parsed with MimeKit from an in-memory stream, with
                    // persistent set to false.
                    MimeMessage mimeMessage = new MimeParser(new MemoryStream(mailBodyInfo.BodyContent), false).ParseMessage();
                    if (mimeMessage != null)
                    {
                        var resolveMailModel = new ResolveMailModel(mailListModel.MailAccount, mailListModel.SecurityType, mailListModel.ResolveResult, mailListModel.MatchSenderSignCertEmail, mailListModel.MatchSenderEncryptCertEmail, mailListModel.MatchCurrentReceiverEncryptCertEmail, mailListModel.CertAfterDate, mailListModel.MailDate)
                        {
                            SenderMailAddress = StringFormatHelper.GetEmailAddress(mailListModel.MailFrom, true).ToLowerInvariant().Trim()
                        };

                        // ResolveMail writes its summary and results into resolveMailModel, which
                        // are then copied back to the row.
                        ResolveMailHelper.ResolveMail(mimeMessage, resolveMailModel);
                        mailListModel.MailSummary = resolveMailModel.MailSummary;
                        mailListModel.SummaryType = resolveMailModel.SummaryType;

                        // The database is written only when the resolve result changed.
                        if (mailListModel.ResolveResult != resolveMailModel.ResolveResult)
                        {
                            UpdateResolveMailResult(mailListModel, resolveMailModel);
                        }
                        ChangeBingCertLevel(mailListModel);
                    }
                }
                else if (mailListModel.MimeMessagePath == null && mailListModel.Size >= 1024 * 1024 && string.IsNullOrEmpty(mailListModel.MailSummary))
                {
                    // Mail of at least 1 MiB (1048576 bytes) with no stored message gets a "tap to
                    // download" summary unless it could be downloaded automatically on Wi-Fi or
                    // with downloading allowed.
                    bool canAutoDownload = CurrentApp.IsNetworkConnected && (CurrentApp.NetworkType == ConnectionType.WiFi || CurrentApp.Download);
                    if (!canAutoDownload)
                    {
                        mailListModel.SummaryType = MailSummaryType.NEEDLARGE;
                        mailListModel.MailSummary = AppResource.此邮件大于1MB_点击下载;
                    }
                }
                else
                {
                    // Rows needing no parse show a fixed text for empty or unparsable content;
                    // other summary types keep their summary.
                    if (mailListModel.SummaryType == MailSummaryType.IS_EMPTY)
                    {
                        mailListModel.MailSummary = AppResource.此邮件没有文字内容;
                    }
                    else if (mailListModel.SummaryType == MailSummaryType.IS_ERROR)
                    {
                        mailListModel.MailSummary = AppResource.邮件格式解析失败;
                    }
                }
            }
        }

        private void UpdateResolveMailResult(MailListModel mailListModel, ResolveMailModel resolveMailModel)
        {
            mailListModel.SecurityType = resolveMailModel.SecurityType;
            mailListModel.ResolveResult = resolveMailModel.ResolveResult;
            mailListModel.MatchSenderSignCertEmail = resolveMailModel.MatchSenderSignCertEmail;
            mailListModel.MatchSenderEncryptCertEmail = resolveMailModel.MatchSenderEncryptCertEmail;
            mailListModel.MatchCurrentReceiverEncryptCertEmail = resolveMailModel.MatchCurrentReceiverEncryptCertEmail;
            mailListModel.CertLevel = resolveMailModel.CertLevel;
            // Example: ResolveResult 3, MatchSenderSignCertEmail 1 and CertLevel 2 give "3|1|2".
            mailListModel.BindingResolveResult = (int) mailListModel.ResolveResult + "|" + (int) mailListModel.MatchSenderSignCertEmail + "|" + mailListModel.CertLevel;
            //附件状态判断，只有存储可以判断邮件是否有附件
            if (_folderModel.Id == mailListModel.MailFolderId && _folderModel.FolderAttribute == FolderAttributeType.Storage)
            {
                mailListModel.HasAttachment = false;
            }
            else
            {
                mailListModel.HasAttachment = resolveMailModel.HasAttachment;
            }
            mailListModel.HasAttachment = resolveMailModel.HasAttachment;
            mailListModel.TsaStatus = resolveMailModel.TsaStatus;

            // Persists the new result so the row stays resolved after a reload.
            _mailBLL.UpdateResolveResultForList(mailListModel.Id, resolveMailModel);
        }

        private void ChangeBingCertLevel(MailListModel mailListModel)
        {
            int expireLevel = 0;
            // DateTime.MinValue plus two years is the start of year 3, so a default, unset
            // LastVerifytime gives level 0 and any real time gives 1. Example: CertLevel 2 with a
            // real time gives "2|1".
            if (mailListModel.LastVerifytime > DateTime.MinValue.AddYears(2))
            {
                expireLevel = 1;
            }
            mailListModel.BingCertLevel = mailListModel.CertLevel + "|" + expireLevel;
        }

        internal void PullUpMoreData(int lastItemIndex)
        {
            if (_isSliding || !_isOneTimeLoadFinish)
            {
                return;
            }
            bool isNeedLoadMore = false;
            if (Device.RuntimePlatform == Device.iOS)
            {
                // lastItemIndex is the index of the last visible row. Example: 40 rows with index
                // 39 means the end has been reached.
                var isScrollToAbout = MailListModels.Count - lastItemIndex == 1;
                if (isScrollToAbout)
                {
                    _showCount = _lastItemIndex - _firstVisibleItemIndex;
                }
                var isCanPullToMore = MailListModels.Count - _showCount - lastItemIndex <= 1;
                isNeedLoadMore = isScrollToAbout || isCanPullToMore;
            }
            else
            {
                // Loads when fewer than 7 rows remain below. Example: 40 rows with index 34 leaves
                // 6, so the next page loads.
                isNeedLoadMore = MailListModels.Count - lastItemIndex < 7;
            }
            if (!isNeedLoadMore)
            {
                return;
            }
            // Stops a running resolve loop so it does not compete with the new page.
            _isCanResolve = false;
            if (_isOneTimeLoadFinish)
            {
                // Marked busy before waiting, so repeat scroll calls return at the first check.
                _isOneTimeLoadFinish = false;
                if (_resetEvent.WaitOne())
                {
                    Task.Run(() => BindData(true));
                }
            }
        }

        private void AddToSearchHistoryInfos(string text)
        {
            if (_folderModel == null || string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            // An existing entry with the same trimmed text gets a new time and moves to the front
            // instead of being added twice.
            var searchInfo = _mailSearchHistoryBLL.GetInfoBySearchText(_folderModel.MailAccount, text.Trim());
            if (searchInfo != null)
            {
                var tempSearchInfo =
                    SearchHistoryInfos.FirstOrDefault((t) => t.SearchText == searchInfo.SearchText);
                if (tempSearchInfo != null)
                {
                    SearchHistoryInfos.Remove(tempSearchInfo);
                }
                searchInfo.SearchTime = DateTime.Now;
                _mailSearchHistoryBLL.Update(searchInfo);
            }
            else
            {
                searchInfo = new MailSearchHistoryInfo()
                {
                    MailAccount = _folderModel.MailAccount,
                    FolderId = _folderModel.Id,
                    SearchText = text.Trim(),
                    SearchTime = DateTime.Now
                };

                _mailSearchHistoryBLL.Add(searchInfo);
            }
            // The newest search always goes first in the list.
            SearchHistoryInfos.Insert(0, searchInfo);
        }

        public void RemoveFromSearchHistoryInfos(MailSearchHistoryInfo searchInfo, Action hidesearchFotter)
        {
            // The list entry is removed only if the database delete succeeded.
            if (_mailSearchHistoryBLL.Delete(searchInfo.Id))
            {
                SearchHistoryInfos.Remove(searchInfo);
                if (SearchHistoryInfos.Count <= 0)
                {
                    // Called once the history is empty, e.g. to hide the history footer.
                    hidesearchFotter?.Invoke();
                }
            }
        }

        public void UpOrDown(bool isUpOrDown)
        {
            // Stored as given; PullUpMoreData loads nothing while it is true.
            _isSliding = isUpOrDown;
        }

        internal void IsCanResolve(bool isCanResolve)
        {
            _isCanResolve = isCanResolve;
        }

        public void DisposeData()
        {
            // Makes any BindData still running drop its result.
            _searchGeneration++;
            _isStopAddOrResolve = true;
            _isCanResolve = false;
            // Releases any Search or PullUpMoreData waiting on the event.
            _resetEvent.Set();
            MailListModels.Clear();
            // Clearing the anchor makes the next query fetch the first page again.
            _lastMailInfo = null;
        }

        public bool ClearHistory()
        {
            if (_folderModel == null)
            {
                return false;
            }
            // Deletes the history for the whole account; the in-memory list is cleared only when
            // that succeeds.
            if (_mailSearchHistoryBLL.DeleteByAccount(_folderModel.MailAccount))
            {
                SearchHistoryInfos.Clear();
                return true;
            }
            return false;
        }
    }
}
