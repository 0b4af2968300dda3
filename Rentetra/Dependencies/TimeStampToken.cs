/*
 * Builds a BouncyCastle RFC 3161 time-stamp request over a fixed SHA-1 imprint, then hands its DER
 * encoding and the TSA URL to the platform ITimeStampToken and returns the bytes it gets back.
 */
using System;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Tsp;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class TimeStampToken
	{
		public static byte[] GetTSA()
		{
			byte[] messageImprintData = System.Text.Encoding.UTF8.GetBytes("01234567890123456789");
			TimeStampRequestGenerator reqGenerator = new TimeStampRequestGenerator();
			// This asks the TSA to include its signing certificate in the response.
			reqGenerator.SetCertReq(true);
			BigInteger nonce = BigInteger.ValueOf(DateTime.Now.Ticks + Environment.TickCount);
			TimeStampRequest request = reqGenerator.Generate(TspAlgorithms.Sha1, messageImprintData, nonce);
			//Request
			messageImprintData = request.GetEncoded();
			//Response
			String tsaHttpUrl = "http://tsa.example";
			return DependencyService.Get<ITimeStampToken>().GetTSA(messageImprintData, tsaHttpUrl);
		}
	}
}
