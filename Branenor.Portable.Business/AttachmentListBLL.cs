/*
 * Stores and queries attachment records in one table, looked up by account, mail id, folder id or
 * content hash. Each method except GetAttachMailListByHash runs its work inside a LogHelper call
 * tagged with an operation name. Most methods build SQL from _tableName and pass values to the '?'
 * placeholders in the order they appear. Removing a single attachment only sets isDelete to -1,
 * which the per-account listing then hides, while the bulk deletes remove rows outright.
 */
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Common;
using Branenor.Portable.Model;
using System.Linq.Expressions;

namespace Branenor.Portable.Business
{
    public class AttachmentListBLL : BaseBLL<AttachmentListInfo>
    {
        /// <summary>
        /// 根据用户获取信息
        /// </summary>
        public List<AttachmentListInfo> GetListByAccount(string account)
        {
            return LogHelper.OperateList(() =>
            {
                // Leaves out .pfx files and rows marked deleted (isDelete -1), newest first; the
                // column list includes IsEncrypt, SerialNumber, Iv and Key.
                string sql = string.Format("select Id,MailId,FileName,FileSize,TempFullFilePath,AddTime,MailSender,ExtensionName,IsSecured,IsEncrypt,SerialNumber,Iv,Key from {0} where ExtensionName != 'pfx' and isDelete!=-1 and Account=? order by  AddTime desc", _tableName);

                return _repository.GetList<AttachmentListInfo>(sql, account);
            }, "AttachmentList_GetListByAccount");
        }

        /// <summary>
        /// 根据邮件编号获取附件信息
        /// </summary>
        public List<AttachmentListInfo> GetListByMailId(int mailId)
        {
            return LogHelper.OperateList(() =>
            {
                // Excludes .pfx files but has no isDelete filter, so attachments marked deleted
                // through DeleteAttrInfo are still returned for the mail.
                string sql = string.Format("select Id,MailId,FileName,FileSize,TempFullFilePath,AddTime,MailSender,ExtensionName,IsSecured,IsEncrypt,SerialNumber,Iv,Key from {0} where  ExtensionName != 'pfx' and MailId=?;",
                _tableName);

                return _repository.GetList<AttachmentListInfo>(sql, mailId);
            }, "AttachmentList_GetListByMailId");
        }

        /// <summary>
        /// 根据邮件编号获取附件信息
        /// </summary>
        public List<AttachmentListInfo> GetModelByMailId(int mailId)
        {
            return LogHelper.OperateList(() =>
            {
                // Returns every row of the mail, .pfx files and rows marked deleted included, with
                // a shorter column list lacking IsEncrypt, SerialNumber, Iv and Key.
                string sql = string.Format("select Id,MailId,FileName,FileSize,TempFullFilePath,AddTime,MailSender,ExtensionName,IsSecured from {0} where  MailId=?;",
                    _tableName);

                return _repository.GetList<AttachmentListInfo>(sql, mailId);
            }, "AttachmentList_GetModelByMailId");
        }
        /// <summary>
        /// 根据邮件编号删除附件信息
        /// </summary>
        public bool DeleteByMailId(int mailId)
        {
            return LogHelper.OperateBool(() =>
            {
                string sql = string.Format("Delete From {0} where MailId=?", _tableName);

                // Rows are removed outright; the result is true only when at least one row was
                // affected, so a mail with no attachments yields false.
                return _repository.Execute<AttachmentListInfo>(sql, mailId) > 0;
            }, "AttachmentList_DeleteByMailId");
        }

        /// <summary>
        /// 根据文件夹编号删除附件信息
        /// </summary>
        public bool DeleteByFolderId(int folderId)
        {
            return LogHelper.OperateBool(() =>
            {
                // Matches on MailFolderId, the column UpdateFolderId sets when a mail's
                // attachments are moved.
                string sql = string.Format("Delete From {0} where MailFolderId=?", _tableName);

                return _repository.Execute<AttachmentListInfo>(sql, folderId) > 0;
            }, "AttachmentList_DeleteByMailId");
        }

        /// <summary>
        /// 根据邮箱账号删除所有信息
        /// </summary>
        public bool DeleteByAccount(string mailAccount)
        {
            return LogHelper.OperateBool(() =>
            {
                // Removes every attachment row of the account, including rows already marked
                // deleted.
                string sql = "Delete From " + _tableName + " where Account=?";

                return _repository.Execute<AttachmentListInfo>(sql, mailAccount) > 0;
            }, "AttachmentList_DeleteByMailId");
        }

