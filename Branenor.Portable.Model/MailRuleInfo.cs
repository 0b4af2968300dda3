/*
 * Maps one mail rule of an account. The sender, recipient, subject and condition columns hold its
 * match texts, and the target folder is kept both by Id and by name.
 */
using System;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// A mail rule of an account; Status is a RuleStatus value.
    /// </summary>
    public class MailRuleInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        /// <summary>
        /// A text identifier of the rule, kept apart from the database's own numeric Id.
        /// </summary>
        public string RuleId { get; set; } = string.Empty;
        public string Sender { get; set; } = string.Empty;
        public string Recipient { get; set; } = string.Empty;
        public string SenderContains { get; set; } = string.Empty;
        public string SubjectContains { get; set; } = string.Empty;
        public string Condition1 { get; set; } = string.Empty;
        public string Condition2 { get; set; } = string.Empty;
        /// <summary>
        /// Both the folder's Id and its name are kept, so each must change when the folder changes.
        /// </summary>
        public int TargetFolderId { get; set; }
        public string TargetFolderName { get; set; } = string.Empty;
        /// <summary>
        /// RuleStatus as an int: 0 is Enable and 1 is Delete, so a new row with no Status set
        /// counts as enabled.
        /// </summary>
        public int Status { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}
