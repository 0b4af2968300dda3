// Stand-in for the vendor's API server, not the real one: the endpoints the client's jobs call,
// each doing its work on the state kept while the server runs. Identity verification, payment
// and the client page flag are billing: they answer unpaid / not verified / refused.
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;

namespace ApiServer;

public partial class Handlers
{
    readonly ServerState state;
    readonly Dictionary<string, Func<JsonObject, JsonObject>> routes;

    public Handlers(ServerState state)
    {
        this.state = state;
        routes = new()
        {
            ["RequestRandom/GetRandoms"] = r => new JsonObject { ["Result"] = new JsonObject { ["Randoms"] = state.IssueRandoms(Email(r), DeviceNo(r)) } },
            ["RequestRandom/GetRandom"] = r => new JsonObject { ["Randoms"] = new JsonArray(Enumerable.Range(0, Math.Max(1, Int(r, "Sum"))).Select(_ => (JsonNode)Guid.NewGuid().ToString("N")).ToArray()) },
            ["Cert/GetV1SignRSA"] = SignCsr,
            ["Cert/CertCheckStatus"] = CertCheckStatus,
            ["Cert/GetV1Cert"] = GetV1Cert,
            ["Cert/GetPrivateV1Cert"] = r => new JsonObject { ["Status"] = 0, ["Certs"] = new JsonArray() },
            ["Cert/GetV5Cert"] = GetV5Cert,
            ["Cert/GetEncryptCertKey"] = GetEncryptCertKey,
            ["Cert/GetCertPublicKey"] = GetPublicAndEncryptionKeys,
            ["Cert/GetPublicKeys"] = GetPublicAndEncryptionKeys,
            ["Cert/AddCertPublicKeys"] = r =>
            {
                foreach (var key in Array(r, "PublicKeys"))
                {
                    Upsert(state.List(Str(key, "Email"), "keys"), key, "SerailNo");
                }
                return new JsonObject();
            },
            ["KM/GetKmInfo"] = GetKmInfo,
            ["User/VerifyCertPassword"] = VerifyCertPassword,
            ["User/SaveContactAndGroup"] = SaveContactAndGroup,
            ["User/GetContactInfos"] = GetContactInfos,
            ["User/ModifyGroup"] = ModifyGroup,
            ["User/GetGroups"] = GetGroups,
            ["User/SaveClientUsedCount"] = r => new JsonObject { ["IsSaved"] = true },
            ["Email/AddBlackMailAndIP"] = r => AddToList(r, "black", "blocklist"),
            ["Email/DownLoadBlack"] = DownLoadBlack,
            ["Email/AddWhiteMailAndIP"] = r => AddToList(r, "white", "allowlist"),
            ["Email/GetWhiteList"] = r => GetList(r, "white", "allowlist", "LastUpdateTime"),
            ["Email/EmailSendNew"] = r => new JsonObject { ["IsSend"] = SendValidationMail(Str(r["RequestModel"], "Email"), Str(r["RequestModel"], "MessageId")) },
            ["Email/EmailSendPKI"] = r => new JsonObject { ["IsSend"] = SendValidationMail(Str(r["PKIEmail"], "Email"), Str(r["PKIEmail"], "MessageId")) },
            ["Email/EmailSendNotice"] = SendNotice,
            ["MailSetting/GetNotice"] = GetNotice,
            ["MailSetting/SaveMailSetting"] = SaveMailSetting,
            ["MailSetting/GetMailConfigAudit"] = GetMailConfigAudit,
            ["MailSetting/GetMailConfig"] = GetMailConfig,
            ["MailSetting/GetMailRule"] = GetMailRule,
            ["MailSetting/SaveMailRule"] = SaveMailRule,
            ["MailSetting/GetDomainIP"] = GetDomainIP,
            ["MailSetting/IPVerify"] = IPVerify,
            ["MailSetting/GetIPs"] = GetIPs,
            ["Security/Allow"] = r => new JsonObject { ["Status"] = 0, ["CanUseIdentity"] = false },
            ["Security/Check"] = CheckResources,
            ["Security/CheckUrl"] = CheckResources,
            ["Login/SaveLoginKeyToNext"] = SaveLoginKey,
            ["Bug/UploadBugReport"] = UploadBugReport,
            // Billing: not verified (no identity applied for), nothing paid.
            ["Identity/GetIdentity"] = r => new JsonObject { ["IdentityResult"] = new JsonObject { ["Status"] = 0 } },
            ["Identity/CheckIdentityCert"] = r => new JsonObject { ["Result"] = new JsonObject() },
        };
    }

