// Stand-in for the vendor's API server, not the real one: the sync endpoints (contacts and groups,
// group invitations, the global black list, notices, QR login), doing their work on the state kept
// per account. The group invitation goes to each new member as a mail with the `groupid` header,
// the header the client's mail receivers hand to IGroupAddDependency (the phone's group push).
using System.Text.Json.Nodes;
using MailKit.Net.Smtp;
using MimeKit;

namespace ApiServer;

public partial class Handlers
{
    const string Groups = "#groups";
    const int GroupType = 4, Invite = 0, Allow = 1, Refuse = 2;

    /// <summary>User/SaveContactAndGroup: contacts kept by address hash (groups by id), stamped with the save time.</summary>
    JsonObject SaveContactAndGroup(JsonObject r)
    {
        var email = Str(r, "Email") ?? Email(r);
        var now = DateTimeOffset.Now;
        foreach (var c in Array(r, "ListContact"))
        {
            c["UpdateTime"] = now;
            c["Key"] = Int(c, "Type") == GroupType ? Str(c, "RelationId") : Str(c, "ServerData");
            Upsert(state.List(email, "contacts"), c, "Key");
        }
        foreach (var g in Array(r, "ListGroup")) Upsert(state.List(email, "groups"), g, "_id");
        foreach (var m in Array(r, "ListGroupMember"))
        {
            m["Key"] = Str(m, "MailGroupId") + "|" + Str(m, "MailAddress");
            Upsert(state.List(email, "members"), m, "Key");
        }
        if (!string.IsNullOrEmpty(Str(r, "SerialNumber")))
        {
            Upsert(state.List(email, "contactsn"), new JsonObject { ["Key"] = "sn", ["SerialNumber"] = Str(r, "SerialNumber") }, "Key");
        }
        return new JsonObject { ["OperationResult"] = true, ["DownloadTime"] = now };
    }

    /// <summary>User/GetContactInfos: contacts saved after BeginTime, paged; the account's groups, their members as the group now stands; the serial the data is encrypted to.</summary>
    JsonObject GetContactInfos(JsonObject r)
    {
        var email = Str(r, "Email") ?? Email(r);
        var since = Time(r, "BeginTime");
        var take = Int(r, "TakeNum");
        var contacts = state.List(email, "contacts").Where(c => Time(c, "UpdateTime") >= since).OrderBy(c => Time(c, "UpdateTime"))
            .Skip(Int(r, "SkipNum")).Take(take > 0 ? take : int.MaxValue);
        var members = state.List(email, "members").Select(m => FindGroup(Str(m, "MailGroupId")) is JsonObject g
            ? g["Members"].AsArray().FirstOrDefault(n => Str(n, "MailAddress") == Str(m, "MailAddress")) ?? m : m);
        return new JsonObject
        {
            ["ContactInfos"] = new JsonArray(contacts.Select(c => c.DeepClone()).ToArray()),
            ["GroupInfos"] = new JsonArray(state.List(email, "groups").Select(c => c.DeepClone()).ToArray()),
            ["GroupMemberInfos"] = new JsonArray(members.Select(c => c.DeepClone()).ToArray()),
            ["SerialNumber"] = state.List(email, "contactsn").Select(s => Str(s, "SerialNumber")).FirstOrDefault()
        };
    }

