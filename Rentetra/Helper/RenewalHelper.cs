/*
 * Shows the default account's unread renewal notices in one dialog, marks them read, and builds
 * order-page URLs on the client web site. ShowRenewalDialog loads the notices, displays the newest
 * one, and wires the confirm and cancel buttons to GotoRenewalPage and CancelAction. Each of these
 * paths ends in UpdateNotice, which marks every loaded notice read, saves them and, on success,
 * sends the ChangeNoticeImage message. The business objects are static fields obtained once for
 * the class.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Branenor.Portable.Business;
using Common = Branenor.Portable.Common;
using Branenor.Portable.Res;
using Branenor.Server.Common;
using Rentetra.Comm;
using Rentetra.Dependencies;

namespace Rentetra.Helper
{
    public class RenewalHelper
    {
        public const string LANG_CN = "zh-cn";
        public const string LANG_EN = "en-us";

        private static CertificateBLL bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();
        private static NoticeBLL noticeBLL = BusinessFactory.GetInstance<NoticeBLL>();
        private static LogBLL logBLL = BusinessFactory.GetInstance<LogBLL>();

        /// <summary>
        /// 获取续费提醒，如果获取到就弹出对话框
        /// </summary>
        public static void ShowRenewalDialog(Page page)
        {           
            // Called outside the try block; GetNoticeInfos catches its own errors and returns
            // null, which the checks below handle.
            var lists = GetNoticeInfos();
            try
            {
                if (lists!=null&&lists.Count>0)
                {                    
                    NoticeInfo model = lists[0];
                    // With several notices, only the one with the latest MsgTime is shown, but
                    // every loaded notice is passed to the callbacks and marked read.
                    if (lists.Count > 1)
                    {
                        model = lists.OrderByDescending(a=>a.MsgTime).FirstOrDefault();
                    }
                    CustomAlertDialog.Instance.ShowCustomDialog(page, () => {
                        GotoRenewalPage(lists, page.Navigation);
                    }, () =>
                    {
                        CancelAction(lists);
                    }, model?.MsgTitle, AppResource.现在续费, AppResource.关闭, model?.MsgContent, false);
                }
            }
            catch (Exception ex)
            {
                logBLL.AddErrorLog("ShowRenewalDialog throw a exception:"+ex.ToString());          
            }
            finally
            {
                // Runs once ShowCustomDialog returns or throws, so the notices are marked read at
                // that point. Either button handler later calls UpdateNotice again on the same
                // list.
                if (lists != null && lists.Count > 0)
                {
                    UpdateNotice(lists);
                }
            }
        }

        private static void CancelAction(List<NoticeInfo> lists)
        {
            UpdateNotice(lists);
        }

        private static void UpdateNotice(List<NoticeInfo> lists)
        {
            lists.ForEach(t => {
                t.MsgReadStatus = Common.Enum.NoticeReadStatus.已读通知;
            });
            // UpdateALL returns a count; zero or less is logged as a failure, and no message is
            // sent.
            var result = noticeBLL.UpdateALL(lists);
            if (result <= 0)
            {
                logBLL.AddErrorLog("更新续费通知为已读失败");
            }
            else
            {
                // Subscribers to "ChangeNoticeImage" are notified only after a successful save.
                MessagingCenter.Send<object>(new object(), "ChangeNoticeImage");
            }
        }

        /// <summary>
        /// Because this is async void, no caller can await it or catch its exceptions. Errors from
        /// GoToBuyPage are therefore logged here, and the notices are marked read either way.
        /// </summary>
        private static async void GotoRenewalPage(List<NoticeInfo> lists, INavigation navigation)
        {
            try
            {
                await new LoginWebsiteHelper().GoToBuyPage(CurrentApp.DefaultAccountModel.MailAccount, false);
            }
            catch (Exception ex)
            {
                logBLL.AddErrorLog("GotoRenewalPage throw a exception:" + ex.ToString());
            }
            finally
            {
                UpdateNotice(lists);
            }
        }

        public static string GetIndexPage(string clientPageFlag)
        {
            // With a Chinese UI the URL is "{WebSite}/zh-cn/order/myorder/", otherwise it uses
            // en-us; the result is then escaped with EscapeUriString.
            string lang = CurrentApp.IsChineseLang() ? LANG_CN : LANG_EN;
            var url = string.Format("{0}/{1}/order/myorder/", Client.WebSite, lang);
            url = System.Uri.EscapeUriString(url);
            // Without a flag, the plain order URL is returned. With flag "x", the result is
            // "{WebSite}/passport?id=x&ret=" followed by that URL, which FormatReturnUrl inserts
            // as is.
            if (String.IsNullOrEmpty(clientPageFlag)) return url;
            return FormatReturnUrl(clientPageFlag, url);
        }

        private static string FormatReturnUrl(string flag, string url)
        {
            return string.Format("{0}/passport?id={1}&ret={2}", Client.WebSite, flag, url);
        }

        /// <summary>
        /// 获取消息通知、
        /// </summary>
        private static List<NoticeInfo> GetNoticeInfos()
        {            
            try
            {
                // Errors are logged and become null, so ShowRenewalDialog then shows nothing.
                var lists = noticeBLL.GetNoticeInfosUnread(CurrentApp.DefaultAccountModel.MailAccount, Common.Enum.NoticeType.续费通知);
                return lists;                
            }
            catch (Exception ex)
            {
                logBLL.AddErrorLog("GetNoticeInfos throw a exception:" + ex.ToString());
                return null;
            }            
        }




        /// <summary>
        /// 测试用 增加几个通知
        /// </summary>
        public static void TestAdd()
        {
            // Removes every renewal notice of this type, then adds eight unread ones, two per pass
            // for i from 1 to 4, each with MsgTime i days ahead.
            noticeBLL.DeleteAllByType(Common.Enum.NoticeType.续费通知);
            var models = new List<NoticeInfo>();
            for (var i = 1; i < 5; i++)
            {
                models.Add(new NoticeInfo
                {
                    MailAccount = "user2@mail.example",
                    MsgTitle = "续费通知",
                    MsgContent = string.Format("您购买的某某服务将于2020-07-{0}到期，请尽快续费，8折优惠！", i),
                    MsgTime = DateTime.Now.AddDays(i),
                    MsgReadStatus = Common.Enum.NoticeReadStatus.未读通知,
                    MsgType = Common.Enum.NoticeType.续费通知
                });
                models.Add(new NoticeInfo
                {
                    MailAccount = "user6@mail.example",
                    MsgTitle = "续费通知",
                    MsgContent = string.Format("您购买的某某服务将于2020-06-{0}到期，请尽快续费，8折优惠！", i),
                    MsgTime = DateTime.Now.AddDays(i),
                    MsgReadStatus = Common.Enum.NoticeReadStatus.未读通知,
                    MsgType = Common.Enum.NoticeType.续费通知
                });
            }

            var result = noticeBLL.AddAll(models);
            if (result == false)
            {
                logBLL.AddErrorLog("增加消息通知测试数据失败");
            }
            

        }


    }
}
