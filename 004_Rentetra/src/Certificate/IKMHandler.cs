using Branenor.Server.Service;
using Branenor.Portable.Common.Utility;
using Rentetra.Dependencies;
using Rentetra.SDK;
using Rentetra.Comm;
using Rentetra.SDK.Requester;
using Rentetra.SDK.Enum;
using Rentetra.ViewModel;
using Branenor.Portable.Cryptography.Cert;
using Branenor.Portable.Crypto;
using Branenor.Portable.Common.Helper;
using Branenor.Portable.Cryptography.Keys;
using Branenor.Portable.Cryptography.Encoders;
using Rentetra.Certificate.KM;
using Rentetra.Dependencies.Cachs;
using static Xamarin.Forms.Device;
using Branenor.Portable.Common.Extensions;
using Xamarin.Forms;

namespace Rentetra.Certificate
{
    public interface IKMHandler
    {
        /// <summary>
        /// Requests an encryption certificate using an already protected password and reports the
        /// signing status.
        /// </summary>
        CertSignStatusEnum RequestEncryptCertWithPassword(string protctedPassword);
    }

}