    /// <summary>
    /// User/ModifyGroup: the owner creates, changes or dissolves the group (new members get the
    /// invitation mail); a member joins or quits (the owner reads the member's status in the group).
    /// </summary>
    JsonObject ModifyGroup(JsonObject r)
    {
        var email = (Email(r) ?? "").Trim().ToLowerInvariant();
        var model = r["ModifyModel"];
        var id = Str(model, "GroupID");
        var type = Int(model, "ModifyType");
        var group = FindGroup(id);
        lock (state.List(Groups, "groups"))
        {
            if (type == 0 || type == 1)
            {
                var save = model?["GroupModel"];
                var owner = group != null ? Str(group, "Owner") : Str(save?["GroupMod"], "GroupCreateMailAccount")?.Trim().ToLowerInvariant();
                if (save == null || owner != email) return new JsonObject { ["ResultType"] = 0 };
                if (group == null)
                {
                    group = new JsonObject { ["_id"] = id, ["Owner"] = owner, ["Members"] = new JsonArray(), ["Invites"] = new JsonObject() };
                    state.List(Groups, "groups").Add(group);
                }
                group["ContactMod"] = save["ContactMod"]?.DeepClone();
                group["GroupMod"] = save["GroupMod"]?.DeepClone();
                var members = group["Members"].AsArray();
                var invited = new List<string>();
                foreach (var m in Array(save, "ListGroupMember"))
                {
                    var address = Str(m, "MailAddress")?.Trim().ToLowerInvariant();
                    var old = members.FirstOrDefault(n => Str(n, "MailAddress")?.ToLowerInvariant() == address);
                    if (old != null) members.Remove(old);
                    members.Add(m.DeepClone());
                    if (Int(m, "Status") == -1 && group["Invites"][address] != null)
                    {
                        group["Invites"][address] = -1;
                    }
                    else if (address != owner && Int(m, "Status") != -1 && group["Invites"][address] == null)
                    {
                        group["Invites"][address] = Invite;
                        invited.Add(address);
                    }
                }
                foreach (var address in invited) SendGroupInvitation(email, address, id, Str(save["GroupMod"], "GroupName"));
            }
            else if (type == 4)
            {
                if (group == null || Str(group, "Owner") != email) return new JsonObject { ["ResultType"] = 0 };
                // Dissolved as the owner's app marks it (GroupShow.DeleteGroup): the group's contact -1
                // and hidden, its version raised, its members -1; kept so for the owner and each one
                // invited, whose contact sync (GetContactInfos) then serves it.
                group["ContactMod"]["Status"] = -1;
                group["ContactMod"]["IsDisplay"] = false;
                group["GroupMod"]["GroupVersion"] = Int(group["GroupMod"], "GroupVersion") + 1;
                foreach (var m in group["Members"].AsArray()) m["Status"] = -1;
                foreach (var account in group["Invites"].AsObject().Select(i => i.Key).Append(email))
                {
                    var contacts = state.List(account, "contacts");
                    var contact = contacts.FirstOrDefault(c => Str(c, "Key") == id)?.DeepClone().AsObject() ?? new JsonObject { ["Key"] = id, ["Type"] = GroupType, ["RelationId"] = id };
                    contact["Status"] = -1;
                    contact["IsDisplay"] = false;
                    contact["UpdateTime"] = DateTimeOffset.Now;
                    Upsert(contacts, contact, "Key");
                    Upsert(state.List(account, "groups"), group["GroupMod"], "_id");
                    foreach (var m in group["Members"].AsArray())
                    {
                        Upsert(state.List(account, "members"), new JsonObject { ["Key"] = id + "|" + Str(m, "MailAddress"), ["MailGroupId"] = id, ["MailAddress"] = Str(m, "MailAddress") }, "Key");
                    }
                }
            }
            else
            {
                if (group?["Invites"][email] == null) return new JsonObject { ["ResultType"] = 2 };
                group["Invites"][email] = type == 3 ? Allow : Refuse;
                var member = group["Members"].AsArray().FirstOrDefault(n => Str(n, "MailAddress")?.ToLowerInvariant() == email);
                if (member != null) member["Status"] = type == 3 ? Allow : -1;
            }
        }
        return new JsonObject { ["ResultType"] = 1 };
    }

    /// <summary>User/GetGroups: the groups asked for that the account owns or was invited to, the contact row carrying its invitation status.</summary>
    JsonObject GetGroups(JsonObject r)
    {
        var email = (Email(r) ?? "").Trim().ToLowerInvariant();
        var list = new JsonArray();
        foreach (var id in Array(r, "GroupIds").Select(n => n.GetValue<string>()))
        {
            var group = FindGroup(id);
            if (group == null || (Str(group, "Owner") != email && group["Invites"][email] == null)) continue;
            var contact = group["ContactMod"].DeepClone().AsObject();
            contact["MailAccount"] = email;
            contact["RelationId"] = id;
            contact["Type"] = GroupType;
            if (Int(contact, "Status") != -1 && Str(group, "Owner") != email) contact["Status"] = group["Invites"][email].DeepClone();
            list.Add(new JsonObject { ["ContactMod"] = contact, ["GroupMod"] = group["GroupMod"]?.DeepClone(), ["ListGroupMember"] = group["Members"].DeepClone() });
        }
        var sn = state.List(email, "contactsn").Select(s => Str(s, "SerialNumber")).FirstOrDefault() ?? Str(r["Connect"], "SerialNumber");
        return new JsonObject { ["Result"] = new JsonObject { ["CertSN"] = sn, ["ListGroupModel"] = list } };
    }

