/*
 * Display models for mail attachments. AttachmentListModel is filled from an AttachmentListInfo
 * record by copying each field, and it formats FileSize into readable text on every read. It
 * raises a change notification for IsSelected so that list selection can be bound.
 * AttachmentViewModel describes one attachment shown inside a mail and carries its scan result. It
 * formats Size with the same thresholds, so any change to the size rules must be made in both
 * AttachmentSize getters.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel.NotifyProperty;
using System;

namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// 附件列表页面展示实体
    /// </summary>
    public class AttachmentListModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Leaves every property at its default, for callers that fill the model through an object
        /// initializer.
        /// </summary>
        public AttachmentListModel()
        {

        }


        /// <summary>
        /// AttachmentListModel
        /// </summary>
        /// <param name="model"></param>
        public AttachmentListModel(AttachmentListInfo model)
        {
            // A null record yields an empty model: Id is 0, strings are null, FileSize is 0 so
            // AttachmentSize reads "0B", and IsSelected is false.
            if (model == null)
                return;
            Id = model.Id;
            Account = model.Account;
            MailId = model.MailId;
            MailFolderId = model.MailFolderId;
            Uid = model.Uid;
            FileName = model.FileName;
            TempFileName = model.TempFileName;
            TempFullFilePath = model.TempFullFilePath;
            FileSize = model.FileSize;
            AddTime = model.AddTime;
            MailDate = model.MailDate;
            MailSender = model.MailSender;
            // The byte arrays are assigned by reference, so this model and the source record share
            // the same Bytes, Key and Iv arrays.
            Bytes = model.Bytes;
            SerialNumber = model.SerialNumber;
            ExtensionName = model.ExtensionName;
            Key = model.Key;
            Iv = model.Iv;
            IsEncrypt = model.IsEncrypt;
            IsSecured = model.IsSecured;
            IsScanning = model.IsScanning;
        }

        /// <summary>
        /// 邮件附件表ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 邮箱账户
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 邮件ID
        /// </summary>
        public int MailId { get; set; }

        /// <summary>
        /// 邮箱文件夹ID
        /// </summary>
        public int MailFolderId { get; set; }

        /// <summary>
        /// 邮件Uid
        /// </summary>
        public string Uid { get; set; }
        /// <summary>
        /// 附件名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 临时文件名称
        /// </summary>
        public string TempFileName { get; set; }
        /// <summary>
        /// 临时文件完整路径
        /// </summary>
        public string TempFullFilePath { get; set; }

        /// <summary>
        /// 附件文件大小
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 附件大小
        /// </summary>
        public string AttachmentSize
        {
            // The text is recomputed from FileSize on each read, so it follows any later change to
            // FileSize, but no change notification is raised for it.
            get
            {
                // The test is strictly greater, so exactly 1048576 bytes takes the KB branch and
                // reads 1024.00KB, with the current culture's separators.
                if (FileSize > 1048576)
                {
                    // Casting to float before dividing keeps the fraction: 3670016 / 1048576 =
                    // 3.5, shown as "3.50MB".
                    float fileSizeMB = (float)FileSize / (float)(1024 * 1024); ;
                    return String.Format("{0:N2}", fileSizeMB) + "MB";
                }
                else if (FileSize >= 1024)
                {
                    // For example, 1536 bytes gives 1.5 and the text "1.50KB"; 1024 bytes gives
                    // "1.00KB".
                    float fileSizeKB = (float)FileSize / (float)(1024); ;
                    return String.Format("{0:N2}", fileSizeKB) + "KB";
                }
                else
                {
                    // Below 1024 the raw count is shown without decimals, so 512 gives "512B".
                    return FileSize.ToString() + "B";
                }
            }
        }


        /// <summary>
        /// 加入本地时间Mail
        /// </summary>
        public DateTime AddTime { get; set; }


        /// <summary>
        /// 邮件时间
        /// </summary>
        public DateTime MailDate { get; set; }


        /// <summary>
        /// 签名证书Serinumber
        /// </summary>
        public string SerialNumber { get; set; }
        public string MailSender { get; set; }

        public String ExtensionName { get; set; }


        public byte[] Bytes { get; set; }

        /// <summary>
        /// AES-256 key
        /// </summary>
        public byte[] Key { get; set; }

        /// <summary>
        /// AES-256 IV
        /// </summary>
        public byte[] Iv { get; set; }

        public bool IsEncrypt { get; set; }
        /// <summary>
        ///  是否已经加密保存了落盘了
        /// </summary>
        public bool IsSecured { get; set; }

        /// <summary>
        /// 是否安全扫描中
        /// </summary>
        public int IsScanning { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The event is raised only on a real change, so setting the same value twice
                // notifies once.
                if (!value.Equals(isSelected))
                {
                    isSelected = value;
                    // The string must match the property name for bindings to pick up the change.
                    OnPropertyChanged("IsSelected");
                }
            }
        }
    }

    /// <summary>
    /// 邮件展现的附件
    /// </summary>
    public class AttachmentViewModel
    {
        /// <summary>
        /// 绝对路径
        /// </summary>
        public String AbsolutePath { get; set; }

        /// <summary>
        /// 附件名称
        /// </summary>
        public String AttachmentName { get; set; }

        /// <summary>
        /// 附件后缀
        /// </summary>
        public String AttachmentExtension { get; set; }

        /// <summary>
        /// 附件大小
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// 附件大小
        /// </summary>
        public string AttachmentSize
        {
            // Uses the same tiers as AttachmentListModel.AttachmentSize, applied to Size: above
            // 1048576 it shows MB, from 1024 it shows KB, and otherwise bytes, with two decimals
            // for MB and KB.
            get
            {
                if (Size > 1048576)
                {
                    float fileSizeMB = (float)Size / (float)(1024 * 1024); ;
                    return String.Format("{0:N2}", fileSizeMB) + "MB";
                }
                else if (Size >= 1024)
                {
                    float fileSizeKB = (float)Size / (float)(1024); ;
                    return String.Format("{0:N2}", fileSizeKB) + "KB";
                }
                else
                {
                    return Size.ToString() + "B";
                }
            }
        }

        /// <summary>
        /// 附件Id
        /// </summary>
        public String ContentId { get; set; }

        public byte[] Bytes { get; set; }

        /// <summary>
        /// 附件返回结果
        /// </summary>
        public SecurityScanStatus ScanResult { get; set; }
    }
}
