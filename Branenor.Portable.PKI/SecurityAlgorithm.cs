namespace Branenor.Portable.PKI
{
    /// <summary>
    /// PKIHelper.ComputeHash 的算法名
    /// </summary>
    public static class SecurityAlgorithm
    {
        public const string Sha256 = "sha_256";
    }
}
