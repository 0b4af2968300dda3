using Branenor.Portable.PKI;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.KeyPairGeneraterPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IKeyPairGenerater of this machine: an RSA-2048 key pair with its CSR, all PEM (PKIHelper).
    /// </summary>
    public class KeyPairGeneraterPlatform : IKeyPairGenerater
    {
        public bool GenerateKeyPair(ref string privateKey, ref string publicKey, ref string csr)
        {
            return PKIHelper.GenerateKeyPair(ref privateKey, ref publicKey, ref csr, EncryptionAg.RSA);
        }
    }
}
