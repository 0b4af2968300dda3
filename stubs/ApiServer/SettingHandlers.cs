// Stand-in for the vendor's API server, not the real one: the certificate status, the public key
// management (encryption certificates made and kept here), the verification system's key, and
// the mail settings, domain checks and mail rules, each working on the state in the data folder.
// No private key-management server stands here: KM/GetKmInfo answers that no domain has one.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using Org.BouncyCastle.Cms;

namespace ApiServer;

public partial class Handlers
{
    /// <summary>The client's certificates checked against those issued here: what is missing (CType 0 encrypt, 1 sign).</summary>
    JsonObject CertCheckStatus(JsonObject r)
    {
        var list = new JsonArray();
        foreach (var c in Array(r, "CertList"))
        {
            var copy = c.DeepClone().AsObject();
            var cert = IssuedCert(Str(c, "SerialNo"));
            copy["Status"] = cert != null && cert.NotAfter > DateTime.Now ? 1 : 3;
            list.Add(copy);
        }
        bool Held(int type) => list.Any(c => Int(c, "CType") == type && Int(c, "Status") == 1);
        return new JsonObject
        {
            ["HasNeedSignCert"] = !Held(1), ["HasNeedEncryptCert"] = !Held(0), ["CertList"] = list,
            ["HasPassWord"] = state.List(Email(r), "certpassword").Count > 0
        };
    }

