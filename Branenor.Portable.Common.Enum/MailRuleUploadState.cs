namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Answer of the server to a rule upload; Success is the server's RuleSaveType.Success.
    /// </summary>
    public enum MailRuleUploadState
    {
        Success = 0
    }
}
