namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Whether a certificate's address matches the mail address.
    /// </summary>
    public enum MatchCertEmailEnum
    {
        NoInit = 0,
        Match = 1,
        Email = Match,
        CertEmail = Match,
        Equal = Match,
        校验成功 = Match,
        OkAlready = Match,
        NoMatch = 2,
        No = NoMatch,
        校验不匹配 = NoMatch,
        已经校验过了 = 3
    }
}
