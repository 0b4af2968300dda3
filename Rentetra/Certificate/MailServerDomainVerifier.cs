/*
 * Decides whether a mail account's server domain can be trusted by comparing local DNS results
 * with IP lists from the Branenor mail-setting service, retrying each service call once when it
 * returns nothing. VerifyDomainIP is the core check that VerifyMailServerName, VerifyAutodiscover
 * (through VerifyMailAccount) and the Autodiscover host check all use. When local and server IPs
 * disagree, accounts from a few known providers get a last chance: the failed IPs are sent back to
 * the service for judgement. VerifyDomain and VerifyAccountSuffix are standalone checks, and every
 * step writes to the log inherited from LogBuilder.
 */
using Branenor.Portable.Common.Enum.Mail;
using Rentetra.Dependencies;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request.MailSetting;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;


namespace Rentetra.Certificate
{
	/// <summary>
	///手机端需要给每个邮箱做域名信任链判断。这部分功能依赖服务端API。
	/// </summary>
	public class MailServerDomainVerifier : LogBuilder
	{
		/// <summary>
		/// 通过域名获取IP
		/// </summary>
		/// <param name="mailDomain"></param>
		/// <param name="ipListResult"></param>
		/// <returns></returns>
		public int GetIPListByMailDomain(string mailAccount, string mailDomain, out List<string> ipListResult, bool isLocal = false)
		{
			// The out list is created before any request, so callers get an empty, non-null list
			// on every failure path.
			ipListResult = new List<string>();
			int errorCode = 0;
			// get mail server ip list by domain
			var request = new DomainIPGetRequest();
			request.Domains = new List<string> { mailDomain };
			request.Connect.Email = mailAccount;
			request.IsLocal = isLocal;
			var response = Branenor.Server.Service.MailSettingService.GetDomainIPs(request);
			// A null response or a null Result triggers exactly one more identical request; the
			// checks below apply to whichever response came last.
			if (response == null || response.Result == null)
			{
				response = Branenor.Server.Service.MailSettingService.GetDomainIPs(request);
			}
			// Error codes: -1 no response, -2 no Result, -3 no HostAddress entries, -4 first entry
			// has no IPs; 0 means success, and callers test for a negative value.
			if (response == null)
			{
				errorCode = -1;
				AddLog($"——通过域名获取IP失败; 帐号:{mailAccount}; 域名:{mailDomain}");
				return errorCode;
			}
			if (response.Result == null)
			{
				errorCode = -2;
				AddLog($"——通过域名获取IP失败; 帐号:{mailAccount}; 域名:{mailDomain}; Result为空");
				if (!string.IsNullOrEmpty(response.ErrorMessage))
				{
					AddLog($"——通过域名获取IP失败; 帐号:{mailAccount}; 域名:{mailDomain}; 错误信息: {response.ErrorMessage}");
				}
				return errorCode;
			}
			if (response.Result.HostAddress == null || response.Result.HostAddress.Count == 0)
			{
				errorCode = -3;
				AddLog($"——通过域名获取IP失败; 帐号:{mailAccount}; 域名:{mailDomain}; HostAddress为空");
				return errorCode;
			}
			if (response.Result.HostAddress[0].IPs == null || response.Result.HostAddress[0].IPs.Count == 0)
			{
				errorCode = -4;
				AddLog($"——通过域名获取IP失败; 帐号:{mailAccount}; 域名:{mailDomain}; IP列表为空");
				return errorCode;
			}
			// Only the first HostAddress entry's IPs are returned; any further entries in the
			// response are ignored.
			ipListResult.AddRange(response.Result.HostAddress[0].IPs);
			return errorCode;
		}

