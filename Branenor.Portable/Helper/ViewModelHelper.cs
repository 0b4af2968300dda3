/*
 * Converts between business records and view models for mail, contacts, groups and attachments.
 * Each list converter returns an empty list for a null input and keeps the input order. The
 * contact-group converter looks up each group record through BranenorGroupBLL. That lookup decides
 * whether the entry appears and fills in its display fields. The attachment converter drops items
 * that are still scanning and not marked secured.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.Common;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Business;
using Branenor.Portable.Res;


namespace Branenor.Portable.Helper
{
    public class ViewModelHelper
    {
        #region MailBase, MailList, MailDetail, AttachmentList

        /// <summary>
        /// Wraps each MailInfo in a MailListModel through its constructor.
        /// </summary>
        public static List<MailListModel> ToMailListModels(List<MailInfo> models)
        {
            List<MailListModel> mailListModels = new List<MailListModel>();
            if (models == null)
                return mailListModels;

            foreach(var model in models)
            {
                mailListModels.Add(new MailListModel(model));
            }

            return mailListModels;
        }
        #endregion


        #region Contact
        // 将联系人 List<ContactInfo> 转 List<ContactModel>
        public static List<ContactModel> ToViewModels(List<ContactInfo> models)
        {
            var viewModels = new List<ContactModel>();
            if (models == null)
                return viewModels;

            foreach (var item in models)
            {
                ContactModel viewModel = new ContactModel(item);
                viewModels.Add(viewModel);
            }
            return viewModels;
        }

        /// <summary>
        /// Group entries with an empty RelationId or no matching group record are left out. All
        /// other types are added unchanged.
        /// </summary>
        public static List<ContactModel> ToViewModels(List<ContactGroup> models)
        {
            var viewModels = new List<ContactModel>();
            if (models == null)
                return viewModels;

            foreach (var item in models)
            {
                ContactModel viewModel = new ContactModel(item);
                // Group entries are only shown when their group record still exists, and the rest
                // pass straight through.
                if (item.Type == (int)Common.Enum.ContactType.Group)
                {
                    if (!string.IsNullOrEmpty(item.RelationId))
                    {
                        BranenorGroupInfo model = BusinessFactory.GetInstance<BranenorGroupBLL>().GetById(item.RelationId);
                        if (model != null)
                        {
                            // Status 1 is shown as read.
                            if (item.Status == 1)
                            {
                                viewModel.IsReadStatus = true;
                            }

                            // When the address is empty it falls back first to the nickname, then
                            // to the RelationId.
                            if (string.IsNullOrEmpty(viewModel.MailAddress))
                            {
                                if (!string.IsNullOrEmpty(viewModel.NickName))
                                {
                                    viewModel.MailAddress = viewModel.NickName;
                                }
                                else
                                {
                                    viewModel.MailAddress = viewModel.RelationId;
                                }
                            }
                            // Information is the localized owner label, a colon, and the group
                            // creator's mail account.
                            viewModel.Information = AppResource.群主 + ":" + model.GroupCreateMailAccount;
                            viewModels.Add(viewModel);
                        }
                    }
                }
                else
                {
                    viewModels.Add(viewModel);
                }
            }
            return viewModels;
        }

        #region AttachmentList

        public static List<AttachmentListModel> ToViewModels(List<AttachmentListInfo> models)
        {
            var viewModels = new List<AttachmentListModel>();
            if (models == null)
                return viewModels;

            foreach (var item in models)
            {
                    // An item is kept unless it is still scanning and not secured. IsScanning 1
                    // with IsSecured false is dropped, IsScanning 1 with IsSecured true is kept,
                    // and any other IsScanning value is kept.
                    if (item.IsScanning != 1 || item.IsSecured == true)
                    {
                        AttachmentListModel viewModel = new AttachmentListModel(item);
                        viewModels.Add(viewModel);
                    }
            }
            return viewModels;
        }
        #endregion

        #region MailDetail To MailInfo
        /// <summary>
        /// A null mailDetailModel throws when its fields are read. ChangeKey is not copied and
        /// keeps its default.
        /// </summary>
        public static MailInfo MailDetailModelToMailInfo(MailDetailModel mailDetailModel)
        {
            return new MailInfo()
            {
                Id = mailDetailModel.Id,
                MailAccount = mailDetailModel.MailAccount,
                MailFrom = mailDetailModel.MailFrom,
                MailCc = mailDetailModel.MailCc,
                MailBcc = mailDetailModel.MailBcc,
                MailDate = mailDetailModel.MailDate,
                MailFolderId = mailDetailModel.MailFolderId,
                MailTo = mailDetailModel.MailTo,
                SecurityType = mailDetailModel.SecurityType,
                MimeMessagePath = mailDetailModel.MimeMessagePath,
                Subject = mailDetailModel.Subject,
                Size = mailDetailModel.Size,
                Uid = mailDetailModel.Uid,
                Group = mailDetailModel.Group
            };
        }
        #endregion

        /// <summary>
        /// Copies only the fields listed below, including ChangeKey. Cc, Bcc, MimeMessagePath and
        /// Group keep their defaults in the new MailInfo.
        /// </summary>
        public static List<MailInfo> MailListModelToMailInfoList(List<MailListModel> mailListModelList)
        {
            List<MailInfo> mailInfoList = new List<MailInfo>();
            if (mailListModelList == null)
                return mailInfoList;
            foreach(var item in mailListModelList)
            {
                mailInfoList.Add(new MailInfo
                {
                    Id = item.Id,
                    MailAccount = item.MailAccount,
                    MailFrom = item.MailFrom,
                    MailDate = item.MailDate,
                    MailFolderId = item.MailFolderId,
                    MailTo = item.MailTo,
                    SecurityType = item.SecurityType,
                    Subject = item.Subject,
                    Size = item.Size,
                    Uid = item.Uid,
                    ChangeKey = item.ChangeKey
                });
            }

            return mailInfoList;
        }
        #endregion
    }
}
