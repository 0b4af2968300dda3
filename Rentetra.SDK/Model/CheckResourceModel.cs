/*
 * Describes one resource to check by its ID, link, raw file bytes and hash, and holds the IsSecure
 * verdict. The nested enum names two scanning engines.
 */
namespace Rentetra.SDK.Model
{
    public class CheckResourceModel
    {
        public string ID { set; get; }
        public string Link { set; get; }
        public byte[] File { set; get; }

        public string Hash { set; get; }

        /// <summary>
        /// 安全文件
        /// </summary>
        public bool IsSecure { set; get; }

        /// <summary>
        /// 病毒查杀引擎
        /// </summary>
        public enum DefenderEnum
        {
            Qihoo,
            VirusTotal,
        }

    }

   
}
