// Stand-in for the vendor's API server, not the real one: the state it keeps while it runs
// (randoms, issued certificates, public keys, contacts, lists, mail settings and rules, kept in
// the data folder's state.json so a restart keeps them) and its checks of Connect.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using Org.BouncyCastle.Cms;

namespace ApiServer;

public class ServerState
{
    /// <summary>The client's request types (RandomHelper names): GetRandoms hands out one counter each.</summary>
    static readonly string[] RequestTypes =
    {
        "GetDomainIps", "IPVerify", "IPsGet", "GetMailRule", "SaveMailRule", "GetMailConfigAudit", "GetMailConfig",
        "SaveMailSetting", "GetNotice", "UpLoadBlackMail", "DownLoadBlackMail", "UpLoadWhiteMail", "DownLoadWhiteMail",
        "UploadBugReport", "GetRsaSignCert", "GetBraneNorV1Cert", "GetCertSign", "GetPublicKeyOnMail", "GetPublicKeyOnContact",
        "AddPublicKey", "CheckCertStatus", "GetEncryptCertKey", "SendPKINew", "SendNotice", "GetIdentity", "CheckIdentityCert",
        "GetIdentityCert", "AllowType", "CheckSecureResources", "CheckSecureUrlResources", "GetContactInfo", "SaveContactAndGroup",
        "GetClientPageFlag", "UpdateUsedCount", "GroupModify", "GroupDownload", "LoginValidQR", "LoginConfirmQR", "GetKmInfo",
        "GetV5Cert", "VerifyCertPassword", "TrustRootSynData", "GetGroupCert", "RevokeCert"
    };

    /// <summary>Requests that go without an account signature but with the device certificate's.</summary>
    static readonly HashSet<string> DeviceSignedRoutes = new()
    {
        "RequestRandom/GetRandom", "RequestRandom/GetRandoms", "Email/EmailSendPKI", "Cert/GetCertSign", "Security/Allow",
        "Cert/CertCheckStatus", "MailSetting/GetMailConfigAudit", "Cert/GetEncryptCertKey", "MailSetting/GetDomainIP",
        "MailSetting/IPVerify", "MailSetting/GetIPs", "Email/EmailSendNew", "Bug/UploadBugReport", "Cert/GetV1SignRSA"
    };

    readonly object sync = new();
    readonly Dictionary<string, int> counters = new();
    readonly HashSet<string> usedRandoms = new();

    public string DataDir { get; }
    public CertAuthority Ca { get; }
    /// <summary>Certificates issued, by upper-case hex serial.</summary>
    public Dictionary<string, X509Certificate2> Issued { get; } = new();
    /// <summary>Per account: public keys (PublicKeyModel objects), contacts, groups, members, black and white lists.</summary>
    public Dictionary<string, Dictionary<string, List<JsonObject>>> Accounts { get; } = new();
    /// <summary>Validation codes sent, by message id.</summary>
    public Dictionary<string, string> Codes { get; } = new();

    /// <summary>The verification system's own RSA key (GetEncryptCertKey), made at first start as vs-key.pem.</summary>
    public RSA VsKey { get; } = RSA.Create(2048);
    public DateTime VsKeyDate { get; }

    public ServerState(string dataDir)
    {
        DataDir = dataDir;
        Ca = new CertAuthority(dataDir);
        var vsPath = Path.Combine(dataDir, "vs-key.pem");
        if (!File.Exists(vsPath))
        {
            File.WriteAllText(vsPath, VsKey.ExportPkcs8PrivateKeyPem());
        }
        VsKey.ImportFromPem(File.ReadAllText(vsPath));
        VsKeyDate = File.GetLastWriteTimeUtc(vsPath);
        var statePath = Path.Combine(dataDir, "state.json");
        if (File.Exists(statePath))
        {
            var saved = JsonNode.Parse(File.ReadAllText(statePath)).AsObject();
            foreach (var (email, lists) in saved["Accounts"].AsObject())
            {
                Accounts[email] = lists.AsObject().ToDictionary(l => l.Key, l => l.Value.AsArray().Select(i => i.DeepClone().AsObject()).ToList());
            }
            foreach (var (serial, pem) in saved["Issued"].AsObject())
            {
                Issued[serial] = X509Certificate2.CreateFromPem(pem.GetValue<string>());
            }
            foreach (var (key, code) in saved["Codes"].AsObject())
            {
                Codes[key] = code.GetValue<string>();
            }
        }
    }

    /// <summary>Writes accounts, issued certificates and codes to state.json (after each request).</summary>
    public void Save()
    {
        lock (sync)
        {
            var accounts = new JsonObject();
            foreach (var (email, lists) in Accounts)
            {
                var saved = new JsonObject();
                foreach (var (name, list) in lists)
                {
                    lock (list) saved[name] = new JsonArray(list.Select(i => i.DeepClone()).ToArray());
                }
                accounts[email] = saved;
            }
            JsonObject issued, codes;
            lock (Issued) issued = new JsonObject(Issued.Select(i => KeyValuePair.Create(i.Key, (JsonNode)i.Value.ExportCertificatePem())));
            lock (Codes) codes = new JsonObject(Codes.Select(c => KeyValuePair.Create(c.Key, (JsonNode)c.Value)));
            var path = Path.Combine(DataDir, "state.json");
            File.WriteAllText(path + ".new", new JsonObject { ["Accounts"] = accounts, ["Issued"] = issued, ["Codes"] = codes }.ToJsonString());
            File.Move(path + ".new", path, true);
        }
    }

