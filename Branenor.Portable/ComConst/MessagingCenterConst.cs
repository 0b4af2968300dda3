/*
 * Holds string keys in three classes that serve as message names; each value is identical to its
 * constant's name. A sender and a receiver connect only when they use exactly the same string, so
 * renaming a value silently breaks that link. No two values repeat across the three classes, so
 * each key is unambiguous.
 */
namespace Branenor.Portable.ComConst
{
    public class MessagingCenterConst
    {
        //  新增邮件
        public const string MailAddOne = "MailAddOne";
        public const string MailAddList = "MailAddList";
        //  发送邮件解析成功
        public const string ResoveOne = "ResoveOne";
        //  邮箱同步更新
        public const string MailSynchronousDelete = "MailSynchronousDelete";
        //  邮件已读
        public const string MailFlagsRead = "MailFlagsRead";
        public const string MailFlagsUnRead = "MailFlagsUnRead";
        //  星标
        public const string StarMailStatus = "StarMailStatus";
        public const string UnStarMailStatus = "UnStarMailStatus";

        //  获取FolderViewModel
        public const string GetFolder = "GetFolder";

        //  更新文件夹或者未读数
        public const string MailFolderUpdate = "MailFolderUpdate";

        /// <summary>
        /// 修改某文件夹下的邮件数量
        /// </summary>
        public const string FolderMailCountChange = "FolderMailCountChange";

        /// <summary>
        /// 禁用邮箱整个页面
        /// </summary>
        public const string ChangePageBusy = "ChangePageBusy";
        /// <summary>
        /// 手势密码界面的列表加载数据返回
        /// </summary>
        public const string GestureLoadData = "GestureLoadData";
        /// <summary>
        /// 发送模型数据
        /// </summary>
        public const string AddMailAccountModel = "AddMailAccountModel";
        /// <summary>
        /// 刷新条件头部刷新
        /// </summary>
        public const string HideRefreshHeader = "HideRefreshHeader";
    }
    /// <summary>
    /// These keys are kept in a separate class from the message names above, but their values also
    /// equal their constant names.
    /// </summary>
    public class MessagingCenterDicKey
    {
        public const string AddFolder = "AddFolder";
        public const string DeleteFolder = "DeleteFolder";
    }

    /// <summary>
    /// The two fingerprint keys are kept apart from the mail and folder keys in
    /// MessagingCenterConst.
    /// </summary>
    public class MessagingCenterConstExt
    {
        public const string FingerPrintDialogDismiss = "FingerPrintDialogDismiss";

        public const string FingerPrintNotMatch = "FingerPrintNotMatch";
    }
}
