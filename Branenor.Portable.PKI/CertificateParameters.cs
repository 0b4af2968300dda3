/*
 * Plain mutable container holding a key pair, two BigInteger serial properties, name strings, two
 * DateTime bounds and raw extension bytes; no property is checked, defaulted or derived from
 * another.
 */
using System;
using System.Runtime.CompilerServices;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
namespace Branenor.Portable.PKI
{
	public class CertificateParameters
	{
		public AsymmetricKeyParameter PrivateKey { get; set; }

		public AsymmetricKeyParameter PublicKey { get; set; }

		public BigInteger Serianumber { get; set; }

		public string CN { get; set; }

		public string Org { get; set; }

		public DateTime After { get; set; }

		public DateTime Before { get; set; }

		public byte[] Extension { get; set; }

		public BigInteger SerialNumber { get; set; }
	}
}