    public List<JsonObject> List(string email, string name)
    {
        lock (sync)
        {
            email = (email ?? "").Trim().ToLowerInvariant();
            if (!Accounts.TryGetValue(email, out var lists))
            {
                Accounts[email] = lists = new();
            }
            if (!lists.TryGetValue(name, out var list))
            {
                lists[name] = list = new();
            }
            return list;
        }
    }

    public List<string> AccountNames()
    {
        lock (sync) return Accounts.Keys.ToList();
    }

    /// <summary>One counter per request type for this e-mail and device; the client sends deviceNo + (Sum + n).</summary>
    public JsonArray IssueRandoms(string email, string deviceNo)
    {
        var result = new JsonArray();
        lock (sync)
        {
            foreach (var type in RequestTypes)
            {
                var sum = RandomNumberGenerator.GetInt32(1000, 100000);
                counters[Key(email, deviceNo, type)] = sum;
                result.Add(new JsonObject { ["email"] = email, ["deviceNo"] = deviceNo, ["Type"] = type, ["Sum"] = sum });
            }
        }
        return result;
    }

    /// <summary>Checks Connect as the client builds it; null when it passes, else the refusal.</summary>
    public JsonObject CheckConnect(string route, JsonObject request)
    {
        var connect = request["Connect"]?.AsObject() ?? new JsonObject();
        var device = request["Device"]?.AsObject();
        var deviceNo = device?["DeviceNo"]?.GetValue<string>();
        var random = connect["Random"]?.GetValue<string>();
        if (device == null || string.IsNullOrEmpty(deviceNo))
        {
            return Handlers.Error("DeviceError", "stand-in: no device");
        }
        var platform = device["Platform"]?.GetValue<int>() ?? 0;
        if (connect["SecurityKey"]?.GetValue<string>() != Token(random, deviceNo, platform))
        {
            return Handlers.Error("SecurityKeyError", "stand-in: SecurityKey does not match the random");
        }
        if (DeviceSignedRoutes.Contains(route))
        {
            if (!VerifyDeviceSignature(connect["DeviceCertSigned"]?.GetValue<string>(), deviceNo))
            {
                return Handlers.Error("DeviceCertError", "stand-in: DeviceCertSigned does not verify");
            }
        }
        else if (string.IsNullOrEmpty(connect["Signed"]?.GetValue<string>()))
        {
            return Handlers.Error("SignedError", "stand-in: request not signed");
        }
        if (route.StartsWith("RequestRandom/"))
        {
            return null;
        }
        if (!UseRandom(connect["Email"]?.GetValue<string>(), deviceNo, request["RequestType"]?.GetValue<string>(), random))
        {
            return Handlers.Error("RandomError", "stand-in: random used before or out of order");
        }
        var signed = connect["Signed"]?.GetValue<string>();
        var serial = connect["SerialNumber"]?.GetValue<string>();
        X509Certificate2 cert = null;
        lock (sync)
        {
            if (!string.IsNullOrEmpty(serial))
            {
                Issued.TryGetValue(serial.ToUpperInvariant(), out cert);
            }
        }
        if (!string.IsNullOrEmpty(signed) && cert != null)
        {
            using var rsa = cert.GetRSAPublicKey();
            if (!rsa.VerifyData(Encoding.UTF8.GetBytes(random), Convert.FromBase64String(signed), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
            {
                return Handlers.Error("SignedError", "stand-in: Signed does not verify with certificate " + serial);
            }
        }
        return null;
    }

    /// <summary>A random of the counter form must move its counter forward; any random is taken once only.</summary>
    bool UseRandom(string email, string deviceNo, string type, string random)
    {
        if (string.IsNullOrEmpty(random))
        {
            return false;
        }
        lock (sync)
        {
            if (!usedRandoms.Add(random))
            {
                return false;
            }
            var key = Key(email, deviceNo, type);
            if (counters.TryGetValue(key, out var last) && random.StartsWith(deviceNo) && int.TryParse(random.Substring(deviceNo.Length), out var n))
            {
                if (n <= last)
                {
                    return false;
                }
                counters[key] = n;
            }
            return true;
        }
    }

    /// <summary>The client's TokenGenerater: SHA256 over "random|deviceNo|platform", upper-case hex.</summary>
    static string Token(string random, string deviceNo, int platform)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(random + "|" + deviceNo + "|" + platform)));
    }

    /// <summary>PKCS#7 over the device number, detached, carrying the device certificate.</summary>
    static bool VerifyDeviceSignature(string signed, string deviceNo)
    {
        try
        {
            var cms = new CmsSignedData(new CmsProcessableByteArray(Encoding.UTF8.GetBytes(deviceNo)), Convert.FromBase64String(signed));
            var certs = cms.GetCertificates();
            foreach (SignerInformation signer in cms.GetSignerInfos().GetSigners())
            {
                var cert = certs.EnumerateMatches(signer.SignerID).FirstOrDefault();
                if (cert == null || !signer.Verify(cert))
                {
                    return false;
                }
            }
            return cms.GetSignerInfos().Count > 0;
        }
        catch (Exception)
        {
            return false;
        }
    }

    static string Key(string email, string deviceNo, string type) => (email ?? "").ToLowerInvariant() + "|" + deviceNo + "|" + type;
}
