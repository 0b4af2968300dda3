/*
 * Process-wide static slots for the device PKCS#12 bytes, its password and a serial number.
 */
namespace Branenor.Portable.Common
{
    /// <summary>
    /// 设备证书(PKCS#12)及其访问密码的内存缓存，用于请求的PKCS#7签名
    /// </summary>
    public static class DeviceCert
    {
        public static byte[] DeviceCertRaw { get; set; }

        public static string DeviceCertPassword { get; set; }

        public static string SerialNum { get; set; }
    }
}
