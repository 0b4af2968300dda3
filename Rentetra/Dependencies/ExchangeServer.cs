/*
 * Supplies a new platform IMailHelper on each call and runs Exchange autodiscover over HTTPS for
 * one account. AutoDiscover builds the autodiscover.svc URL from the email domain and sends the
 * request through the shared EWSHttp instance. If that fails, it retries once with only the local
 * part of the email as the login. On success it reads ExternalMailboxServer from the user settings
 * into a MailServerSettingModel. The login that worked and the server certificate are written back
 * through the ref parameters.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.EWSinterface;
using Branenor.Portable.MSModel;
using Branenor.Portable.ViewModel;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.SDK.Model;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Security.Certificates;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class ExchangeServer
	{
		public static IMailHelper GetInstance()
		{
			return DependencyService.Get<IMailHelper>( DependencyFetchTarget.NewInstance );
		}

		public static MailServerSettingModel AutoDiscover(ref MailAccountModel accountModel, ref byte[] cert )
		{
			// Priority carries the password used for the EWS login.
			var account = accountModel.MailAccount;
			var pwd = accountModel.Priority;
			try
			{
				if ( string.IsNullOrWhiteSpace( account ) || string.IsNullOrWhiteSpace( pwd ) ) return null;
				var idxOfAdd = account.IndexOf( '@' );
				var domain = account.Substring( idxOfAdd + 1 );

				var userConfig = new EWSUserConfig
				{
					EMail = account,
					Password = pwd
				};
				var uri = new Uri( string.Format( "https://autodiscover.{0}/autodiscover/autodiscover.svc", domain ) );
				var resp = new AutoDiscover {EMail = account};
				var http = EWSHttp.GetInstance();
				var result = http.GetRequest( uri, userConfig, resp, ref cert );
				// cert takes EWSHttp's bytes after the first request, so the caller receives them
				// even when autodiscover later fails.
				cert = http.CertBytes;
				if ( result == null )
				{
					// The retry logs in with the text before '@'. UserName records whichever login
					// form succeeded and is left unchanged when both attempts fail.
					userConfig.EMail = account.Substring( 0, account.IndexOf( '@' ) );
					//尝试2次
					result = http.GetRequest( uri, userConfig, resp, ref cert );
					if ( result != null )
					{
						accountModel.UserName = userConfig.EMail;
					}
				}
				else
				{
					accountModel.UserName = accountModel.MailAccount;
				}

				if ( result != null )
				{
					var setAutoDiscoverUserResponse = result.ASAutoDiscoverUserResponse();
					var setMailSetArr = setAutoDiscoverUserResponse.UserResponse.UserSettings;
					var mailSetDict = new Dictionary<string, string>();

					foreach ( var setMailSet in setMailSetArr )
					{
						// A duplicate setting name makes Add throw, and a missing
						// ExternalMailboxServer makes the indexer below throw; both cases end in
						// the catch and return null.
						mailSetDict.Add( setMailSet.Name, setMailSet.Value );
					}

					var mailSetting = new MailSettingModel()
					{
						Server = mailSetDict["ExternalMailboxServer"],
						Port = -1,
						PortSSL = -1,
						PortStart = -1
					};

					var auto = new MailServerSettingModel
					{
						EXCHANGE = mailSetting,
					};
					return auto;
				}
				else
				{
					return null;
				}
			}
			catch ( Exception e )
			{
				return null;
			}
		}
	}
}
