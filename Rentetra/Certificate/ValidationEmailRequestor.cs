/*
 * Requests a verification email for one account and waits for its code to arrive.
 * StartRequestValidationEmail checks the local record of sent message ids, may ask the PKI email
 * service to send another mail under a fresh GUID, and then polls the account's mail helper for a
 * code matching any sent id. A found code fills ValidCode, MessageId and PinCode. A failed search
 * sets SearchValidationEmailFailed and increments the failure count on the GetCertFailedInfo
 * passed in. That record's send and failure counts are changed here and saved through
 * GetCertFailedBLL.
 */
using System;
using System.Collections.Generic;
using Rentetra.SDK;
using Rentetra.SDK.Enum;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Server.Service;
using Rentetra.Helper;
using Rentetra.Dependencies;
using Branenor.Portable.MSModel;

namespace Rentetra.Certificate
{
    public class ValidationEmailRequestor : LogBuilder
    {
        /// <summary>
        /// Stays null until SearchValidationEmail finds a code, together with MessageId and
        /// PinCode.
        /// </summary>
        public string ValidCode { get; private set; }
        public string MessageId { get; private set; }
        public string PinCode { get; private set; }

        /// <summary>
        /// True only when a search ran and found nothing. A run that never searched leaves it
        /// false, which lets the caller tell the two cases apart.
        /// </summary>
        public bool SearchValidationEmailFailed { get; private set; }

        string _mailAccount = string.Empty;
        public ValidationEmailRequestor(string mailAccount)
        {
            _mailAccount = mailAccount;
        }

        public bool StartRequestValidationEmail(GetCertFailedInfo getCertFailedInfo)
        {
            SearchValidationEmailFailed = false;
            string mailAccount = _mailAccount;

            // When the local message-id check returns false, nothing is sent or searched.
            // Otherwise allSendMessageId holds the ids sent so far.
            if (!ValidationMessageIdHandler.CheckLocalMessageIds(mailAccount, out List<string> allSendMessageId))
            {
                AddLog("请求PKI发送验证码邮件超过100次;");
                return false;
            }
            if (NeedSendValidationEmail(getCertFailedInfo))
            {
                var messageId = string.Empty;
                // A new GUID id is produced and recorded with its send result even when the send
                // fails, and it is added to the ids to search for.
                var sendResult = SendValidationEmail(mailAccount, getCertFailedInfo.EmailSendCount, ref messageId);
                ValidationMessageIdHandler.AddMessageId(mailAccount, messageId, sendResult);
                allSendMessageId.Add(messageId);
                if (sendResult)
                {
                    // The count rises only on a successful send. With the limit of 2 this means at
                    // most two successful sends: count 0 sends and becomes 1, count 1 sends and
                    // becomes 2, and count 2 sends nothing.
                    getCertFailedInfo.EmailSendCount++;
                    var bll = BusinessFactory.GetInstance<GetCertFailedBLL>();
                    bll.Update(getCertFailedInfo, false);
                }
            }
            var certAppRequest = new CertificateAppRequest
            {
                SentTime = DateTime.Now.AddDays(-7),
                MessageId = new List<string>()
            };
            certAppRequest.MessageId.AddRange(allSendMessageId);
            // With no ids to match, the method returns false without marking the search as failed.
            if (allSendMessageId.Count > 0)
            {
                var searchResult = SearchValidationEmail(mailAccount, certAppRequest);
                if (!searchResult)
                {
                    SearchValidationEmailFailed = true;
                    getCertFailedInfo.EmailFailedCount++;
                    var bll = BusinessFactory.GetInstance<GetCertFailedBLL>();
                    bll.Update(getCertFailedInfo, false);
                    AddLog($"验证码获取失败; 失败次数:{getCertFailedInfo.EmailFailedCount};");
                }
                return searchResult;
            }
            return false;
        }

        bool NeedSendValidationEmail(GetCertFailedInfo getCertFailedInfo)
        {
            if (getCertFailedInfo.EmailSendCount >= 2)
            {
                AddLog("请求PKI发送验证码邮件达到2次; 不再重试;");
                return false;
            }
            return true;
        }

        bool SendValidationEmail(string mailAccount, int emailSendCount, ref string newMessageId)
        {
            try
            {
                // The id is generated before any lookup, so the caller always has an id to record,
                // even when the server lookup fails.
                newMessageId = Guid.NewGuid().ToString();
                AddLog($"正在请求PKI发送验证码邮件;");
                var receiveMailServer = BusinessFactory.GetInstance<MailServerBLL>().GetIncomingMailServer(mailAccount);
                if (receiveMailServer == null)
                {
                    return false;
                }

                // The UI language follows the app setting. The second language is Chinese only
                // when the local zone's standard UTC offset is exactly +8 hours, because
                // BaseUtcOffset ignores daylight saving.
                Language language = Comm.CurrentApp.IsChineseLang() ? Language.ZH_CN : Language.EN;
                Language mLanguage = TimeZoneInfo.Local.BaseUtcOffset.TotalHours == 8 ? Language.ZH_CN : Language.EN;

                // The attempt number sent is one more than the successful sends so far, so the
                // first request passes 1.
                var sendResult = EmailService.SendPKINew(newMessageId, mailAccount, language, mLanguage, emailSendCount + 1, receiveMailServer.ServerName);
                AddLog($"请求PKI发送验证码邮件 - {(sendResult ? "成功" : "失败")}");
                return sendResult;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        bool SearchValidationEmail(string mailAccount, CertificateAppRequest certAppRequest)
        {
            try
            {
                AddLog("正在检测验证码邮件;");

                string validCode = "";
                string messageId = string.Empty;
                string pinCode = string.Empty;
                // A missing dictionary entry throws KeyNotFoundException, which the catch turns
                // into false.
                IMailHelper helper = Comm.CurrentApp.MailHelperDic[mailAccount];

                //超时机制
                bool stopCycleBool = false;
                IUserDefinedTimer _timerCertStop = UserDefinedTimer.GetTimer();
                _timerCertStop.Interval = 5 * 60 * 1000;//5分钟，可根据需求设置
                // After five minutes the handler sets the stop flag that the polling loop checks,
                // and it stops its own timer.
                _timerCertStop.TimerElapsed += () =>
                {
                    stopCycleBool = true;
                    _timerCertStop.StopTimer();
                };
                _timerCertStop.StartTimer();

                //防止死循环
                while (validCode == "")
                {
                    //退出循环条件1:等待获取验证码邮件超时
                    if (stopCycleBool || Comm.CurrentApp.DefaultAccountModel.MailAccount != mailAccount)
                    {
                        // The loop also ends when the app's default account is no longer this
                        // account.
                        break;
                    }
                    if (Comm.CurrentApp.IsNetworkConnected)
                    {
                        // A null result also ends the loop, because the condition compares against
                        // the empty string. The IsNullOrEmpty check below then treats it as no
                        // code.
                        validCode = helper.MatchVerificationCode(mailAccount, certAppRequest, out messageId, out pinCode);
                    }
                    else
                    {
                        // While offline, the loop waits through DelayThreadSleap before checking
                        // the timeout and network again.
                        CustomAlertDialog.Instance.DelayThreadSleap(5 * 1);
                    }
                }
                // Stopping here covers loop exits where the timer has not fired yet.
                _timerCertStop.StopTimer();

                if (string.IsNullOrEmpty(validCode))
                {
                    return false;
                }

                ValidCode = validCode;
                MessageId = messageId;
                PinCode = pinCode;

                AddLog($"验证码获取成功;");
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