		/// <summary>
		/// Maps the account protocol onto the service's MailSettingType; any protocol other than
		/// SMTP, IMAP or POP3 returns false before a request is sent.
		/// </summary>
		public bool VerifyDomain(string mailAccount, string mailDomain, MailProtocolType protocolType)
		{
			AddLog("本地检测不通过,开始请求服务端检测【邮箱与邮箱服务器配置之间的关系是否可信】; (" + mailAccount + "/" + mailDomain + "/" + protocolType.ToString() + ")");
			MailSettingType iPTye = MailSettingType.SMTP;
			if (protocolType == MailProtocolType.SMTP)
			{
				iPTye = MailSettingType.SMTP;
			}
			else if (protocolType == MailProtocolType.IMAP)
			{
				iPTye = MailSettingType.IMAP;
			}
			else if (protocolType == MailProtocolType.POP3)
			{
				iPTye = MailSettingType.POP3;
			}
			else
			{
				return false;
			}
			var request = new IPsGetRequest()
			{
				MailSetting = mailDomain,
				MailSettingType = iPTye,
				HowGetPara = MailGetParaType.Auth,
				IsDetectAgain = true
			};
			request.Connect.Email = mailAccount;
			var response = Branenor.Server.Service.MailSettingService.IPsGet(request);
			// Only a null response is retried; a response with a non-zero Status is accepted as
			// the answer.
			if (response == null)
			{
				response = Branenor.Server.Service.MailSettingService.IPsGet(request);
			}
			if (response == null)
			{
				AddLog("检测结果为空;");
				return false;
			}
			var txt = response.Status == 0 ? "成功" : "失败";
			AddLog($"检测结果: {response.Status}({txt});");

			return response.Status == 0;
		}

		/// <summary>
		/// 验证域名获取地址跟本地解析的是否一致
		///1 获取域名的IP地址
		///2 对比都是同一个IP地址
		/// </summary>
		/// <param name="mailAccount"></param>
		/// <param name="mailDomain"></param>
		/// <returns></returns>
		public bool VerifyDomainIP(string mailAccount, string mailDomain)
		{
			// Runs up to three comparison rounds, returning true as soon as one passes: local DNS
			// against the first server list, then against the union of two server lists, then a
			// fresh local resolve against that union. The failed-IP lists are shared across all
			// rounds.
			AddLog("——对比域名(" + mailDomain + ")本地解析结果 和 服务器解析结果;");

			List<string> DNSIPV4s;
			List<string> DNSIPV6s;
			DNSHepler dnsHepler = new DNSHepler();
			// A failed local resolve ends the check with false; the service is never asked.
			if (!dnsHepler.GetIPHostEntry(mailDomain, out DNSIPV4s, out DNSIPV6s))
			{
				AddLog("——本地解析邮箱服务器域名失败; 域名:" + mailDomain + ";");
				return false;
			}
			AddIPLog(DNSIPV4s, mailAccount, "——本地1IPV4");
			AddIPLog(DNSIPV6s, mailAccount, "——本地1IPV6");

			List<string> serverIPs;
			// Any negative code from the server lookup, for example -3 when no HostAddress comes
			// back, fails the whole check.
			if (GetIPListByMailDomain(mailAccount, mailDomain, out serverIPs) < 0) return false;

			List<string> CheckFailedIPV4s = new List<string>();
			List<string> CheckFailedIPV6s = new List<string>();

			AddIPLog(serverIPs, mailAccount, "——第一次服务端解析域名结果");
			// IPv4 passes only when every local address is in the server list; IPv6 passes when at
			// least one is, or when there are no local addresses of that kind.
			var CheckV4IPResult1 = CheckIPV4(serverIPs, DNSIPV4s, mailAccount, ref CheckFailedIPV4s);
			var CheckV6IPResult1 = CheckIPV6(serverIPs, DNSIPV6s, mailAccount, ref CheckFailedIPV6s);
			if (CheckV4IPResult1 && CheckV6IPResult1) return true;

			List<string> serverIPs1;
			if (GetIPListByMailDomain(mailAccount, mailDomain, out serverIPs1) < 0) return false;
			AddIPLog(serverIPs1, mailAccount, "——第二次服务端解析域名结果");
			// The first server list is appended so round two tests against both answers. Example:
			// server returns [A] then [B], local has A and B; round one fails on B, round two
			// passes.
			serverIPs1.AddRange(serverIPs);
			var CheckV4IPResult2 = CheckIPV4(serverIPs1, DNSIPV4s, mailAccount, ref CheckFailedIPV4s);
			var CheckV6IPResult2 = CheckIPV6(serverIPs1, DNSIPV6s, mailAccount, ref CheckFailedIPV6s);
			if (CheckV4IPResult2 && CheckV6IPResult2) return true;

			List<string> DNSIPV4s1;
			List<string> DNSIPV6s1;
			// Local DNS is resolved again, because a second lookup may return different addresses
			// than the first.
			if (!dnsHepler.GetIPHostEntry(mailDomain, out DNSIPV4s1, out DNSIPV6s1))
			{
				AddLog("——本地解析邮箱服务器域名失败; 域名:" + mailDomain + ";");
				return false;
			}

			AddIPLog(DNSIPV4s1, mailAccount, "——本地2IPV4");
			AddIPLog(DNSIPV6s1, mailAccount, "——本地2IPV6");

			var CheckV4IPResult22 = CheckIPV4(serverIPs1, DNSIPV4s1, mailAccount, ref CheckFailedIPV4s);
			var CheckV6IPResult22 = CheckIPV6(serverIPs1, DNSIPV6s1, mailAccount, ref CheckFailedIPV6s);
			if (CheckV4IPResult22 && CheckV6IPResult22) return true;

			//检测失败判断是否为已知邮箱服务商
			var serverType = GetMailServerType(mailAccount, mailDomain);
			// Only Gmail, Microsoft, Yandex and Yahoo accounts reach the server-side fallback;
			// every other account fails here.
			if (serverType == MailServerType.None) return false;
			// The lists gather failures from up to three rounds, so Distinct removes repeats of
			// the same IP before upload.
			return CheckFailedIPInServer(mailAccount, mailDomain, serverType, CheckFailedIPV4s.Distinct().ToList(), CheckFailedIPV6s.Distinct().ToList());
		}

