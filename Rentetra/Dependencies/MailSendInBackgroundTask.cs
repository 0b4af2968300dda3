/*
 * Passes the mail-sending action unchanged to the platform IMailSendInBackgroundTask; shared code
 * never invokes the action itself.
 */
using System;
using Xamarin.Forms;
using Rentetra.Dependencies;
using Rentetra.Helper;

namespace Rentetra.Dependencies
{
	public class MailSendInBackgroundTask
	{
		/// <summary>
		/// 后台网络操作的时候，App执行超时会停止
		/// </summary>
		/// <param name="action"></param>
		public static void SendMail(Action action)
		{
			DependencyService.Get<IMailSendInBackgroundTask>().SendMail(action);
		}
	}
}
