using System;
namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// ServerFolder is 0, and the other two take 1 and 2 by order. Reordering them changes any
    /// stored value.
    /// </summary>
    public enum FolderType
    {
        ServerFolder = 0,
        CustomFolder,
        CustomNeedSyncFolder,
        ExchangeServer,
        Imap = ServerFolder,
        SentFolder = ServerFolder,
        System = CustomFolder,
        Personal = CustomNeedSyncFolder,
        Custom = CustomNeedSyncFolder,
        // The encrypted list's name for the folders the mail list calls System.
        FolderOfMail = System,
    }
}
