/*
 * Declares an empty helper class in the Rentetra.Helper namespace, with no members, state or
 * behavior.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.PKI;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum;
using Org.BouncyCastle.X509;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class CertificateEncryption
    {
    }
}
