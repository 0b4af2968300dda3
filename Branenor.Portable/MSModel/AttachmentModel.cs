/*
 * Display model for an attachment or directory entry, adding an id, owning mail id, source path,
 * icon and compression flag to AttachmentViewModel.
 */
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using System;

namespace Branenor.Portable.MSModel
{
    public class AttachmentModel : AttachmentViewModel
    {
        public int Id { get; set; }

        public string RootOrOriginalPath { get; set; }

        public bool IsDirectory { get; set; }

        /// <summary>
        /// 附件修改日期
        /// </summary>
        public DateTime LastModifyDate { private get; set; }

        /// <summary>
        /// Files show size and date joined by a comma, directories the date alone; the "U" format
        /// prints the universal full date and time, converting LastModifyDate to UTC first.
        /// </summary>
        public string FileSizeAndDate
        {
            get
            {
                if (!IsDirectory)
                {
                    return AttachmentSize + "," + string.Format("{0:U}", LastModifyDate);
                }
                else
                {
                    return string.Format("{0:U}", LastModifyDate);
                }
            }
        }

        public int MailId { get; set; }

        public string Image { get; set; }

        /// <summary>
        /// 是否需要压缩
        /// </summary>
        public bool IsNeedCompress { get; set; }

    }
}
