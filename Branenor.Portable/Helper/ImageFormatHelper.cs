/*
 * Maps file names to icon image names and sorts extensions into groups. GetImageType picks a
 * folder icon, or an extension-based icon with a separate compose variant when isAttachShow is
 * set. GetFileExtension supplies the lowercase extension that GetImageType and
 * CheckAbsoluteNotImage switch on. IsImage and CheckAbsoluteNotImage answer yes only for
 * extensions in their lists, so an unlisted extension is neither an image nor ruled out as one.
 */
using System;

namespace Branenor.Portable.Helper
{
    public class ImageFormatHelper
    {
        /// <summary>
        /// Returns a resource file name, never an empty string. Every path either picks the folder
        /// icon or reaches a switch case, and the switch has a default.
        /// </summary>
        public static string GetImageType(string fileName, bool isDreDirectory, bool isFile,bool isAttachShow = false)
        {
            string result = "";

            // The folder icon needs both flags. If isFile is true, an entry marked as a directory
            // is still treated as a file and matched by its extension.
            if (isDreDirectory == true && isFile == false)
            {
                result = "folder.png";
            }


            else
            {
                // GetFileExtension already lowercases, and Trim also removes spaces around the
                // extension, e.g. "a.PDF " yields "pdf".
                switch (GetFileExtension(fileName).ToLowerInvariant().Trim())
                {
                    case "text":
                    case "txt":
                        result = isAttachShow == true ? "attach_file_icon_txt_compose.png" : "attach_file_icon_txt.png";
                        break;
                    case "ai":
                        result = isAttachShow == true ? "attach_file_icon_txt_ai.png" : "attach_file_icon_ai.png";
                        break;
                    case "apk":
                        result = isAttachShow == true ? "attach_file_icon_apk_compose.png" : "attach_file_icon_apk.png";
                        break;
                    case "mp3":
                    case "wma":
                    case "rm":
                    case "mid":
                    case "flac":
                        result = isAttachShow == true ? "attach_file_icon_audio_compose.png" : "attach_file_icon_audio.png";
                        break;
                    // Recording formats use a single icon whatever the value of isAttachShow.
                    case "m4a":
                    case "amr":
                        result = "attach_file_icon_recording.png";
                        break;
                    case "docx":
                    case "docm":
                    case "dotx":
                    case "dotm":
                    case "doc":
                        result = isAttachShow == true ? "attach_file_icon_doc_compose.png" : "attach_file_icon_doc.png";
                        break;
                    case "fla":
                        result = isAttachShow == true ? "attach_file_icon_fla_compose.png" : "attach_file_icon_fla.png";
                        break;
                    case "html":
                        result = isAttachShow == true ? "attach_file_icon_html_compose.png" : "attach_file_icon_html.png";
                        break;
                    case "jpg":
                    case "gif":
                    case "png":
                    case "jpeg":
                    case "bmp":
                    case "heic":
                    case "heif":
                        result = isAttachShow == true ? "attach_file_icon_image_compose.png" : "attach_file_icon_image.png";
                        break;
                    case "pdf":
                        result = isAttachShow == true ? "attach_file_icon_pdf_compose.png" : "attach_file_icon_pdf.png";
                        break;
                    case "ppt":
                    case "pptx":
                    case "pptm":
                    case "ppsx":
                    case "potx":
                    case "potm":
                    case "ppam":
                        result = isAttachShow == true ? "attach_file_icon_ppt_compose.png" : "attach_file_icon_ppt.png";
                        break;
                    case "psd":
                        result = isAttachShow == true ? "attach_file_icon_psd_compose.png" : "attach_file_icon_psd.png";
                        break;
                    case "swf":
                        result = isAttachShow == true ? "attach_file_icon_swf_compose.png" : "attach_file_icon_swf.png";
                        break;
                    case "mp4":
                    case "avi":
                    case "rmvb":
                    case "wmv":
                    case "mpeg":
                    case "3gp":
                    case "flv":
                    case "mov":
                    case "asf":
                    case "qt":
                        result = isAttachShow == true ? "attach_file_icon_video_compose.png" : "attach_file_icon_video.png";
                        break;
                    case "wps":
                    case "dps":
                    case "et":
                        result = isAttachShow == true ? "attach_file_icon_wps_compose.png" : "attach_file_icon_wps.png";
                        break;
                    case "xls":
                    case "xlsx":
                    case "xlsm":
                    case "xltx":
                    case "xltm":
                    case "xlsb":
                    case "xlam":
                        result = isAttachShow == true ? "attach_file_icon_xls_compose.png" : "attach_file_icon_xls.png";
                        break;

                    case "zip":
                    case "rar":
                    case "7z":
                    case "iso":
                    case "cab":
                        result = isAttachShow == true ? "attach_file_icon_zip_compose.png" : "attach_file_icon_zip.png";
                        break;
                    // Certificate files, like recordings, ignore isAttachShow and use one icon
                    // each.
                    case "cer":
                        result = "cert.png";
                        break;
                    case "pfx":
                    case "p12":
                        result = "pfx.png";
                        break;
                    case "eml":
                    case "mime":
                    case "p7m":
                        result = isAttachShow == true ? "attach_file_icon_mail_compose.png" : "attach_file_icon_mail.png";
                        break;
                    // Unlisted extensions fall here, and so do names with no extension, since
                    // GetFileExtension then returns an empty string.
                    default:
                        result = isAttachShow == true ? "attach_file_icon_default_compose.png" : "attach_file_icon_default.png";
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the text after the last dot, lowercased, e.g. "report.final.DOCX" gives "docx".
        /// It returns an empty string for null or empty input, for a name with no dot, and for a
        /// name whose only dot comes first, such as ".profile". A trailing dot, as in "file.", also
        /// yields an empty string.
        /// </summary>
        public static string GetFileExtension(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return "";
            }
            // A dot at index 0 is treated as part of a hidden-style name rather than as the start
            // of an extension.
            if (fileName.LastIndexOf(".") != -1 && fileName.LastIndexOf(".") != 0)
            {
                return fileName.Substring(fileName.LastIndexOf(".") + 1).ToLowerInvariant();
            }
            return "";
        }

        /// <summary>
        /// Matches exactly, with no case folding, so callers must pass a lowercase extension
        /// without its dot, as GetFileExtension returns. The list matches the image cases in
        /// GetImageType.
        /// </summary>
        public static bool IsImage(string extensionName)
        {
            switch (extensionName)
            {
                case "jpg":
                case "gif":
                case "png":
                case "jpeg":
                case "bmp":
                case "heic":
                case "heif":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the extension is in the known non-image list below. A missing or
        /// unlisted extension returns false, which means the file may still be an image.
        /// </summary>
        public static bool CheckAbsoluteNotImage(string fileName)
        {
            string extensionName = GetFileExtension(fileName);

            // With no extension there is nothing to rule out, so the answer stays false.
            if (string.IsNullOrEmpty(extensionName))
            {
                return false;
            }

            // 必须小写
            switch (extensionName)
            {
                // The extension comes from GetFileExtension and is already lowercase. The cases
                // repeat the non-image groups of GetImageType: text, packages, audio and
                // recordings, office and design files, video, WPS and spreadsheet files, archives,
                // certificates and mail.
                case "text":
                case "txt":
                case "apk":
                case "mp3":
                case "wma":
                case "rm":
                case "mid":
                case "flac":
                case "m4a":
                case "amr":

                case "docx":
                case "docm":
                case "dotx":
                case "dotm":
                case "doc":
                case "fla":
                case "html":
                case "pdf":
                case "ppt":
                case "pptx":
                case "pptm":
                case "ppsx":
                case "potx":
                case "potm":
                case "ppam":
                case "psd":
                case "swf":

                case "mp4":
                case "avi":
                case "rmvb":
                case "wmv":
                case "mpeg":
                case "3gp":
                case "flv":
                case "mov":
                case "asf":
                case "qt":

                case "wps":
                case "dps":
                case "et":
                case "xls":
                case "xlsx":
                case "xlsm":
                case "xltx":
                case "xltm":
                case "xlsb":
                case "xlam":

                case "zip":
                case "rar":
                case "7z":
                case "iso":
                case "cab":

                case "cer":
                case "pfx":
                case "p12":
                case "eml":
                case "mime":
                case "p7m":
                    // Every listed case falls through to this single return.
                    return true;
            }

            // Image extensions such as png land here too, along with anything unknown.
            return false;
        }


    }
}