        /// <summary>
        /// 根据邮件编号删除附件信息
        /// </summary>
        public bool DeleteByMailUid(int mailId)
        {
            return LogHelper.OperateBool(() =>
            {
                // Issues the same statement as DeleteByMailId.
                string sql = "Delete From " + _tableName + " where MailId=?";

                return _repository.Execute<AttachmentListInfo>(sql, mailId) > 0;
            }, "AttachmentList_DeleteByMailId");
        }

        /// <summary>
        /// 根据账号、文件名和大小,判断附件是否存在
        /// </summary>
        public bool IsExist(string account, int mailId, string fileName, long size)
        {
            return LogHelper.OperateBool(() =>
            {
                // A match needs the same account, file name and byte size; rows marked deleted are
                // counted too.
                return _repository.GetCount<AttachmentListInfo>
                    (r => r.Account == account && r.FileName == fileName && r.FileSize == size) > 0;
            }, "AttachmentList_IsExist");
        }

          /// <summary>
        /// 根据Hash,判断附件是否存在
        /// </summary>
        public bool IsExistHash(string account, string Hash)
        {
            return LogHelper.OperateBool(() =>
            {
                // Duplicate check by content hash across the whole account.
                return _repository.GetCount<AttachmentListInfo>
                    (r => r.Account == account&&r.Hash == Hash) > 0;
            }, "AttachmentList_IsExistHash");
        }

        /// <summary>
        /// 根据Hash,判断附件是否存在
        /// </summary>
        public bool IsExistHash(int MailId, string Hash)
        {
            return LogHelper.OperateBool(() =>
            {
                // Same hash check limited to one mail, so the same file attached to another mail
                // does not count.
                return _repository.GetCount<AttachmentListInfo>
                    (r => r.MailId == MailId && r.Hash == Hash) > 0;
            }, "AttachmentList_IsExistHash");
        }

        /// <summary>
        /// 根据hash查附件列表
        /// </summary>
        public List<AttachmentListInfo> GetAttachMailListByHash(string MailAccount, string Hash)
        {
            // May return rows from several mails of the account that share the hash.
            return _repository.GetList<AttachmentListInfo>(t => t.Account == MailAccount && t.Hash == Hash);
        }
        /// <summary>
        /// 更新附件所属文件夹
        /// </summary>
        public bool UpdateFolderId(int folderId, int mailId)
        {
            return LogHelper.OperateBool(() =>
            {
                // Moves every attachment row of the mail; folderId binds to the first placeholder
                // and mailId to the second.
                string sql = string.Format("update {0} set MailFolderId=? where MailId=?;", _tableName);
                return _repository.Execute<AttachmentListInfo>(sql, folderId, mailId) > 0;
            }, "AttachmentList_UpdateFolderId");
        }


        #region 删除邮件附件,实质是修改删除标志
        /// <summary>
        /// 删除邮件附件,实质是修改删除标志
        /// </summary>
        /// <param name="id">附件编号</param>
        public bool DeleteAttrInfo(int id)
        {
            return LogHelper.OperateBool(() =>
            {
                string sql = string.Format("update {0} set isDelete=? where id=?;",
                _tableName);

                // The row stays in the table with isDelete -1, which GetListByAccount filters out.
                return _repository.Execute<AttachmentListInfo>(sql, -1, id) > 0;
            }, "AttachmentList_DeleteAttrInfo");
        }
        #endregion

        /// <summary>
        /// 修改威胁、敏感标志
        /// </summary>
        public bool UpdateSecuredFlag(int mailId, string attachName, bool isSecured, int IsScanning)
        {
            return LogHelper.OperateBool(() =>
             {
                 string sql = string.Format("update {0} set IsSecured=? , IsScanning=? where MailId=? and FileName=?;",
                 _tableName);

                 // isSecured is stored as 1 or 0; every row of the mail with that file name is
                 // updated together.
                 return _repository.Execute<AttachmentListInfo>(sql, isSecured ? 1 : 0, IsScanning, mailId, attachName) > 0;
             }, "AttachmentList_UpdateSecuredFlag");
        }

        /// <summary>
        /// 修改威胁、敏感标志
        /// </summary>
        public bool UpdateSecuredFlagFoId(int id, string attachName, bool isSecured, int IsScanning)
        {
            return LogHelper.OperateBool(() =>
            {
                string sql = string.Format("update {0} set IsSecured=? , IsScanning=? where Id=? and FileName=?;",
                _tableName);

                // Keyed by Id plus file name; if the name differs from that row's, nothing changes
                // and the result is false.
                return _repository.Execute<AttachmentListInfo>(sql, isSecured ? 1 : 0, IsScanning, id, attachName) > 0;
            }, "AttachmentList_UpdateSecuredFlag");
        }

    }
}