		private bool VerifyMailAccount(string mailAccount)
		{
			var result = false;
			try
			{
				AddLog("开始验证邮箱域名是否可信（如果可信则查询AutoDiscover）; (" + mailAccount + ")");
				// Empty pieces are dropped, so "user@" gives one part and "a@b@c" three; both are
				// rejected by the length test.
				var array = mailAccount.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
				if (array.Length != 2) return false;
				result = VerifyDomainIP(mailAccount, array[1]);//检测是否可信
				return result;
			}
			catch (Exception)
			{
				// Any exception counts as untrusted, and the finally block still logs the result,
				// which is false unless VerifyDomainIP finished.
				return false;
			}
			finally
			{
				AddLog("验证结果: [" + result.ToString() + "];");
			}
		}

		public bool VerifyAccountSuffix(string mailAccount, string mailDomain)
		{
			var suffix = GetDomain(mailAccount);
			if (!string.IsNullOrEmpty(suffix) && mailDomain != null
				&& (string.Equals(mailDomain, suffix, StringComparison.OrdinalIgnoreCase)
					|| mailDomain.EndsWith("." + suffix, StringComparison.OrdinalIgnoreCase)))
			{
				AddLog("邮箱域名与邮箱服务器配置匹配; (" + mailAccount + "/" + mailDomain + ")");
				return true;
			}
			AddLog("邮箱域名与邮箱服务器配置不匹配; (" + mailAccount + "/" + mailDomain + ")");
			return false;
		}

