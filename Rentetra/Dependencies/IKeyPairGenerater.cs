/*
 * Declares key pair and CSR generation, returned through ref strings plus a success flag.
 */
using System;

namespace Rentetra.Dependencies
{
	public interface IKeyPairGenerater
	{
		Boolean GenerateKeyPair(ref String privateKey, ref String publicKey, ref String csr);
	}
}
