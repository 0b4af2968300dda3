namespace Branenor.Portable.OAuth
{
    /// <summary>
    /// Delegates through which the OAuth classes encrypt and decrypt the tokens they keep
    /// (the app passes Crypto.AesEncrypt and Crypto.AesDecrypt).
    /// </summary>
    public static class OAuthConstants
    {
        public delegate string DecryptMsg(string msg);

        public delegate string EncryptMsg(string msg);
    }
}