    public static JsonObject Error(string code, string message) => new() { ["ErrorCode"] = code, ["ErrorMessage"] = message };

    public JsonObject Handle(string route, JsonObject request)
    {
        if (route.StartsWith("Identity/") || route.StartsWith("Payment/") || route == "Login/GetClientPageFlag")
        {
            if (!routes.ContainsKey(route))
            {
                return Error("Refused", "stand-in: identity verification and payment are not available (unpaid)");
            }
        }
        if (!routes.TryGetValue(route, out var handler))
        {
            return null;
        }
        return state.CheckConnect(route, request) ?? handler(request);
    }

    /// <summary>PKIService.GoToPKIForRecord: a v_random and pin for the account (status "0"), or "1" without key and kid.</summary>
    public JsonObject Record(JsonObject r)
    {
        var email = Str(r, "email");
        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(Str(r, "key")) || string.IsNullOrEmpty(Str(r, "kid")))
        {
            return new JsonObject { ["status"] = "1" };
        }
        var vRandom = Guid.NewGuid().ToString("N");
        lock (state.Codes)
        {
            state.Codes["v_random:" + vRandom] = email.Trim().ToLowerInvariant();
        }
        return new JsonObject { ["status"] = "0", ["v_random"] = vRandom, ["pin"] = Random.Shared.Next(100000, 1000000).ToString() };
    }

    JsonObject SignCsr(JsonObject r)
    {
        var email = Email(r);
        var messageId = Str(r, "messageId");
        string code, recorded;
        var codeOk = !string.IsNullOrEmpty(messageId) && state.Codes.TryGetValue(messageId, out code) && code == Str(r, "authCode");
        var recordOk = Str(r, "mode") == "deviceId" && state.Codes.TryGetValue("v_random:" + Str(r, "v_random"), out recorded) && recorded == email?.Trim().ToLowerInvariant();
        if (!codeOk && !recordOk)
        {
            return new JsonObject { ["Status"] = 3 };
        }
        X509Certificate2 cert;
        try
        {
            cert = state.Ca.Sign(Str(r, "csr"), email);
        }
        catch (Exception e)
        {
            return new JsonObject { ["Status"] = 1, ["ErrorMessage"] = "stand-in: bad CSR: " + e.Message, ["ErrorCode"] = "CsrError" };
        }
        lock (state.Issued)
        {
            state.Issued[cert.SerialNumber.ToUpperInvariant()] = cert;
        }
        var pem = cert.ExportCertificatePem();
        Upsert(state.List(email, "keys"), new JsonObject
        {
            ["Email"] = email, ["Algorithm"] = "RSA", ["SerailNo"] = cert.SerialNumber, ["PublicKey"] = pem,
            ["NotBefore"] = cert.NotBefore, ["NotAfter"] = cert.NotAfter, ["UpdateTime"] = DateTime.Now, ["certSourceType"] = -1
        }, "SerailNo");
        return new JsonObject
        {
            ["Status"] = 0,
            ["Cert"] = new JsonObject
            {
                ["SerialNo"] = cert.SerialNumber, ["PFX"] = pem, ["IsSignCert"] = true,
                ["NotBefore"] = cert.NotBefore, ["NotAfter"] = cert.NotAfter, ["AlgorithmRsa"] = "rsa"
            },
            ["dbSignCert"] = state.Ca.CaPem
        };
    }

    JsonObject GetPublicKeys(JsonObject r)
    {
        var keys = new JsonArray();
        foreach (var email in Array(r, "Emails").Select(e => e.GetValue<string>()))
        {
            foreach (var key in state.List(email, "keys"))
            {
                var copy = key.DeepClone().AsObject();
                if (copy["certSourceType"]?.GetValue<int>() == -1) copy["certSourceType"] = 0;
                keys.Add(copy);
            }
        }
        return new JsonObject { ["PublicKeys"] = keys, ["CloseMails"] = new JsonArray() };
    }

    JsonObject AddToList(JsonObject r, string list, string field)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        foreach (var item in Array(r, field))
        {
            item["UpdateTime"] = now;
            Upsert(state.List(Str(r, "MailAccount") ?? Email(r), list), item, "Key");
        }
        return new JsonObject { ["IsAddSuccess"] = true };
    }

    JsonObject GetList(JsonObject r, string list, string field, string timeField)
    {
        var since = r[timeField]?.GetValue<long>() ?? 0;
        var items = state.List(Str(r, "MailAccount") ?? Email(r), list).Where(i => i["UpdateTime"].GetValue<long>() > since);
        var result = new JsonObject { [field] = new JsonArray(items.Select(i => i.DeepClone()).ToArray()) };
        result[timeField] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        if (timeField == "LocalTime") result["GlobalTime"] = result[timeField].DeepClone();
        return result;
    }

    /// <summary>
    /// Bug/UploadBugReport: the report (BugModel, with the account it came from) kept as a line of
    /// bug-reports.jsonl in the data folder; each BugList entry received is answered "delete".
    /// </summary>
    JsonObject UploadBugReport(JsonObject r)
    {
        var report = r["BugModel"]?.DeepClone().AsObject() ?? new JsonObject();
        report["Email"] = Email(r);
        lock (state) File.AppendAllText(Path.Combine(state.DataDir, "bug-reports.jsonl"), report.ToJsonString() + "\n");
        return new JsonObject { ["Result"] = new JsonArray(Array(report, "BugList").Select(b => (JsonNode)new JsonObject { ["BugTime"] = b["BugTime"]?.DeepClone(), ["Status"] = "delete" }).ToArray()) };
    }

    /// <summary>
    /// The validation mail: a code under the message id, delivered as the other mails (Deliver).
    /// </summary>
    bool SendValidationMail(string email, string messageId)
    {
        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(messageId))
        {
            return false;
        }
        var code = Random.Shared.Next(100000, 1000000).ToString();
        lock (state.Codes)
        {
            state.Codes[messageId] = code;
        }
        var message = NewMail("validation@apiserver.localhost", email, "Validation code " + code, "Your validation code: " + code);
        message.MessageId = messageId;
        message.Headers.Add("X-Validation-Code", code);
        return Deliver(message);
    }

    static void Upsert(List<JsonObject> list, JsonNode item, string keyField)
    {
        lock (list)
        {
            var key = Str(item, keyField);
            list.RemoveAll(i => key != null && Str(i, keyField) == key);
            list.Add(item.DeepClone().AsObject());
        }
    }

    /// <summary>
    /// Security/Check and CheckUrl: the stand-in has no virus or URL engine. A resource is unsafe when its
    /// link, name (ID), hash or the SHA-256 of its file is a line of unsafe.txt in the data folder; else safe.
    /// </summary>
    JsonObject CheckResources(JsonObject r)
    {
        var listed = DataFileLines("unsafe.txt").ToHashSet(StringComparer.OrdinalIgnoreCase);
        var resources = new JsonArray();
        foreach (var resource in Array(r, "Resources"))
        {
            var item = resource.DeepClone().AsObject();
            var bytes = Str(item, "File") is string data ? Convert.FromBase64String(data) : null;
            var keys = new[] { Str(item, "Link"), Str(item, "ID"), Str(item, "Hash"), bytes == null ? null : Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(bytes)) };
            item["IsSecure"] = !keys.Any(k => k != null && listed.Contains(k));
            resources.Add(item);
        }
        return new JsonObject { ["Resources"] = resources };
    }

    /// <summary>The non-empty lines of a file kept in the data folder; none when it is missing.</summary>
    IEnumerable<string> DataFileLines(string name)
    {
        var file = Path.Combine(state.DataDir, name);
        return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0) : Enumerable.Empty<string>();
    }

    static IEnumerable<JsonNode> Array(JsonNode r, string field) => (r?[field] as JsonArray)?.Where(n => n != null) ?? Enumerable.Empty<JsonNode>();
    static string Str(JsonNode r, string field) => r?[field] is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;
    static int Int(JsonNode r, string field) => r?[field] is JsonValue v && v.TryGetValue<int>(out var i) ? i : 0;
    static string Email(JsonObject r) => Str(r["Connect"], "Email");
    static string DeviceNo(JsonObject r) => Str(r["Device"], "DeviceNo");
}
