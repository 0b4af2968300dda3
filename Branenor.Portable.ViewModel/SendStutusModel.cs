using Branenor.Portable.Common.Enum.Mail;

namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// Message body of "UpdateAllMailSendStatus": every mail of the folder takes SendStatus.
    /// </summary>
    public class SendStutusModel
    {
        public int FolderId { get; set; }
        public MailSendStatus SendStatus { get; set; }
    }
}
