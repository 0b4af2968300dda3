using Xamarin.Forms;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto;


namespace Branenor.Portable.PKI
{
    /// <summary>
    /// Resolves the platform IDeviceCertificateProvider through DependencyService on every call.
    /// Keys and errors come back through the ref parameters.
    /// </summary>
    public class DeviceCertificateProvider
    {
        // Tạo một cặp chứng thư số cục bộ
        public X509Certificate GenerateDeviceCertificate(string deviceID, ref AsymmetricKeyParameter privateKey, ref AsymmetricKeyParameter publicKey, ref GenerateCertificateError error)
        {
            var provider = DependencyService.Get<IDeviceCertificateProvider>();
            return provider.GenerateDeviceCertificate(deviceID, ref privateKey, ref publicKey, ref error);
        }

        // Kiểm tra xem một chứng thư số có phải là chứng thư số để hiện thực thi bên dưới hay không
        public bool VerifyDeviceCertificate(X509Certificate deviceCertificate, string deviceID)
        {
            // The check is done entirely by the platform implementation for the given deviceID.
            var provider = DependencyService.Get<IDeviceCertificateProvider>();
            return provider.VerifyDeviceCertificate(deviceCertificate, deviceID);
        }
    }

}
