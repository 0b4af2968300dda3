/*
 * Holds file-extension strings for classifying attachments by type. Each value is lowercase and
 * has no leading dot, so a caller has to strip the dot and lowercase a file name's extension
 * before comparing. The values are const, so each one is compiled into every caller; changing a
 * value means rebuilding every assembly that reads it. Most entries carry a comment that groups
 * them, for example as text, audio, image, video or office documents.
 */
namespace Branenor.Portable.ComConst
{
    public class AttachmentTypeConst
    {
        /// <summary>
        /// Text and Txt are in the same text group but hold different strings, so a comparison
        /// against one never matches the other.
        /// </summary>
        public const string Text = "text";  //文本
        public const string Txt = "txt";    //文本
        public const string Ai = "ai";
        public const string Apk = "apk";
        public const string Mp3 = "mp3";   //声音
        public const string Wma = "wma";   //声音
        public const string Rm = "rm";   //声音
        public const string Mid = "mid";   //声音
        public const string Flac = "flac";   //声音
        public const string M4a = "m4a";   //声音
        public const string Amr = "amr";   //声音
        public const string Docx = "docx"; //微软文档
        public const string Docm = "docm"; //微软全功能文档
        public const string Dotx = "dotx"; //微软word模板
        public const string Dotm = "dotm"; //微软word全功能模板
        public const string Doc = "doc";
        public const string Fla = "fla"; //flash动画文档
        public const string Html = "html"; //Html网页
        public const string Jpg = "jpg";  //图片
        public const string Gif = "gif";  //图片
        public const string Png = "png";  //图片
        public const string Jpeg = "jpeg";  //图片
        public const string Bmp = "bmp";  //图片
        public const string Heic = "heic";//图片  
        public const string Heif = "heif";//图片  
        public const string Pdf = "pdf";  //pdf
        public const string Ppt = "ppt";  //微软PowerPoint文档
        public const string Pptx = "pptx";  //微软PowerPoint文档
        public const string Pptm = "pptm";  //微软PowerPoint全功能文档
        public const string Ppsx = "ppsx";  //微软PowerPoint幻灯片文档
        public const string Potx = "potx";  //微软ppt模板
        public const string Potm = "potm";  //微软ppt全功能模板
        public const string Ppam = "ppam";  //微软ppt加载项
        public const string Psd = "psd";  //PS
        public const string Swf = "swf";   //视频
        public const string Mp4 = "mp4";   //视频
        public const string Avi = "avi";   //视频
        public const string Rmvb = "rmvb";   //视频
        public const string Wmv = "wmv";   //视频
        public const string Mpeg = "mpeg";   //视频
        /// <summary>
        /// The name starts with Gp because a C# identifier cannot begin with a digit; the value is
        /// still "3gp". Z7 below does the same for "7z".
        /// </summary>
        public const string Gp3 = "3gp";   //视频
        public const string Flv = "flv";   //视频
        public const string Mov = "mov";   //视频
        public const string Asf = "asf";   //视频
        public const string Qt = "qt";   //视频
        public const string Wps = "wps";   //wps文档
        public const string Dps = "dps";   //wps幻灯片文档
        public const string Et = "et";   //wps表格文档
        public const string Xls = "xls";   //微软Excel文档
        public const string Xlsx = "xlsx";   //微软Excel文档
        public const string Xlsm = "xlsm";   //微软excel全功能文档
        public const string Xltx = "xltx";   //微软excel模板
        public const string Xltm = "xltm";   //微软excel全功能模板
        public const string Xlsb = "xlsb";   //微软excel 二进制图表工作簿
        public const string Xlam = "xlam";   //微软excel加载项
        /// <summary>
        /// Zip, Rar, Z7 and Cab have no group comment; all four are archive formats.
        /// </summary>
        public const string Zip = "zip";
        public const string Rar = "rar";
        public const string Z7 = "7z";
        public const string Iso = "iso"; //光盘镜像
        public const string Cab = "cab";
        /// <summary>
        /// Cer, P12 and Pfx have no group comment; they are certificate file extensions, and p12
        /// and pfx both name PKCS#12 containers.
        /// </summary>
        public const string Cer = "cer";
        public const string P12 = "p12";
        public const string Pfx = "pfx";
        public const string Eml = "eml";//eml附件邮件类型
        public const string Mime = "mime";//邮件邮件类型
        public const string P7m = "p7m";//p7m邮件类型
    }
}
