// Stand-in for the vendor's certificate authority, not the real one: a local CA, the one this
// machine trusts (.ci/apica, APISERVER_CA) or else one made at first start (kept in the data
// folder as ca.pfx, its certificate also as ca.pem), that signs the client's CSRs and issues the
// accounts' encryption certificates with keys it makes (public KM).
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;

namespace ApiServer;

public class CertAuthority
{
    readonly X509Certificate2 ca;

    public CertAuthority(string dataDir)
    {
        var pfxPath = Path.Combine(dataDir, "ca.pfx");
        if (File.Exists(pfxPath))
        {
            ca = X509CertificateLoader.LoadPkcs12FromFile(pfxPath, null, X509KeyStorageFlags.Exportable);
            return;
        }
        // A new data folder takes the CA this machine trusts (.ci/apica), when it was made.
        var trusted = Environment.GetEnvironmentVariable("APISERVER_CA") ?? "/etc/apiserver-ci/ca.pfx";
        if (File.Exists(trusted))
        {
            ca = X509CertificateLoader.LoadPkcs12FromFile(trusted, null, X509KeyStorageFlags.Exportable);
        }
        else
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=Rentetra API stand-in CA", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            ca = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));
        }
        Directory.CreateDirectory(dataDir);
        File.WriteAllBytes(pfxPath, ca.Export(X509ContentType.Pkcs12));
        File.WriteAllText(Path.Combine(dataDir, "ca.pem"), ca.ExportCertificatePem());
    }

    public string CaPem => ca.ExportCertificatePem();

    /// <summary>Signs a PEM (or base64 DER) CSR's key for the account: one year, the e-mail as CN, E and in the SAN.</summary>
    public X509Certificate2 Sign(string csr, string email)
    {
        var pem = csr.Contains("-----BEGIN") ? csr : "-----BEGIN CERTIFICATE REQUEST-----\n" + csr + "\n-----END CERTIFICATE REQUEST-----";
        // Read by BouncyCastle: the client's CSR (its PKIHelper) leaves out the attributes field that .NET's reader demands.
        var csrRead = (Pkcs10CertificationRequest)new PemReader(new StringReader(pem)).ReadObject();
        if (!csrRead.Verify())
        {
            throw new CryptographicException("the CSR's signature does not verify");
        }
        var info = csrRead.GetCertificationRequestInfo();
        var request = new CertificateRequest(Subject(email),
            PublicKey.CreateFromSubjectPublicKeyInfo(info.SubjectPublicKeyInfo.GetEncoded(), out _), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return Issue(request, email, X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation);
    }

    /// <summary>An encryption certificate for the account on a key made here, with its private key.</summary>
    public X509Certificate2 IssueEncryptCert(string email)
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest(Subject(email), key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var cert = Issue(request, email, X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DataEncipherment);
        return cert.CopyWithPrivateKey(key);
    }

    static X500DistinguishedName Subject(string email)
    {
        var subject = new X500DistinguishedNameBuilder();
        subject.AddEmailAddress(email);
        subject.AddCommonName(email);
        return subject.Build();
    }

    X509Certificate2 Issue(CertificateRequest request, string email, X509KeyUsageFlags usage)
    {
        var san = new SubjectAlternativeNameBuilder();
        san.AddEmailAddress(email);
        request.CertificateExtensions.Add(san.Build());
        request.CertificateExtensions.Add(new X509KeyUsageExtension(usage, true));
        request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
        var serial = RandomNumberGenerator.GetBytes(16);
        serial[0] &= 0x7F;
        var notBefore = DateTimeOffset.UtcNow.AddMinutes(-5);
        var notAfter = DateTimeOffset.UtcNow.AddYears(1);
        return request.Create(ca, notBefore > ca.NotBefore ? notBefore : ca.NotBefore, notAfter < ca.NotAfter ? notAfter : ca.NotAfter, serial);
    }
}