    /// <summary>Email/EmailSendNotice: the notice mail ("you will receive an encrypted mail") to each address, from the sender.</summary>
    JsonObject SendNotice(JsonObject r)
    {
        var from = Email(r);
        var sent = false;
        foreach (var a in Array(r["RequestModel"], "Address"))
        {
            var message = NewMail(from, Str(a, "Address"), "Secure mail from " + from,
                $"Dear {Str(a, "NickName") ?? Str(a, "Address")},\n{from} will send you encrypted mail. Install the app to read it.");
            sent = Deliver(message) || sent;
        }
        return new JsonObject { ["Result"] = new JsonObject { ["Status"] = sent } };
    }

    /// <summary>MailSetting/GetNotice: the notices of notices.json in the data folder dated after SynDate, for every account or the one named.</summary>
    JsonObject GetNotice(JsonObject r)
    {
        var email = (Email(r) ?? "").Trim().ToLowerInvariant();
        var file = Path.Combine(state.DataDir, "notices.json");
        var notices = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsArray() : new JsonArray();
        var since = Time(r, "SynDate");
        var result = new JsonArray();
        for (var i = 0; i < notices.Count; i++)
        {
            var n = notices[i];
            var account = Str(n, "Account")?.Trim().ToLowerInvariant();
            if (Time(n, "MsgTime") < since || !(string.IsNullOrEmpty(account) || account == email)) continue;
            result.Add(new JsonObject
            {
                ["MsgID"] = Str(n, "MsgID") ?? i.ToString(), ["Account"] = email, ["Subject"] = Str(n, "Subject"), ["Content"] = Str(n, "Content"),
                ["Status"] = 0, ["MsgType"] = Int(n, "MsgType"), ["MsgTime"] = n["MsgTime"].DeepClone()
            });
        }
        return new JsonObject { ["Result"] = result };
    }

    /// <summary>Email/DownLoadBlack: the account's own entries, and the global ones of global-black.txt in the data folder (one address or domain a line) when it changed.</summary>
    JsonObject DownLoadBlack(JsonObject r)
    {
        var result = GetList(r, "black", "blocklist", "LocalTime");
        var file = Path.Combine(state.DataDir, "global-black.txt");
        var changed = File.Exists(file) ? new DateTimeOffset(File.GetLastWriteTimeUtc(file)).ToUnixTimeMilliseconds() : 0;
        result["GlobalTime"] = Math.Max(changed, r["GlobalTime"]?.GetValue<long>() ?? 0);
        if (changed > (r["GlobalTime"]?.GetValue<long>() ?? 0))
        {
            foreach (var key in DataFileLines("global-black.txt"))
            {
                result["blocklist"].AsArray().Add(new JsonObject { ["Key"] = key, ["IsGlobal"] = true, ["BlackType"] = key.Contains('@') && !key.StartsWith("@") ? 1 : 3, ["Type"] = 1, ["Status"] = 1 });
            }
        }
        return result;
    }

    /// <summary>
    /// Login/SaveLoginKeyToNext: the web page's QR login key (made by GET /qrlogin) is taken by
    /// the account (Create) and then confirmed (Confirm); GET /qrlogin?content=KEY shows its state.
    /// </summary>
    JsonObject SaveLoginKey(JsonObject r)
    {
        var email = (Email(r) ?? "").Trim().ToLowerInvariant();
        var key = state.List(Groups, "qrlogin").FirstOrDefault(k => Str(k, "Key") == Str(r, "LoginKey"));
        var action = Int(r, "LoginKeyAction");
        lock (state.List(Groups, "qrlogin"))
        {
            if (key == null || (action == 1 && Str(key, "State") != "new") || (action == 2 && (Str(key, "State") != "scanned" || Str(key, "Email") != email)))
            {
                return new JsonObject { ["IsSaved"] = false };
            }
            key["State"] = action == 1 ? "scanned" : "confirmed";
            key["Email"] = email;
        }
        return new JsonObject { ["IsSaved"] = true };
    }