		public bool VerifyAutodiscover(string mailAccount, string password, string mailServerName, MailProtocolType serverProtocolType)
		{
			// Autodiscover is only queried after the account's own domain passes VerifyDomainIP.
			if (!VerifyMailAccount(mailAccount)) return false;

			AddLog("开始查询Autodiscover;");
			MailServerSettingModel settings = null;
			string trustHost = string.Empty;
			string trustIP = string.Empty;
			try
			{
				// The incoming password is expected in encrypted form and is decrypted before the
				// Autodiscover query.
				password = Dependencies.Crypto.GetInstance().AesDecrypt(password);
				// A base UTC offset of exactly 8 hours selects DNSLocal.China; every other offset
				// selects DNSLocal.Other.
				var dnsLocal = TimeZoneInfo.Local.BaseUtcOffset.Hours == 8 ? DNSLocal.China : DNSLocal.Other;
				// trustHost and trustIP are filled by reference with the host and address that
				// answered the query, and they are used after the comparison.
				var protocolList = new MailSettingHelper().GetAutodiscover(dnsLocal, mailAccount, password, ref trustHost, ref trustIP);
				if (protocolList != null && protocolList.Count > 0)
				{
					settings = this.ProtocolToMailServerSetting(mailAccount, protocolList);
				}
			}
			catch (Exception)
			{

			}
			if (settings == null)//未查询到设置
			{
				AddLog("查询结果为空;");
				return false;
			}
			var infoStr = string.Empty;
			if (settings.EXCHANGE != null)
			{
				infoStr += settings.EXCHANGE.Server + "(Exchange); ";
			}
			if (settings.IMAP != null)
			{
				infoStr += settings.IMAP.Server + "(Imap); ";
			}
			if (settings.POP3 != null)
			{
				infoStr += settings.POP3.Server + "(Pop3); ";
			}
			AddLog("查询结果: " + infoStr);

			var checkResult = false;
			// Server names are compared with ordinal, case-sensitive equality; a protocol not
			// listed leaves the result false.
			switch (serverProtocolType)
			{
				// The SMTP case compares against the Exchange server, not an SMTP entry.
				case MailProtocolType.SMTP://只有SMTP 根本没有AutoDiscover,只是为了Exchange搞成SMTP类型，所以不会有半截子设置情况
					{
						if (settings.EXCHANGE != null && settings.EXCHANGE.Server == mailServerName)
						{
							checkResult = true;
						}
						break;
					}
				case MailProtocolType.IMAP:
					{
						if (settings.IMAP != null && settings.IMAP.Server == mailServerName)
						{
							checkResult = true;
						}
						break;
					}
				case MailProtocolType.POP3:
					{
						if (settings.POP3 != null && settings.POP3.Server == mailServerName)
						{
							checkResult = true;
						}
						break;
					}
			}
			AddLog("Autodiscover查询结果与邮箱服务器配置比对结果: [" + checkResult.ToString() + "];");
			if (checkResult)
			{
				// A matching setting is not enough: the host that served Autodiscover must also
				// pass VerifyDomainIP.
				var autodiscoverServer = trustHost;
				AddLog("开始检测 查询Autodiscover所用的地址是否可信;");
				if (this.VerifyDomainIP(mailAccount, autodiscoverServer))
				{
					AddLog("检测地址[" + autodiscoverServer + "/[" + trustIP + "]]安全;");
					return true;
				}
				AddLog("检测地址[" + autodiscoverServer + "/[" + trustIP + "]]不安全;");
				return false;
			}
			return false;
		}

		public bool VerifyMailServerName(string mailAccount, string mailServerName)
		{
			AddLog("正在检测邮箱服务器配置是否可信; 帐号: " + mailAccount + "; 邮箱服务器域名:" + mailServerName + ";");
			// The configured server name itself is the domain that local and server DNS results
			// are compared for.
			var checkresult = VerifyDomainIP(mailAccount, mailServerName);
			AddLog("检测邮箱服务器配置结果:[" + checkresult.ToString() + "];");
			return checkresult;
		}

		private MailServerType GetMailServerType(string mailAccount, string mailDomain)
		{
			// Checks run in this order and the first match wins; the result picks the provider
			// type sent with the failed-IP upload.
			if (IsGmailAccount(mailAccount))
			{
				return MailServerType.Google;
			}
			if (IsMicsoftAccount(mailAccount))
			{
				return MailServerType.Microsoft;
			}
			if (IsYandexAccount(mailAccount))
			{
				return MailServerType.Yandex;
			}
			if (IsYahooAccount(mailAccount))
			{
				return MailServerType.Yahoo;
			}
			return MailServerType.None;
		}

