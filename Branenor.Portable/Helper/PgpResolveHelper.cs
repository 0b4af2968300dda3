/*
 * Checks an OpenPGP multipart/signed message with a GnuPG-backed context. PgpMultipartSigned picks
 * the content to show into original: the first child when it is a text part or
 * multipart/alternative, otherwise the whole signed part. It then verifies every signature. If
 * verification throws, including on a signature that does not match, the detached
 * ApplicationPgpSignature is handed back through applicationPgpSignature. That ref is left
 * untouched when every signature checks out.
 */
using Org.BouncyCastle.Bcpg.OpenPgp;
using System;
using MimeKit;
using MimeKit.Cryptography;

namespace Branenor.Portable.Helper
{
    public class PgpResolveHelper
    {
        public static void PgpSign(MimeMessage message)
        {
            var verificationText = message.Body;
        }

        public static void PgpMultipartSigned(MimeMessage message, ref MimeEntity original, ref ApplicationPgpSignature applicationPgpSignature)
        {
            MyOpenPgpContext myOpenPgpContext = new MyOpenPgpContext();
            // Registers the context type with MimeKit so the library can create it wherever an
            // OpenPGP context is needed.
            CryptographyContext.Register(typeof(MyOpenPgpContext));

            var signedPart = message.Body as MultipartSigned;
            if (signedPart[0] is Multipart && signedPart[1] is ApplicationPgpSignature)
            {
                if (signedPart[0] is MultipartAlternative)
                {
                    original = signedPart[0];
                }
                else
                {
                    original = signedPart;
                }
            }
            else if (signedPart[0] is TextPart && signedPart[1] is ApplicationPgpSignature)
            {
                original = signedPart[0];
            }

            try
            {
                foreach (var signature in signedPart.Verify(myOpenPgpContext))
                {
                    try
                    {
                        if (!signature.Verify())
                        {
                            throw new DigitalSignatureVerifyException("The signature does not match the signed content.");
                        }
                    }
                    catch (DigitalSignatureVerifyException)
                    {
                        throw;
                    }
                }
            }
            catch (Exception)
            {
                applicationPgpSignature = signedPart[1] as ApplicationPgpSignature;
            }
        }

        /// <summary>
        /// Supplies one fixed passphrase string for any secret key GnuPGContext has to unlock.
        /// </summary>
        public class MyOpenPgpContext : GnuPGContext
        {
            protected override string GetPasswordForKey(PgpSecretKey key)
            {
                return "<PGP_KEY_PASSWORD>";
            }
        }
    }
}
