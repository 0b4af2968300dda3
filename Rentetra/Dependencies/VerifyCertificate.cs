/*
 * Forwards an authority ID to the platform IVerifyCertificate service through an instance method,
 * not a static one.
 */
using Xamarin.Forms;
using Branenor.Portable.Dependencies;
namespace Rentetra.Dependencies
{
    public class VerifyCertificate
    {
        public bool VerifyCertificateByAuthrityID(string id)
        {
            return DependencyService.Get<IVerifyCertificate>().VerifyCertificateByAuthrityID(id);
        }
    }
}
