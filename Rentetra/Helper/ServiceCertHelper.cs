/*
 * Asks the certificate service for the public keys of a list of addresses, sending the default
 * account's address and this device's ID.
 */
using Branenor.Server.Service;
using Rentetra.Dependencies;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Rentetra.Helper
{
   public class ServiceCertHelper
    {
       /// <summary>
       /// The device ID is read once, when the class is first used, and reused for every request.
       /// </summary>
       private static  string _deviceId = DependencyService.Get<IDeviceInfo>().GetDeviceId();

        public static Branenor.Server.Service.CertPublicKeyResponse GetPEMbyEmailNew(List<string>listemail, bool hasPreset = true)
        {
            return Branenor.Server.Service.CertService.GetPublicKey(new Branenor.Server.Service.CertPublicKeyRequset() { email = Comm.CurrentApp.DefaultAccountModel.MailAccount, RequestEmail = listemail, DeviceNo = _deviceId },hasPreset);
        }
    }
}
