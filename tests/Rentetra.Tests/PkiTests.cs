/*
 * Exercises the key, certificate, signature and envelope helpers against BouncyCastle and MimeKit
 * objects, and the certificate store, using keys made afresh in each test. EcKey and Issue build
 * throwaway P-256 certificates with any issuer and basic constraints, so chain and server-name
 * checks can be tried without outside files. KeyPair and SelfSignedPfx wrap the helpers'
 * ref-parameter calls and assert that they report success before handing back the results. The
 * chain and server tests change process-wide issuer and trusted-root state and put it back in
 * finally blocks. PkiStoreTests runs in the "Database" collection on a set-up app, and it also
 * saves and restores the shared device certificate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Branenor.Portable.Crypto;
using Branenor.Portable.PKI;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using Xunit;

namespace Rentetra.Tests
{
    public class PkiTests
    {
        /// <summary>
        /// Returns a fresh key pair on the named curve secp256r1, with a new random source for each
        /// call, so no two certificates in a test share a key unless the test passes the same pair.
        /// </summary>
        private static AsymmetricCipherKeyPair EcKey()
        {
            var generator = new ECKeyPairGenerator();
            // Init must come before GenerateKeyPair; the curve OID selects the named domain
            // parameters instead of giving them explicitly.
            generator.Init(new ECKeyGenerationParameters(Org.BouncyCastle.Asn1.Sec.SecObjectIdentifiers.SecP256r1, new SecureRandom()));
            return generator.GenerateKeyPair();
        }

        /// <summary>A certificate for subject/key, signed by issuer (self-signed when issuer is null).</summary>
        private static X509Certificate Issue(string subject, AsymmetricCipherKeyPair key, X509Certificate issuer, AsymmetricKeyParameter issuerKey, bool ca, string dns = null)
        {
            var generator = new X509V3CertificateGenerator();
            // The serial is the current UTC tick count, which is always positive, as a certificate
            // serial must be.
            generator.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            generator.SetSubjectDN(new X509Name(subject));
            // With no issuer, the issuer name is the subject itself; together with the key choice
            // at the Generate call, this makes the certificate self-signed.
            generator.SetIssuerDN(issuer?.SubjectDN ?? new X509Name(subject));
            // The validity runs from one day back to thirty days ahead, so the certificate is
            // already valid while the test runs.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddDays(30));
            generator.SetPublicKey(key.Public);
            // Basic constraints are marked critical; ca decides whether the certificate may act as
            // an issuer in the chain tests.
            generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(ca));
            if (dns != null)
            {
                // The alternative name is a non-critical DNS entry; the mail server test passes a
                // wildcard here to test host-name matching.
                generator.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(new GeneralName(GeneralName.DnsName, dns)));
            }
            // Signs with SHA-256 and ECDSA, so issuerKey, or the subject's own key when it is
            // null, must be an EC key; every caller passes keys from EcKey.
            return generator.Generate(new Asn1SignatureFactory("SHA256WITHECDSA", issuerKey ?? key.Private));
        }

        private static (string priv, string pub, string csr) KeyPair(EncryptionAg alg)
        {
            // The helper writes the three PEM strings through ref, so they start empty and are
            // read only after success is asserted.
            string priv = "", pub = "", csr = "";
            Assert.True(PKIHelper.GenerateKeyPair(ref priv, ref pub, ref csr, alg));
            return (priv, pub, csr);
        }

        private static byte[] SelfSignedPfx(string account, string pwd, EncryptionAg alg)
        {
            // The subject name the helper returns is not needed; only the PKCS#12 bytes, which
            // open with pwd, are returned.
            byte[] pfx = null;
            string subject = null;
            Assert.True(PKIHelper.GenerateClientCertByMyself(account, pwd, ref pfx, ref subject, alg));
            return pfx;
        }

        /// <summary>
        /// Runs once per row, pairing each key algorithm with the signature algorithm its key can
        /// use.
        /// </summary>
        [Theory]
        [InlineData(EncryptionAg.RSA2048, "SHA256WITHRSA")]
        [InlineData(EncryptionAg.Sm2, "SM3WITHSM2")]
        public void KeyPairWithCsrSignsAndVerifies(EncryptionAg alg, string sigAlg)
        {
            var (priv, pub, csr) = KeyPair(alg);
            // The CSR must parse as PKCS#10 and verify its own signature, and the public key
            // inside it must write out to exactly the same PEM as the returned public key.
            var request = (Pkcs10CertificationRequest)PKIHelper.PemReader(csr);
            Assert.True(request.Verify());
            Assert.Equal(PKIHelper.PemWriter(request.GetPublicKey()), pub);

            // A signature over the text must verify for that text only; a change of one character
            // in the data fails.
            var sig = Signer.GenerateSignature(priv, "random-123", sigAlg);
            Assert.True(Signer.VerifySignature(pub, sig, "random-123", sigAlg));
            Assert.False(Signer.VerifySignature(pub, sig, "random-124", sigAlg));
            // Flips the lowest bit of the middle byte; for a 256-byte signature this is byte 128.
            // A single flipped bit must make verification fail.
            sig[sig.Length / 2] ^= 1;
            Assert.False(Signer.VerifySignature(pub, sig, "random-123", sigAlg));
        }

        [Fact]
        public void Pkcs12MergedFromServerChainReadsBackWithItsKey()
        {
            // Only the private key PEM of this pair is used.
            var (priv, _, _) = KeyPair(EncryptionAg.RSA);
            // The certificate comes from an unrelated self-signed PFX, so it does not match priv.
            var issued = PKIHelper.GetKeyPairFromP12(SelfSignedPfx("a@example.org", "x", EncryptionAg.RSA), "x").Certificate;
            // the issued certificate carries another key: merging must keep the given key
            var p12 = PKIHelper.MergePkcs12ForServer(priv, new List<string> { PKIHelper.PemWriter(issued) }, "a@example.org", "pwd");
            AsymmetricKeyParameter key = null, pub = null;
            Assert.True(PKIHelper.GetKeyPairFromP12(p12, "pwd", ref key, ref pub));
            // The key read back from the merged PKCS#12 must write out to the same PEM as the key
            // given, and the certificate must equal the issued one.
            Assert.Equal(priv, PKIHelper.PemWriter(key));
            Assert.Equal(issued, PKIHelper.GetKeyPairFromP12(p12, "pwd").Certificate);
            // A wrong password makes the reader return false instead of giving up a key.
            Assert.False(PKIHelper.GetKeyPairFromP12(p12, "wrong", ref key, ref pub));
        }

        [Theory]
        [InlineData(EncryptionAg.RSA)]
        [InlineData(EncryptionAg.SM2)]
        public void Pkcs7DetachedSignatureVerifies(EncryptionAg alg)
        {
            var pfx = SelfSignedPfx("b@example.org", "pw", alg);
            var data = Encoding.UTF8.GetBytes("id+b@example.org");
            // The signature is detached: the data is not inside p7, so each check wraps the
            // original bytes with it in CmsSignedData.
            var p7 = Signer.GeneratePKCS7Signature(pfx, "pw", data);
            var cert = PKIHelper.GetKeyPairFromP12(pfx, "pw").Certificate;
            Assert.True(Signer.VerifyPKCS7Signature(new CmsSignedData(new CmsProcessableByteArray(data), p7), cert));
            // Different content fails against the same signature.
            Assert.False(Signer.VerifyPKCS7Signature(new CmsSignedData(new CmsProcessableByteArray(Encoding.UTF8.GetBytes("other")), p7), cert));
            var other = PKIHelper.GetKeyPairFromP12(SelfSignedPfx("c@example.org", "pw", alg), "pw").Certificate;
            // A certificate with another key fails, even though it was made the same way.
            Assert.False(Signer.VerifyPKCS7Signature(new CmsSignedData(new CmsProcessableByteArray(data), p7), other));
        }

        [Theory]
        [InlineData(EncryptionAg.RSA)]
        [InlineData(EncryptionAg.SM2)]
        public void ContactDataEnvelopedToCertificateOpensOnlyWithItsKey(EncryptionAg alg)
        {
            var pfx = SelfSignedPfx("d@example.org", "pw", alg);
            AsymmetricKeyParameter key = null, pub = null, otherKey = null;
            Assert.True(PKIHelper.GetKeyPairFromP12(pfx, "pw", ref key, ref pub));
            // Reuses pub as a throwaway output; only otherKey from the second PFX is used below.
            Assert.True(PKIHelper.GetKeyPairFromP12(SelfSignedPfx("e@example.org", "pw", alg), "pw", ref otherKey, ref pub));
            var certPem = PKIHelper.PemWriter(PKIHelper.GetKeyPairFromP12(pfx, "pw").Certificate);

            // Encrypts the text to the certificate's public key; the result is a string that must
            // differ from the plain text.
            var sealedText = Encypter.EncryptByCertificateForContacts(certPem, "张三 <zs@example.org>");
            Assert.NotEqual("张三 <zs@example.org>", sealedText);
            Assert.Equal("张三 <zs@example.org>", Encypter.DecryptByCertificateForContacts(key, sealedText));
            // The strict decrypt throws for a key the envelope was not made for.
            Assert.ThrowsAny<Exception>(() => Encypter.DecryptByCertificateForContacts(otherKey, sealedText));
            // the Try form hands back what it cannot open
            Assert.Equal(sealedText, Encypter.DecryptByCertificateForContactsTry(otherKey, sealedText));
            // Empty input stays empty instead of becoming an envelope.
            Assert.Equal("", Encypter.EncryptByCertificateForContacts(certPem, ""));
        }

        [Fact]
        public void P7EnvelopeOpensWithItsKeyAndReportsWhatIsNoEnvelope()
        {
            var pfx = SelfSignedPfx("f@example.org", "pw", EncryptionAg.RSA);
            AsymmetricKeyParameter key = null, pub = null;
            Assert.True(PKIHelper.GetKeyPairFromP12(pfx, "pw", ref key, ref pub));
            // The sealed string is base64, so it is decoded to the raw envelope bytes that
            // P7EnvelopDecrypt reads from a stream.
            var envelope = Convert.FromBase64String(Encypter.EncryptByCertificateForContacts(
                PKIHelper.PemWriter(PKIHelper.GetKeyPairFromP12(pfx, "pw").Certificate), "km-password"));
            string error = "";
            Assert.Equal("km-password", Encoding.UTF8.GetString(Encypter.P7EnvelopDecrypt(key, new System.IO.MemoryStream(envelope), ref error).ToArray()));
            // Bytes that are not an envelope give null and a non-empty error text, with no
            // exception.
            Assert.Null(Encypter.P7EnvelopDecrypt(key, new System.IO.MemoryStream(Encoding.UTF8.GetBytes("not an envelope")), ref error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void DeviceCertificateIsSelfSignedAndNamedByTheDevice()
        {
            byte[] pfx = null;
            string serial = null;
            // error starts at a failure value, so the next assertion proves the call sets it to
            // None.
            var error = GenerateCertificateError.GenerateKeyFail;
            Assert.True(PKIHelper.GenerateDeviceCertificate("dev-1", "pw", ref pfx, ref serial, ref error, EncryptionAg.Sm2));
            Assert.Equal(GenerateCertificateError.None, error);
            var cert = PKIHelper.GetKeyPairFromP12(pfx, "pw").Certificate;
            // The serial string is expected as upper-case hex of the serial's signed big-endian
            // bytes; a serial of 0x80 would read "0080", because of the sign byte.
            Assert.Equal(serial, Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(cert.SerialNumber.ToByteArray()).ToUpperInvariant());
            Assert.Equal("CN=dev-1", cert.SubjectDN.ToString());
            // A self-signed certificate validates with itself as parent.
            Assert.True(PKIHelper.ValidateUsingParent(cert, cert));
        }

        [Fact]
        public void ComputeHashIsLowerHexSha256()
        {
            // Hashing "abc" with the "sha_256" name must give the lower-case hex SHA-256 digest.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", PKIHelper.ComputeHash("abc", "sha_256"));
            // The enum overload must match the byte overload's raw digest, hex-encoded by
            // BouncyCastle in lower case.
            Assert.Equal(PKIHelper.ComputeHash("abc", SecurityAlgorithm.Sha256), Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(PKIHelper.ComputeHash(Encoding.UTF8.GetBytes("abc"), "sha_256")));
        }

        [Fact]
        public void PasswordGeneratorIsStablePerDevice()
        {
            var a1 = new PasswordGenerator("device-a");
            var a2 = new PasswordGenerator("device-a");
            var b = new PasswordGenerator("device-b");
            // The key is 32 bytes and the IV 16 (AES-256 sizes). Equal device strings give equal
            // values, and a different device string gives different ones.
            Assert.Equal(32, a1.GlobalKey.Length);
            Assert.Equal(16, a1.GlobalIV.Length);
            Assert.Equal(a1.GlobalKey, a2.GlobalKey);
            Assert.Equal(a1.GlobalIV, a2.GlobalIV);
            Assert.NotEqual(a1.GlobalKey, b.GlobalKey);
            Assert.NotEqual(a1.GlobalIV, b.GlobalIV);
        }
    
        [Fact]
        public void ChainIsBuiltFromLeafToRootAndAWrongParentIsRefused()
        {
            var rootKey = EcKey(); var interKey = EcKey(); var leafKey = EcKey(); var strangerKey = EcKey();
            var root = Issue("CN=Test Root", rootKey, null, null, true);
            var inter = Issue("CN=Test Issuer", interKey, root, rootKey.Private, true);
            var leaf = Issue("CN=h@example.org", leafKey, inter, interKey.Private, false);
            // The stranger has the same subject name as the intermediate but its own key, so it
            // can only be told apart by the signature check.
            var stranger = Issue("CN=Test Issuer", strangerKey, null, null, true);
            // Issuer and trusted roots are process-wide; the old issuer is saved here and
            // everything is put back in finally.
            var oldIssuer = CertificateBuider.V5Issuer;
            CertificateBuider.V5Issuer = PKIHelper.PemWriter(inter);
            CommCasheHelper.TrustedClientRootsByBranenor.Add(root);
            try
            {
                // Building from the leaf yields the intermediate and the root as DER encodings,
                // found through the set issuer and the trusted roots.
                var chain = CertificateBuider.Buider(leaf, false);
                Assert.Equal(inter.GetEncoded(), chain.Issuer);
                Assert.Equal(root.GetEncoded(), chain.Root);
                Assert.True(CertificateBuider.IsBuider(leaf, true));
                Assert.True(PKIHelper.ValidateUsingParent(inter, leaf));
                // same name, other key: not the parent
                Assert.False(PKIHelper.ValidateUsingParent(stranger, leaf));
                // The root signed the intermediate, not the leaf, so it is refused as the leaf's
                // parent.
                Assert.False(PKIHelper.ValidateUsingParent(root, leaf));

                string issuerPem = "", rootPem = "";
                // The same chain comes back as PEM strings through the ref parameters.
                Assert.True(new ValidationHelper().GetCertificateChains(PKIHelper.PemWriter(leaf), ref issuerPem, ref rootPem));
                Assert.Equal(inter, PKIHelper.PemReader(issuerPem));
                Assert.Equal(root, PKIHelper.PemReader(rootPem));

                // Sets the issuer the client-certificate check compares against; finally resets it
                // to null.
                CommCasheHelper.V5Issuer = inter;
                Assert.Equal(ValidationResult.Good, new ValidationHelper(leaf, "", false).ValidateClientCertificate(true));
                // Same subject and key as the leaf but signed by the stranger: the name alone must
                // not make it trusted.
                var forged = Issue("CN=h@example.org", leafKey, stranger, strangerKey.Private, false);
                Assert.Equal(ValidationResult.Untrust, new ValidationHelper(forged, "", false).ValidateClientCertificate(true));
            }
            finally
            {
                CertificateBuider.V5Issuer = oldIssuer;
                CommCasheHelper.V5Issuer = null;
                CommCasheHelper.TrustedClientRootsByBranenor.Remove(root);
            }
        }

        [Fact]
        public void MailServerCertificateNeedsTrustedChainAndMatchingName()
        {
            var rootKey = EcKey(); var serverKey = EcKey();
            var root = Issue("CN=Mail Test Root", rootKey, null, null, true);
            var server = Issue("CN=mail.example.org", serverKey, root, rootKey.Private, false, "*.example.org");
            int level = 0;
            // Before its root is trusted, the server certificate is refused as untrusted.
            Assert.Equal(ValidationResult.Untrust, new ValidationHelper(server, "", false).ValidateMailServer("imap.example.org", ref level, false));
            CommCasheHelper.TrustedSSLRootsByBranenor.Add(root);
            try
            {
                // The wildcard name *.example.org covers imap.example.org, so the chain and name
                // pass.
                Assert.Equal(ValidationResult.Pass, new ValidationHelper(server, "", false).ValidateMailServer("imap.example.org", ref level, false));
                // The same certificate does not cover a host under another domain.
                Assert.Equal(ValidationResult.EndUserCertOrServerNameInvalid, new ValidationHelper(server, "", false).ValidateMailServer("imap.example.com", ref level, false));
                // the online (CCSP) check cannot be had: it only lowers the level
                Assert.Equal(ValidationResult.VerifyUcrlFailed, new ValidationHelper(server, "", false).ValidateMailServer("imap.example.org", ref level, true));
                Assert.Equal(1, level);
            }
            finally
            {
                CommCasheHelper.TrustedSSLRootsByBranenor.Remove(root);
            }
        }
    
        [Fact]
        public void MailSignedAndEncryptedThroughTheAdapterOpensForRecipientAndSender()
        {
            var senderPfx = SelfSignedPfx("s@example.org", "pw", EncryptionAg.RSA);
            var recipientPfx = SelfSignedPfx("r@example.org", "pw", EncryptionAg.RSA);
            // Sign and encrypt, with the sender's own certificate as the encrypt certificate and
            // one recipient in CerList; getSigner builds the CMS signer from the sender's PFX.
            var adapter = new SM2EmailAdapter
            {
                currentType = Branenor.Portable.Common.Enum.Mail.SecurityType.SignAndEncrypt,
                SignCerInfo = new Branenor.Portable.Model.CertificateInfo { CertAccount = "s@example.org" },
                EncryptCertInfo = new Branenor.Portable.Model.CertPublicKeyInfo { Raw = PKIHelper.GetKeyPairFromP12(senderPfx, "pw").Certificate.GetEncoded() },
                CerList = new List<Branenor.Portable.Model.CertPublicKeyInfo> { new Branenor.Portable.Model.CertPublicKeyInfo { CerEmail = "r@example.org", Raw = PKIHelper.GetKeyPairFromP12(recipientPfx, "pw").Certificate.GetEncoded() } },
                EncryptionAlgorithmType = Branenor.Portable.Common.Enum.Mail.EncryptionAlgorithmType.Aes256,
                getSigner = info => new MimeKit.Cryptography.CmsSigner(new System.IO.MemoryStream(senderPfx), "pw")
            };
            MimeKit.Cryptography.CmsSigner signer = null;
            MimeKit.Cryptography.CmsRecipientCollection recipients = null;
            adapter.AdaptSignAndEncrypt(ref signer, ref recipients);
            // Two recipients: the listed one and the sender's own encrypt certificate, so the
            // sender can open the sent mail as well.
            Assert.Equal(2, recipients.Count);

            using (var context = new MimeKit.Cryptography.TemporarySecureMimeContext())
            {
                // An in-memory S/MIME context signs the text part and then envelopes it to both
                // recipients.
                var sealedBody = MimeKit.Cryptography.ApplicationPkcs7Mime.SignAndEncrypt(context, signer, recipients, new MimeKit.TextPart("plain") { Text = "hello" });
                foreach (var pfx in new[] { recipientPfx, senderPfx })
                {
                    using (var reader = new MimeKit.Cryptography.TemporarySecureMimeContext())
                    {
                        // Importing a PFX gives this reader the private key that decryption needs.
                        reader.Import(new System.IO.MemoryStream(pfx), "pw");
                        var signed = (MimeKit.Cryptography.MultipartSigned)sealedBody.Decrypt(reader);
                        // Verify(true) checks the signature only, not a chain to a trusted root,
                        // which self-signed certificates would not have.
                        Assert.True(signed.Verify(reader)[0].Verify(true));
                        Assert.Equal("hello", ((MimeKit.TextPart)signed[0]).Text);
                    }
                }
                using (var stranger = new MimeKit.Cryptography.TemporarySecureMimeContext())
                {
                    stranger.Import(new System.IO.MemoryStream(SelfSignedPfx("x@example.org", "pw", EncryptionAg.RSA)), "pw");
                    // A context that holds neither recipient's key cannot decrypt.
                    Assert.ThrowsAny<Exception>(() => sealedBody.Decrypt(stranger));
                }
            }
        }
    
        [Fact]
        public void ValidationResultsOfTheTrustDialogRoundTripThroughTheStoredLoginStatus()
        {
            // the user's answer is stored as a LoginStatus and read back on the next start
            foreach (var result in new[] { ValidationResult.Good, ValidationResult.Untrusted, ValidationResult.Expired, ValidationResult.Undetermined })
            {
                // Each of these results must map to a stored login status and back to the same
                // result.
                var stored = Branenor.Portable.Helper.ValidateCertCashHelper.SwitchStatus(result);
                Assert.Equal(result, Branenor.Portable.Helper.ValidateCertCashHelper.SwitchValidateResult(stored));
            }
        }

        [Fact]
        public void PgpSignedMailWithUnreadableSignatureHandsTheSignaturePartBack()
        {
            var signed = new MimeKit.Cryptography.MultipartSigned();
            signed.Add(new MimeKit.TextPart("plain") { Text = "hello" });
            // The signature part holds text that is not a PGP signature.
            signed.Add(new MimeKit.Cryptography.ApplicationPgpSignature(new System.IO.MemoryStream(Encoding.ASCII.GetBytes("not a signature"))));
            var message = new MimeKit.MimeMessage { Body = signed };
            MimeKit.MimeEntity original = null;
            MimeKit.Cryptography.ApplicationPgpSignature signature = null;
            // Even so, the helper hands back the very same content and signature part objects, not
            // copies.
            Branenor.Portable.Helper.PgpResolveHelper.PgpMultipartSigned(message, ref original, ref signature);
            Assert.Same(signed[0], original);
            Assert.Same(signed[1], signature);
        }
    }
}

namespace Rentetra.Tests
{
    /// <summary>
    /// The certificate store of this machine (ICertificatePCL through CertificatePCL) on a new database.
    /// </summary>
    [Collection("Database")]
    public class PkiStoreTests
    {
        [Fact]
        public void InstalledCertificateIsHandedBackWithItsKeyAndSigns()
        {
            // Sets up the app and a database, which the certificate store writes to.
            CommonHelpersTests.InitApp();

            byte[] pfx = null;
            string subject = null;
            Assert.True(PKIHelper.GenerateClientCertByMyself("i@example.org", "pfx-pw", ref pfx, ref subject, EncryptionAg.RSA));
            var info = new Branenor.Portable.Model.CertificateInfo { CertAccount = "i@example.org" };
            // Imports the PFX under a separate store password and fills info, including the serial
            // number used next.
            Assert.True(Branenor.Portable.Dependencies.CertificatePCL.ImportCertificateForServer(pfx, "store-pw", "pfx-pw", ref info));

            // The stored row must carry the same raw certificate bytes as the import reported.
            var stored = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.CertificateBLL>().GetBySerialNum("i@example.org", info.SerialNumber);
            Assert.Equal(info.Raw, stored.Raw);
            // password starts as the row's SubjectName and is passed by ref; the call gives back
            // the PFX bytes and the password that opens them, used for signing below.
            var password = stored.SubjectName;
            var back = Branenor.Portable.Dependencies.CertificatePCL.GetPfxCertBytes(stored.CertAccount, stored.SerialNumber, stored.SubjectNumber, ref password);
            var data = Encoding.UTF8.GetBytes("id+i@example.org");
            var p7 = Signer.GeneratePKCS7Signature(back, password, data);
            // The signature made with the handed-back key must verify against the certificate
            // parsed from the stored raw bytes.
            Assert.True(Signer.VerifyPKCS7Signature(new CmsSignedData(new CmsProcessableByteArray(data), p7), new X509CertificateParser().ReadCertificate(stored.Raw)));
            // the key store password is needed to hand it out
            Assert.Null(Branenor.Portable.Dependencies.CertificatePCL.GetPfxCertBytes(stored.CertAccount, stored.SerialNumber, "other", ref password));
        }

        [Fact]
        public void LocalDataIsEncryptedWithTheDeviceKeyAndReadBack()
        {
            // The forms host and platform registration must come first, so that the platform
            // crypto instance can be obtained.
            FormsHost.Host.Init();
            Rentetra.Host.Program.RegisterPlatform();
            var crypto = Rentetra.Dependencies.Crypto.GetInstance();
            // Encrypting must change the text, and decrypting the result must restore it.
            var sealedText = crypto.AesEncrypt("pfx-password");
            Assert.NotEqual("pfx-password", sealedText);
            Assert.Equal("pfx-password", crypto.AesDecrypt(sealedText));
        }

        /// <summary>The local data certificate made at the first call is in use and stored; the next call loads the same one.</summary>
        [Fact]
        public void LocalDataCertificateMadeAtTheFirstCallIsInUseAndLoadedAtTheNext()
        {
            CommonHelpersTests.InitApp();
            // P12 is cleared, so this first call has to make a new certificate and not reuse one
            // in memory.
            Branenor.Portable.ComConst.GlobaVariable.P12 = null;
            Assert.True(Rentetra.Helper.CryptoService.GenerationCertificate("Dev@Example.test"));
            var made = Branenor.Portable.ComConst.GlobaVariable.P12;
            Assert.NotNull(made);
            var (key, password) = (Branenor.Portable.ComConst.GlobaVariable.Key, Branenor.Portable.ComConst.GlobaVariable.Password);

            // Cleared again: the second call must load what the first one stored, giving the same
            // key, password and certificate.
            Branenor.Portable.ComConst.GlobaVariable.P12 = null;
            Assert.True(Rentetra.Helper.CryptoService.GenerationCertificate("Dev@Example.test"));
            Assert.Equal(key, Branenor.Portable.ComConst.GlobaVariable.Key);
            Assert.Equal(password, Branenor.Portable.ComConst.GlobaVariable.Password);
            Assert.Equal(PKIHelper.GetKeyPairFromP12(made, password).Certificate, PKIHelper.GetKeyPairFromP12(Branenor.Portable.ComConst.GlobaVariable.P12, password).Certificate);
        }

        [Fact]
        public void DeviceCertificateIsMadeStoredAndSignsTheRequests()
        {
            CommonHelpersTests.InitApp();

            // the device certificate is process-wide: the API tests' one is put back afterwards
            var (oldRaw, oldPassword) = (Branenor.Portable.Common.DeviceCert.DeviceCertRaw, Branenor.Portable.Common.DeviceCert.DeviceCertPassword);
            try
            {
                // Makes the device certificate for this device id and saves it in the certificate
                // table.
                Assert.True(Rentetra.Certificate.DeviceCertManager.GenerateDeviceCertAndSave("device-7"));
                var row = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.CertificateBLL>().GetDeviceCert("device-7");
                // The row's SubjectName holds the device certificate password, encrypted with the
                // platform AES key.
                Assert.Equal(Branenor.Portable.Common.DeviceCert.DeviceCertPassword, Rentetra.Dependencies.Crypto.GetInstance().AesDecrypt(row.SubjectName));
                var data = Encoding.UTF8.GetBytes("request body");
                // Signs with the in-memory device PFX; the certificate is read from the stored row
                // with the same password, so both must be the same certificate.
                var p7 = Signer.GeneratePKCS7Signature(Branenor.Portable.Common.DeviceCert.DeviceCertRaw, Branenor.Portable.Common.DeviceCert.DeviceCertPassword, data);
                var certificate = PKIHelper.GetKeyPairFromP12(row.Raw, Branenor.Portable.Common.DeviceCert.DeviceCertPassword).Certificate;
                Assert.Equal("CN=device-7", certificate.SubjectDN.ToString());
                Assert.True(Signer.VerifyPKCS7Signature(new CmsSignedData(new CmsProcessableByteArray(data), p7), certificate));
            }
            finally
            {
                // Puts back the device certificate that was there before, whether or not the test
                // passed.
                Branenor.Portable.Common.DeviceCert.DeviceCertRaw = oldRaw;
                Branenor.Portable.Common.DeviceCert.DeviceCertPassword = oldPassword;
            }
        }
    }
}