    /// <summary>
    /// Public KM: the account's encryption certificate, made here with its key at the first request
    /// and kept, sent as a PKCS#12 under the client's pfxPassword; signed by the account's V1
    /// certificate (sign over its subject key id + e-mail) and under its protection password if set.
    /// </summary>
    JsonObject GetV1Cert(JsonObject r)
    {
        var email = Email(r)?.Trim().ToLowerInvariant();
        var signer = IssuedCert(Str(r, "signsn"));
        using var rsa = signer?.GetRSAPublicKey();
        if (rsa == null || !rsa.VerifyData(Encoding.UTF8.GetBytes(KeyId(signer) + Email(r)), Convert.FromBase64String(Str(r, "sign") ?? ""), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
        {
            return new JsonObject { ["Status"] = 3, ["Certs"] = new JsonArray() };
        }
        var password = state.List(email, "certpassword").Select(p => Str(p, "Hash")).FirstOrDefault();
        if (password != null && Str(r, "password") != password)
        {
            return new JsonObject { ["Status"] = string.IsNullOrEmpty(Str(r, "password")) ? 6 : 2, ["Certs"] = new JsonArray() };
        }
        var keys = state.List(email, "enckeys");
        lock (keys)
        {
            if (keys.Count == 0)
            {
                using var made = state.Ca.IssueEncryptCert(email);
                keys.Add(new JsonObject { ["SerialNo"] = made.SerialNumber, ["Pkcs12"] = Convert.ToBase64String(made.Export(X509ContentType.Pkcs12)) });
                lock (state.Issued) state.Issued[made.SerialNumber.ToUpperInvariant()] = X509CertificateLoader.LoadCertificate(made.RawData);
            }
        }
        var certs = new JsonArray();
        foreach (var key in keys)
        {
            using var cert = X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(Str(key, "Pkcs12")), null, X509KeyStorageFlags.Exportable);
            var pfx = new X509Certificate2Collection { cert, X509Certificate2.CreateFromPem(state.Ca.CaPem) }.Export(X509ContentType.Pkcs12, Str(r, "pfxPassword"));
            certs.Add(new JsonObject
            {
                ["SerialNo"] = cert.SerialNumber, ["PFX"] = Convert.ToBase64String(pfx), ["IsSignCert"] = false, ["Status"] = 1,
                ["NotBefore"] = cert.NotBefore, ["NotAfter"] = cert.NotAfter, ["AlgorithmRsa"] = "rsa", ["keyMode"] = "public"
            });
        }
        return new JsonObject { ["Status"] = 0, ["Certs"] = certs };
    }

    /// <summary>V5 certificates: the V5 issuer is not here, so a signed request learns that none is held (status 0).</summary>
    JsonObject GetV5Cert(JsonObject r)
    {
        var model = r["getModel"];
        if (string.IsNullOrEmpty(Str(model, "captcha")) && !SignedByAccount(Email(r), Str(model, "sign")))
        {
            return Error("SignError", "stand-in: getModel.sign does not verify with a certificate issued here");
        }
        return new JsonObject { ["result"] = new JsonObject { ["status"] = 0, ["certs"] = new JsonArray() } };
    }

    /// <summary>The verification system's public key (SubjectPublicKeyInfo, base64), its id and date; status 2: the newest.</summary>
    JsonObject GetEncryptCertKey(JsonObject r)
    {
        var spki = state.VsKey.ExportSubjectPublicKeyInfo();
        return new JsonObject
        {
            ["Result"] = new JsonObject
            {
                ["Status"] = 2, ["Key"] = Convert.ToBase64String(spki),
                ["Kid"] = Convert.ToHexString(SHA256.HashData(spki), 0, 8), ["Date"] = state.VsKeyDate
            }
        };
    }

    /// <summary>No domain has a private key-management server here: status 0, the public route.</summary>
    JsonObject GetKmInfo(JsonObject r) => new() { ["Result"] = new JsonObject { ["Status"] = 0 } };

    /// <summary>The hash matches the account's certificate protection password (none is set until one is kept).</summary>
    JsonObject VerifyCertPassword(JsonObject r) => new()
    {
        ["Verify"] = state.List(Email(r), "certpassword").Any(p => Str(p, "Hash") == Str(r, "PasswordHash"))
    };

    /// <summary>Each domain with the addresses this machine resolves for it.</summary>
    JsonObject GetDomainIP(JsonObject r) => new()
    {
        ["Result"] = new JsonObject
        {
            ["HostAddress"] = new JsonArray(Array(r, "Domains").Select(d => (JsonNode)new JsonObject
            {
                ["Domain"] = d.GetValue<string>(),
                ["IPs"] = new JsonArray(Resolve(d.GetValue<string>()).Select(ip => (JsonNode)ip).ToArray())
            }).ToArray())
        }
    };

    /// <summary>Status 0 when every address of the server is one of the account domain's mail servers, else 3.</summary>
    JsonObject GetIPs(JsonObject r)
    {
        var ips = Resolve(Str(r, "MailSetting"));
        var trusted = MailServerAddresses(Email(r));
        return new JsonObject { ["Status"] = ips.Count > 0 && ips.All(trusted.Contains) ? 0 : 3 };
    }

    /// <summary>True when the addresses the app uploaded are all among the account domain's mail servers.</summary>
    JsonObject IPVerify(JsonObject r)
    {
        var uploaded = Array(r, "IPV4List").Concat(Array(r, "IPV6List")).Select(ip => ip.GetValue<string>()).ToList();
        var trusted = MailServerAddresses(Email(r));
        return new JsonObject { ["Result"] = uploaded.Count > 0 && uploaded.All(trusted.Contains) };
    }

    JsonObject SaveMailSetting(JsonObject r)
    {
        var setting = r["MailServerSetting"]?.DeepClone().AsObject();
        if (setting == null || string.IsNullOrEmpty(Str(setting, "Email")))
        {
            return Error("ParameterError", "stand-in: MailServerSetting.Email is required");
        }
        setting["UpdateTime"] = DateTime.UtcNow;
        var list = state.List(Str(setting, "Email"), "mailsetting");
        lock (list)
        {
            list.Clear();
            list.Add(setting);
        }
        return new JsonObject();
    }

    /// <summary>The settings the account uploaded, else its domain's (DomainSettings).</summary>
    JsonObject GetMailConfigAudit(JsonObject r)
    {
        var email = (Str(r, "MailAccount") ?? Email(r) ?? "").Trim().ToLowerInvariant();
        var setting = state.List(email, "mailsetting").FirstOrDefault() ?? DomainSettings(UploadedSettings().Where(s => Domain(Str(s, "Email")) == Domain(email)).ToList());
        var model = setting?.DeepClone().AsObject();
        if (model != null)
        {
            model.Remove("UpdateTime");
            model["Email"] = email;
        }
        return new JsonObject { ["mailServerSettingModel"] = model };
    }

    /// <summary>Per domain, its settings (DomainSettings) changed after ConfigLastUpdate; no MX-keyed configs here.</summary>
    JsonObject GetMailConfig(JsonObject r)
    {
        var since = r["ConfigLastUpdate"]?.GetValue<DateTime>() ?? DateTime.MinValue;
        var configs = new JsonArray();
        foreach (var setting in UploadedSettings().GroupBy(s => Domain(Str(s, "Email"))).Select(g => DomainSettings(g.ToList())).Where(s => s["UpdateTime"].GetValue<DateTime>() > since.ToUniversalTime()))
        {
            var config = new JsonObject { ["Domain"] = Domain(Str(setting, "Email")), ["UpdateTime"] = setting["UpdateTime"].DeepClone(), ["ExchangeServer"] = Str(setting["EXCHANGE"], "Server") };
            foreach (var (protocol, prefix) in new[] { ("POP3", "Pop"), ("IMAP", "Imap"), ("SMTP", "Smtp") })
            {
                config[prefix + "Server"] = Str(setting[protocol], "Server") ?? "";
                config[prefix + "Port"] = setting[protocol]?["Port"]?.DeepClone() ?? -1;
                config[prefix + "PortSSL"] = setting[protocol]?["PortSSL"]?.DeepClone() ?? -1;
                config[prefix + "PortStart"] = setting[protocol]?["PortStart"]?.DeepClone() ?? -1;
            }
            configs.Add(config);
        }
        return new JsonObject { ["Config"] = configs, ["ConfigMX"] = new JsonArray() };
    }

    /// <summary>Rules kept per account: a known RuleID is updated (status -1 marks it deleted), an unknown one gets a new id (OldRuleID).</summary>
    JsonObject SaveMailRule(JsonObject r)
    {
        var rules = state.List(Email(r), "rules");
        var statuses = new JsonArray();
        lock (rules)
        {
            foreach (var rule in Array(r["SaveModel"], "ListRule"))
            {
                var sent = Str(rule, "RuleID");
                var known = rules.Any(k => Str(k, "RuleID") == sent);
                var id = known ? sent : Guid.NewGuid().ToString("N");
                rules.RemoveAll(k => Str(k, "RuleID") == id);
                var kept = rule.DeepClone().AsObject();
                kept["RuleID"] = id;
                rules.Add(kept);
                statuses.Add(new JsonObject { ["RuleID"] = sent, ["OldRuleID"] = known ? null : id, ["Status"] = 0 });
            }
        }
        return new JsonObject { ["Result"] = new JsonObject { ["StatusInfo"] = statuses } };
    }

    JsonObject GetMailRule(JsonObject r)
    {
        var rules = state.List(Email(r), "rules");
        lock (rules)
        {
            return new JsonObject { ["Result"] = new JsonObject { ["ListRule"] = new JsonArray(rules.Select(k => k.DeepClone()).ToArray()) } };
        }
    }

    /// <summary>
    /// A domain's servers from the settings its accounts uploaded (oldest first): for each protocol
    /// the newest entry for it (one account's choice of protocol is not the domain's); null when none.
    /// </summary>
    static JsonObject DomainSettings(List<JsonObject> uploaded)
    {
        if (uploaded.Count == 0) return null;
        var setting = new JsonObject { ["Email"] = Str(uploaded.Last(), "Email"), ["UpdateTime"] = uploaded.Last()["UpdateTime"].DeepClone() };
        foreach (var protocol in new[] { "IMAP", "POP3", "EXCHANGE", "SMTP" })
        {
            setting[protocol] = uploaded.LastOrDefault(s => s[protocol] != null)?[protocol].DeepClone();
        }
        return setting;
    }

    List<JsonObject> UploadedSettings() =>
        state.AccountNames().SelectMany(a => state.List(a, "mailsetting").ToList()).OrderBy(s => s["UpdateTime"].GetValue<DateTime>()).ToList();

    /// <summary>The addresses of the account domain's mail servers as this machine resolves them: the domain and its mail, imap, smtp and pop names.</summary>
    static HashSet<string> MailServerAddresses(string email)
    {
        var domain = Domain(email);
        return new[] { "", "mail.", "imap.", "smtp.", "pop." }.SelectMany(prefix => Resolve(prefix + domain)).ToHashSet();
    }

    static List<string> Resolve(string host)
    {
        try
        {
            return string.IsNullOrEmpty(host) ? new() : Dns.GetHostAddresses(host).Select(a => a.ToString()).ToList();
        }
        catch (SocketException)
        {
            return new();
        }
    }

    static string Domain(string email) => email?.Split('@').Last().Trim().ToLowerInvariant();

    X509Certificate2 IssuedCert(string serial)
    {
        lock (state.Issued)
        {
            return state.Issued.FirstOrDefault(i => i.Key.TrimStart('0') == (serial ?? "").ToUpperInvariant().TrimStart('0')).Value;
        }
    }

    /// <summary>The client's CertificateUtil.GetSubjectKeyID: the key id in lower-case hex, empty without one.</summary>
    static string KeyId(X509Certificate2 cert) =>
        cert.Extensions.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault()?.SubjectKeyIdentifier?.ToLowerInvariant() ?? "";

    /// <summary>A detached PKCS#7 over subject key id + e-mail by a certificate issued here.</summary>
    bool SignedByAccount(string email, string sign)
    {
        try
        {
            var cms = new CmsSignedData(Convert.FromBase64String(sign));
            foreach (SignerInformation signer in cms.GetSignerInfos().GetSigners())
            {
                var cert = IssuedCert(signer.SignerID.SerialNumber.ToString(16));
                var data = new CmsSignedData(new CmsProcessableByteArray(Encoding.UTF8.GetBytes(KeyId(cert) + email)), cms.GetEncoded());
                return data.GetSignerInfos().GetSigners().Cast<SignerInformation>().All(s => s.Verify(new Org.BouncyCastle.X509.X509Certificate(cert.RawData)));
            }
        }
        catch (Exception)
        {
        }
        return false;
    }
}
