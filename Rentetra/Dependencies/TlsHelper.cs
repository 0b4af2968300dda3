/*
 * Fetches a remote server's certificate bytes through the platform ITlsHelper and caches them per
 * domain in a static dictionary shared by all instances.
 */
using System;
using System.Collections.Generic;
using Rentetra.Dependencies;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class TlsHelper
	{
		public static Dictionary<String, Byte[]> ExCerts;

		/// <summary>
		/// ssl 内存级缓存
		/// </summary>
		/// <param name="domain"></param>
		/// <param name="port"></param>
		/// <returns>X509证书的Base64的Byte[]</returns>
		public Byte[] GetRemoteServerSSL(String domain, int port)
		{
            if (ExCerts == null)
            {
                ExCerts = new Dictionary<string, byte[]>();
            }
			// The platform is queried on every call, so cached bytes are returned only when a
			// fetch gives null for a domain already stored. The port is not part of the key, so
			// one domain on two ports shares a single entry.
			var data = DependencyService.Get<ITlsHelper>().GetRemoteServerSSL(domain, port);
			if(!ExCerts.ContainsKey(domain))
			{
               
                if (data != null)
                {
                    ExCerts.Add(domain, data);
                }
                else
                {
                    return null;
                }
			}
			else
			{
                // 需要更新key的数据才覆盖el
                if (data != null)
                {
                    ExCerts.Remove(domain);
                    ExCerts.Add(domain, data);
                }
			}
			return ExCerts[domain];
		}
	}
}
