// Device stand-in: the fingerprint/passcode lock. No lock is set on this machine.
using System;
using FormsHost;
using Rentetra.DeviceLockHelper;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.DeviceLock))]

namespace Rentetra.Devices
{
    public class DeviceLock : IDeviceLock
    {
        public FingerprintVerifyResult Check() => FingerprintVerifyResult.None;

        public void StartVerify(Action actionFingerSuccess) => TextScreen.Notice("device lock: none is set on this machine");
    }
}