    /// <summary>The web page's side of QR login: a new key (the QR code's content), or the state of one.</summary>
    public string QrLogin(string content, string baseAddress)
    {
        if (string.IsNullOrEmpty(content))
        {
            var key = Guid.NewGuid().ToString("N");
            lock (state.List(Groups, "qrlogin")) state.List(Groups, "qrlogin").Add(new JsonObject { ["Key"] = key, ["State"] = "new" });
            return baseAddress + "/qrlogin?content=" + key;
        }
        var found = state.List(Groups, "qrlogin").FirstOrDefault(k => Str(k, "Key") == content);
        return found == null ? "unknown" : Str(found, "State") + " " + Str(found, "Email");
    }

    /// <summary>Cert/GetPublicKeys and GetCertPublicKey: the keys kept, and the encryption certificates the public KM issued (what a sender encrypts to).</summary>
    JsonObject GetPublicAndEncryptionKeys(JsonObject r)
    {
        var result = GetPublicKeys(r);
        foreach (var email in Array(r, "Emails").Select(e => e.GetValue<string>()))
        {
            foreach (var cert in state.List(email, "enckeys").Select(k => IssuedCert(Str(k, "SerialNo"))).Where(c => c != null))
            {
                result["PublicKeys"].AsArray().Add(new JsonObject
                {
                    ["Email"] = email.Trim().ToLowerInvariant(), ["Algorithm"] = "RSA", ["SerailNo"] = cert.SerialNumber, ["PublicKey"] = cert.ExportCertificatePem(),
                    ["NotBefore"] = cert.NotBefore, ["NotAfter"] = cert.NotAfter, ["UpdateTime"] = cert.NotBefore, ["certSourceType"] = 0
                });
            }
        }
        return result;
    }

    JsonObject FindGroup(string id) => id == null ? null : state.List(Groups, "groups").FirstOrDefault(g => Str(g, "_id") == id);

    void SendGroupInvitation(string owner, string member, string groupId, string groupName)
    {
        var message = NewMail(owner, member, "Group invitation: " + groupName, $"{owner} invites you to the group \"{groupName}\".");
        message.Headers.Add("groupid", groupId);
        try
        {
            Deliver(message);
        }
        catch (Exception e)
        {
            Console.WriteLine($"stand-in: the invitation to {member} was not delivered: {e.Message}");
        }
    }

    static MimeMessage NewMail(string from, string to, string subject, string text)
    {
        var message = new MimeMessage();
        message.From.Add(MailboxAddress.Parse(from));
        message.To.Add(MailboxAddress.Parse(to));
        message.Subject = subject;
        message.Body = new TextPart("plain") { Text = text };
        return message;
    }

    /// <summary>Over SMTP when APISERVER_SMTP (host:port) is set, else written as .eml into the data folder's mail directory.</summary>
    bool Deliver(MimeMessage message)
    {
        var smtp = Environment.GetEnvironmentVariable("APISERVER_SMTP");
        if (string.IsNullOrEmpty(smtp))
        {
            var dir = Path.Combine(state.DataDir, "mail");
            Directory.CreateDirectory(dir);
            message.WriteTo(Path.Combine(dir, Guid.NewGuid().ToString("N") + ".eml"));
            return true;
        }
        using var client = new SmtpClient();
        var parts = smtp.Split(':');
        client.Connect(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 25, MailKit.Security.SecureSocketOptions.None);
        client.Send(message);
        client.Disconnect(true);
        return true;
    }

    static DateTimeOffset Time(JsonNode r, string field) => r?[field] is JsonValue v && v.TryGetValue<DateTimeOffset>(out var t) ? t : DateTimeOffset.MinValue;
}