		/// <summary>
		/// Sends the distinct failed IPv4 and IPv6 addresses with the provider type; the service's
		/// boolean Result is the final verdict.
		/// </summary>
		private bool CheckFailedIPInServer(string mailAccount, string mailDomain, MailServerType serverType, List<string> ipV4List, List<string> ipV6List)
		{
			AddLog("——上传本地检验失败IP至服务器检测; 帐号: " + mailAccount + "; 类型: " + serverType.ToString() + ";");
			AddIPLog(ipV4List, mailAccount, "——检测失败的IP V4");
			AddIPLog(ipV6List, mailAccount, "——检测失败的IP V6");

			var request = new IPVerifyRequest()
			{
				IPV4List = ipV4List,
				IPV6List = ipV6List,
				MailType = serverType
			};
			request.Connect.Email = mailAccount;
			var response = Branenor.Server.Service.MailSettingService.IPVerify(request);
			// One retry on a null response; a second null is treated as untrusted.
			if (response == null)
			{
				response = Branenor.Server.Service.MailSettingService.IPVerify(request);
			}
			if (response == null)
			{
				AddLog("——上传本地检验失败IP至服务器 执行失败; 帐号: " + mailAccount + ";");
				return false;
			}
			AddLog($"——上传本地检验失败IP至服务器 检测-{response.Result}; 帐号: {mailAccount};");
			return response.Result;
		}

		private bool CheckIPV4(IList<string> trustedIps, List<string> localV4Ips, string mailAccount, ref List<string> failedIps)
		{
			// No local IPv4 addresses means there is nothing to check, so the check passes.
			if (localV4Ips.Count == 0) return true;
			bool isTrust = true;
			// Every local address is checked without stopping early, so all misses are logged and
			// added to failedIps.
			foreach (var ip in localV4Ips)
			{
				if (!trustedIps.Contains(ip.ToString()))
				{
					AddLog("——IPv4 检测不通过; [" + ip.ToString() + "]不在可信列表内");
					failedIps.Add(ip);
					isTrust = false;
				}
			}
			return isTrust;
		}
		private bool CheckIPV6(IList<string> trustedIps, List<string> localV6Ips, string mailAccount, ref List<string> failedIps)
		{
			if (localV6Ips.Count == 0) return true;
			foreach (var ip in localV6Ips)
			{
				// One matching IPv6 address is enough; the list is cleared so no earlier IPv6
				// misses reach the server-side fallback.
				if (trustedIps.Contains(ip.ToString()))
				{
					failedIps.Clear();
					return true;
				}
				else
				{
					// Misses are recorded only until a match is found; if none matches, every
					// local IPv6 address has been added.
					failedIps.Add(ip);
				}
			}
			AddLog("——IPv6 检测不通过; 所有IP V6都不在可信列表内");
			return false;
		}

		private void AddIPLog(IList<string> ipList, string mailAccount, string title)
		{
			string ipstr = title + ": ";
			// Builds one log line with each IP followed by "| "; an empty list logs just the
			// title.
			foreach (var item in ipList)
			{
				ipstr += item.ToString() + "| ";
			}
			AddLog(ipstr);
		}

		/// <summary>
		/// 判断是否Microsoft账号
		/// </summary>
		/// <param name="mailAccount"></param>
		/// <returns></returns>
		public static bool IsMicsoftAccount(string mailAccount)
		{
			// GetDomain returns empty for null input or an address without exactly one '@', which
			// makes this false.
			var suffix = GetDomain(mailAccount);
			if (string.IsNullOrEmpty(suffix))
			{
				return false;
			}
			var microsoftList = new List<string>
				{
					"hotmail.com",
					"hotmail.co.uk",
					"hotmail.co.jp",
					"hotmail.com.br",
					"hotmail.de",
					"hotmail.fr",
					"hotmail.it",
					"hotmail.es",
					"hotmail.be",

					"live.com",
					"live.co.uk",
					"live.co.jp",
					"live.de",
					"live.fr",
					"live.it",
					"live.jp",

					"msn.com",
					"outlook.com"
				};
			// The lookup is an exact, ordinal match on the lowercased domain, so subdomains such
			// as "mail.outlook.com" do not match.
			return microsoftList.Contains(suffix);
		}

		/// <summary>
		/// 判断是否Gmail账号
		/// </summary>
		/// <param name="mailAccount"></param>
		/// <returns></returns>
		public static bool IsGmailAccount(string mailAccount)
		{
			if (string.IsNullOrEmpty(mailAccount))
			{
				return false;
			}
			// Unlike the list-based checks, this lowercases and trims the whole address and tests
			// only its ending.
			return mailAccount.ToLowerInvariant().Trim().EndsWith("@gmail.com");
		}

