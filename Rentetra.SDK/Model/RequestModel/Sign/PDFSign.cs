/*
 * Signing request tied to a ValidationID and a DocOrderId; every other field comes as an RSA and
 * SM2 pair (serial number, PDF digest data, random hex value, sign data), so one request can carry
 * either algorithm or both.
 */
namespace Rentetra.SDK.Model.RequestModel.Sign
{
    /// <summary>
    /// 签名时请求对象
    /// </summary>
    public class PDFSign
    {
        public string ValidationID { get; set; }
        public string DocOrderId { get; set; }

        public string SerialNoRsa { get; set; }
        public string SerialNoSm2 { get; set; }
        /// <summary>
        /// 待签名的FDP文件摘要数据
        /// </summary>
        public string PdfDataRSA { get; set; }
        public string PdfDataSM2 { get; set; }
        /// <summary>
        /// 16个Bytes随机数的HEX字符串（Ts用）
        /// </summary>
        public string RandomRSA { get; set; }
        /// <summary>
        /// 16个Bytes随机数的HEX字符串（Ts用）
        /// </summary>
        public string RandomSM2 { get; set; }

        public string SignDataRSA { get; set; }
        public string SignDataSM2 { get; set; }
    }
}
