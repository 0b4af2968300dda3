/*
 * Checks and converts mail-server settings from autodiscover or autoconfig lookups into
 * MailSettingModel objects. IsValidAutodiscoverProtocol rejects a protocol entry when any
 * non-empty field fails its format check, using the IsOnOff, IsPort and IsDomain helpers.
 * ProtocolToMailSetting and AutoConfigToMailSetting map protocol or autoconfig values into a
 * model, and ToPort and GetDomainOfPath do the parsing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Rentetra.DeviceLockHelper;
using Rentetra.Helper;
using static Rentetra.Helper.XmlHelper;
using Rentetra.SDK.Model;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class AutodiscoverHelper
	{
		public static IList<Protocol> GetAutoDiscover(String email, StringBuilder logs)
		{
			return null;
		}

		/// <summary>
		/// Null or empty fields are skipped, so a protocol with every field empty passes. Type is
		/// compared case-insensitively against four names, while LoginName must equal the email
		/// exactly, including case.
		/// </summary>
		public static bool IsValidAutodiscoverProtocol(Protocol protocol, string email)
		{
			if(!String.IsNullOrEmpty(protocol.AuthRequired) && !IsOnOff(protocol.AuthRequired))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.DomainRequired) && !IsOnOff(protocol.DomainRequired))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.LoginName) && !protocol.LoginName.Equals(email))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.Port) && !IsPort(protocol.Port))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.SMTPLast) && !IsOnOff(protocol.SMTPLast))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.SPA) && !IsOnOff(protocol.SPA))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.SSL) && !IsOnOff(protocol.SSL))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.Type) && 
			   !protocol.Type.ToUpperInvariant().Equals("IMAP") &&
			   !protocol.Type.ToUpperInvariant().Equals("POP3") &&
			   !protocol.Type.ToUpperInvariant().Equals("SMTP") &&
			   !protocol.Type.ToUpperInvariant().Equals("EXPR"))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.UsePOPAuth) && !IsOnOff(protocol.UsePOPAuth))
			{
				return false;
			}
			if(!String.IsNullOrEmpty(protocol.Server) && !IsDomain(protocol.Server))
			{
				return false;
			}
			return true;
		}

		public static Boolean IsDomain(String value)
		{
			if(value != null)
			{
				try
				{
					// The scheme prefix lets Uri parse a bare host. The check passes only when the
					// parsed Host equals the input, so "mail.example.com" passes but
					// "mail.example.com:993" and "a/b" fail, because Host drops the port and the
					// path and is lower-cased.
					Uri uri = new Uri("http://" + value);
					if(uri != null && uri.Host.Equals(value))
					{
						return true;
					}
				}
				catch(Exception e)
				{

				}
			}
			return false;
		}

		public static Boolean IsPort(String value)
		{
			if(value != null)
			{
				try
				{
					int port = -1;
					// Accepts 0 through 65535 inclusive; "-1", "70000" and non-numeric text all
					// return false.
					if(Int32.TryParse(value, out port) && (port >= 0 && port <= 65535))
					{
						return true;
					}
				}
				catch
				{

				}
			}
			return false;
		}

		public static Boolean IsOnOff(String value)
		{
			if(value != null)
			{
				// Lower-casing makes the match case-insensitive, so "ON" and "Off" both pass.
				value = value.ToLowerInvariant();
				return (value.Equals("on") || value.Equals("off"));
			}
			return false;
		}

		public static String ToDomain(String email)
		{
			email = email.Trim().ToLowerInvariant();
			if(!String.IsNullOrEmpty(email) && email.Contains("@"))
			{
				email = email.Substring(email.IndexOf('@') + 1);
			}
			return email;
		}

		public static bool IsNullOrEmpty<T>(IList<T> list)
		{
			return list == null || list.Count == 0;
		}

		public static MailSettingModel ProtocolToMailSetting(Protocol protocol)
		{
			if(protocol == null)
			{
				return null;
			}
			MailSettingModel config = new MailSettingModel();
			config.Server = protocol.Server;
			// When an EWS URL is present, its host part replaces Server; an empty extraction keeps
			// protocol.Server.
			if(!String.IsNullOrEmpty(protocol.EwsUrl))
			{
				//重新设置服务器名
				String server = GetDomainOfPath(protocol.EwsUrl);
				if(!String.IsNullOrEmpty(server))
				{
					config.Server = server;
				}
			}
			// SSL set to "on" in any case puts the port into PortSSL, and any other non-blank
			// value puts it into Port. A blank SSL leaves both ports unset.
			if(!String.IsNullOrWhiteSpace(protocol.SSL))
			{
				if(protocol.SSL.ToLowerInvariant().Equals("on"))
				{
					config.PortSSL = ToPort(protocol.Port);
				}
				else
				{
					config.Port = ToPort(protocol.Port);
				}
			}
			return config;
		}

		private static String GetDomainOfPath(String url)
		{
			String server = null;
			try
			{
				Regex regex = new Regex(@"(http|https)://(?<domain>[^(:|/]*)", RegexOptions.IgnoreCase);
				String u = url;
				if(!u.StartsWith("http"))
				{
					u = "http://" + u;
				}
				server = regex.Match(u).Groups["domain"].Value;
				if(server != null)
				{
					server = server.Trim();
				}
			}
			catch(Exception e)
			{
				
			}
			return server;
		}

		public static int ToPort(String port)
		{
			// Null or empty text gives 0; otherwise Int32.Parse is used, which throws for
			// non-numeric text.
			if(!String.IsNullOrEmpty(port))
			{
				return Int32.Parse(port);
			}
			return 0;
		}

		public static MailSettingModel AutoConfigToMailSetting(String host, int port, int portSSL, int portStart)
		{
			if(String.IsNullOrEmpty(host))
			{
				return null;
			}
			MailSettingModel model = new MailSettingModel();
			model.Server = host;
			// Negative arguments mean not supplied and leave the model's default; zero is copied
			// like any other port.
			if(port >= 0)
			{
				model.Port = port;
			}
			if(portSSL >= 0)
			{
				model.PortSSL = portSSL;
			}
			if(portStart >= 0)
			{
				model.PortStart = portStart;
			}
			return model;
		}
	}
}