		/// <summary>
		/// 判断是否Yandex账号
		/// </summary>
		/// <param name="mailAccount"></param>
		/// <returns></returns>
		public static bool IsYandexAccount(string mailAccount)
		{
			if (string.IsNullOrEmpty(mailAccount))
			{
				return false;
			}
			return mailAccount.ToLowerInvariant().Trim().EndsWith("@yandex.ru");
		}

		/// <summary>
		/// 判断是否yahoo账号
		/// </summary>
		/// <param name="mailAccount"></param>
		/// <returns></returns>
		public static bool IsYahooAccount(string mailAccount)
		{
			var suffix = GetDomain(mailAccount);
			if (string.IsNullOrEmpty(suffix))
			{
				return false;
			}
			var yahooList = new List<string>
				{
					"yahoo.com",
					"yahoo.de",
					"yahoo.it",
					"yahoo.fr",
					"yahoo.es",
					"yahoo.se",
					"yahoo.co.uk",
					"yahoo.co.nz",
					"yahoo.com.au",
					"yahoo.com.ar",
					"yahoo.com.br",
					"yahoo.com.mx",
					"yahoodns.net",
					"yahoo.co.jp"
				};
			return yahooList.Contains(suffix);
		}

		/// <summary>
		/// 返回 邮件域名
		/// </summary>
		/// <param name="mailAccount"></param>
		/// <returns></returns>
		private static string GetDomain(string mailAccount)
		{
			if (string.IsNullOrEmpty(mailAccount))
			{
				return string.Empty;
			}
			// Split keeps empty pieces here, so "user@" gives two parts and returns an empty
			// domain after Trim.
			string[] emailArray = mailAccount.Split(new char[] { '@' });
			if (emailArray.Length == 2)
			{
				return emailArray[1].Trim().ToLowerInvariant();
			}
			return string.Empty;
		}

		/// <summary>
		/// 这个函数是协议转换，把Protocol转换成可以用的MailSettingModel
		/// </summary>
		/// <param name="email"></param>
		/// <param name="protocols"></param>
		/// <returns></returns>
		public MailServerSettingModel ProtocolToMailServerSetting(string email, IList<Helper.XmlHelper.Protocol> protocols)
		{
			var result = new MailServerSettingModel();
			result.Email = email;

			Dependencies.AutodiscoverHelper.ToDomain(email);

			// A null protocol list still returns a model holding just the email.
			if (protocols == null) return result;

			// The protocol Type is matched case-insensitively, and the first entry of each type
			// wins.
			var smtp = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "smtp");
			var imap = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "imap");
			var pop3 = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "pop3");
			var exchange = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "exchange");
			var exgr = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "expr");
			// An "expr" entry is used for Exchange only when no "exchange" entry exists.
			if (exchange == null)
			{
				exchange = exgr;
			}
			var smtpSet = Dependencies.AutodiscoverHelper.ProtocolToMailSetting(smtp);
			var imapSet = Dependencies.AutodiscoverHelper.ProtocolToMailSetting(imap);
			var pop3Set = Dependencies.AutodiscoverHelper.ProtocolToMailSetting(pop3);
			var excSet = Dependencies.AutodiscoverHelper.ProtocolToMailSetting(exchange);
			// A protocol is stored only when its converted setting has a non-blank Server, so the
			// Server comparisons in VerifyAutodiscover never see an empty entry.
			if (smtpSet != null && !String.IsNullOrWhiteSpace(smtpSet.Server)) result.SMTP = smtpSet;
			if (imapSet != null && !String.IsNullOrWhiteSpace(imapSet.Server)) result.IMAP = imapSet;
			if (pop3Set != null && !String.IsNullOrWhiteSpace(pop3Set.Server)) result.POP3 = pop3Set;
			if (excSet != null && !String.IsNullOrWhiteSpace(excSet.Server)) result.EXCHANGE = excSet;
			return result;
		}
	}
}
