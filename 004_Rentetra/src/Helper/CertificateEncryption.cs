using Branenor.Server.Service.ValidateService;
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.Resource;
using Branenor.Portable.PKI;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum;
using Branenor.Server.Database.Model.OutterFetch;
using Org.BouncyCastle.X509;
using Branenor.Portable.External.Debugger;
using Branenor.Portable.ViewModel.Message;
using Branenor.Portable.Dependencies;
using Rentetra.ViewModel.Base;
using Branenor.Portable.Helper;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    /// <summary>
    /// Declares no members; the class exists only as an empty type.
    /// </summary>
    public class CertificateEncryption
    {
    }
}
