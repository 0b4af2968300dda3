/*
 * Declares requesting an encryption certificate with a protected password, returning a
 * CertSignStatusEnum status.
 */
using Branenor.Server.Service;
using Rentetra.Dependencies;
using Rentetra.SDK;
using Rentetra.Comm;
using Rentetra.SDK.Enum;
using Rentetra.ViewModel;
using Branenor.Portable.Crypto;
using Rentetra.Certificate.KM;
using static Xamarin.Forms.Device;
using Xamarin.Forms;

namespace Rentetra.Certificate
{
    public interface IKMHandler
    {
        CertSignStatusEnum RequestEncryptCertWithPassword(string protctedPassword);
    }

}
