// Stand-in for the app's backend: its in-memory state (read from data.json) and the helpers every endpoint shares.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ServiceGateway;

/// <summary>One request: its route values, query, form fields and top-level JSON body keys (any case), and the signed-in caller.</summary>
class Call
{
    public HttpContext Http;
    public JsonObject User;
    public readonly Dictionary<string, JsonNode> Args = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The first of the keys that holds a non-empty value, or null.</summary>
    public string this[params string[] keys] =>
        keys.Select(k => Args.TryGetValue(k, out var n) && n is JsonValue ? n.ToString() : null).FirstOrDefault(s => !string.IsNullOrEmpty(s));

    /// <summary>The value as sent, empty or not; null when the key is absent.</summary>
    public string Raw(string key) => Args.TryGetValue(key, out var n) && n is JsonValue ? n.ToString() : null;

    public string Base => $"{Http.Request.Scheme}://{Http.Request.Host}";

    /// <summary>The account if the signed-in caller owns it.</summary>
    public JsonObject Own(string ca) => Store.Account(ca) is { } a && User != null && Store.Owns(User, a) ? a : null;

    public static async Task<Call> Read(HttpContext http)
    {
        var c = new Call { Http = http, User = Store.Bearer(http) };
        foreach (var (k, v) in http.Request.RouteValues) if (v != null) c.Args[k] = v.ToString();
        foreach (var (k, v) in http.Request.Query) c.Args[k] = v[0];
        if (http.Request.HasFormContentType)
            foreach (var (k, v) in await http.Request.ReadFormAsync()) c.Args[k] = v[0];
        else if (await new StreamReader(http.Request.Body).ReadToEndAsync() is { Length: > 0 } body)
            try { foreach (var (k, v) in JsonNode.Parse(body).AsObject()) c.Args[k] = v?.DeepClone(); } catch (Exception) { }
        return c;
    }
}

static class Store
{
    public static readonly SemaphoreSlim Gate = new(1, 1);
    public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static JsonObject Db;
    public static JsonObject Settings => Db["settings"].AsObject();
    public static readonly Dictionary<string, (JsonObject User, DateTime Exp)> Access = new();
    /// <summary>Payment-portal sessions: a signed-in user's (bpp/loginSession) or a guest's account (bpp/unAuthBPEnroll).</summary>
    public static readonly Dictionary<string, (JsonObject User, JsonObject Acct, string Ebpp)> Portal = new();
    static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
    static int seq = 600000;
    static string dataPath;

    public static void Load(string path)
    {
        dataPath = path;
        Access.Clear();
        Portal.Clear();
        Db = JsonNode.Parse(File.ReadAllText(path), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
        Dates(Db);
        foreach (var w in List("users").SelectMany(u => L(u, "wallet"))) w["maskedPayAccountNumber"] ??= Mask(w.S("number"));
        foreach (var a in List("accounts")) a["balance"] ??= Money(Dec(a, "pastDue") + (Latest(a) is { } i ? Totals(a, i).Total : 0));
    }

    /// <summary>Back to the data as data.json has it (a test's own call, before each phone starts).</summary>
    public static void Reset() => Load(dataPath);

    /// <summary>"today", "today+N" and "today-N" in the data become yyyy-MM-dd dates.</summary>
    static void Dates(JsonNode n)
    {
        static string Rel(JsonNode v) => v is JsonValue && Regex.Match(v.ToString(), @"^today([+-]\d+)?$") is { Success: true } m
            ? Iso(DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0)) : null;
        if (n is JsonObject o) foreach (var k in o.Select(p => p.Key).ToList()) { if (Rel(o[k]) is { } d) o[k] = d; else Dates(o[k]); }
        if (n is JsonArray a) for (int i = 0; i < a.Count; i++) { if (Rel(a[i]) is { } d) a[i] = d; else Dates(a[i]); }
    }

    #region Values
    public static string S(this JsonNode n, string k) => n?[k] is JsonValue v ? v.ToString() : null;
    public static bool Is(JsonNode n) => n?.ToString().ToLowerInvariant() == "true";
    public static string Flag(bool b) => b ? "true" : "false";
    public static JsonArray Arr(JsonNode n, string k) => (n[k] ??= new JsonArray()).AsArray();
    public static List<JsonObject> L(JsonNode n, string k) => Arr(n, k).Select(x => x.AsObject()).ToList();
    public static List<JsonObject> List(string k) => L(Db, k);
    public static JsonArray Many(IEnumerable<JsonNode> items) => new(items.ToArray());
    public static JsonObject Clone(JsonObject o, params string[] drop) { var c = o.DeepClone().AsObject(); foreach (var k in drop) c.Remove(k); return c; }
    public static decimal Dec(string s) => decimal.TryParse(s?.Replace("$", ""), NumberStyles.Number, Inv, out var d) ? d : 0;
    public static decimal Dec(JsonNode n, string k) => Dec(n.S(k));
    public static string Money(decimal d) => d.ToString("0.00", Inv);
    public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd", Inv);
    public static DateTime Day(string s) => DateTime.TryParseExact(s, new[] { "yyyy-MM-dd", "MM/dd/yyyy", "MM-dd-yyyy" }, Inv, DateTimeStyles.None, out var d) ? d : DateTime.MinValue;
    public static string Fmt(string iso, string format) => string.IsNullOrEmpty(iso) ? "" : Day(iso).ToString(format, Inv);
    public static string Id(string prefix = "") => prefix + ++seq;
    public static string Hex(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
    public static string Digits(string s) => new((s ?? "").Where(char.IsDigit).ToArray());
    public static string Mask(string number) => new string('X', Math.Max(number.Length - 4, 8)) + number[^4..];
    public static string Now() => DateTime.Now.ToString("s", Inv);
    public static IResult Ok(JsonNode n) => Results.Text(n.ToJsonString(), "application/json");
    public static IResult Err(int status, string message) => Results.Text(new JsonObject { ["message"] = message }.ToJsonString(), "application/json", null, status);
    #endregion

    #region Lookups
    static string WithoutLeadingZeros(string ca) => (ca ?? "").Trim().TrimStart('0');
    public static JsonObject Account(string ca) => WithoutLeadingZeros(ca) == "" ? null : List("accounts").FirstOrDefault(a => WithoutLeadingZeros(a.S("contractAccount")) == WithoutLeadingZeros(ca));
    public static JsonObject Bp(string bp) => List("businessPartners").FirstOrDefault(b => b.S("businessPartner") == bp);
    public static JsonObject UserBy(string name) => string.IsNullOrEmpty(name) ? null : List("users").FirstOrDefault(u =>
        string.Equals(u.S("username"), name, StringComparison.OrdinalIgnoreCase) || string.Equals(u.S("email"), name, StringComparison.OrdinalIgnoreCase));
    public static bool Owns(JsonObject user, JsonObject a) => a.S("businessPartner") == user.S("businessPartner");
    /// <summary>The user's accounts, the one last selected (updateSelectedAccountMobile) first.</summary>
    public static List<JsonObject> Accounts(JsonObject user) => List("accounts").Where(a => Owns(user, a))
        .OrderBy(a => WithoutLeadingZeros(a.S("contractAccount")) == WithoutLeadingZeros(user.S("selectedAccount")) ? 0 : 1).ToList();
    public static JsonObject Method(JsonObject user, string token) => L(user, "wallet").FirstOrDefault(w => w.S("paymentProfileToken") == token);
    public static JsonObject Outage(string ca) => List("outages").FirstOrDefault(e => Is(e["active"]) && e["contractAccounts"].AsArray().Any(x => WithoutLeadingZeros(x.ToString()) == WithoutLeadingZeros(ca)));

    public static JsonObject Bearer(HttpContext c)
    {
        var h = c.Request.Headers.Authorization.ToString();
        return h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && Access.TryGetValue(h[7..].Trim(), out var t) && t.Exp > DateTime.UtcNow ? t.User : null;
    }
    #endregion

    #region Bills and payments
    public static List<JsonObject> Invoices(JsonObject a) => L(a, "invoices").OrderByDescending(i => Day(i.S("issueDate"))).ToList();
    public static JsonObject Latest(JsonObject a) => Invoices(a).FirstOrDefault();
    public static bool Tou(JsonObject a) => a.S("rateCategory").StartsWith("RT");

    /// <summary>The bill's usage lines: kWh of each rate period times the account's rate.</summary>
    public static List<(string Key, decimal Kwh, decimal Rate, decimal Amount)> Lines(JsonObject a, JsonObject inv) =>
        inv["kwh"].AsObject().Select(p => (p.Key, Dec(p.Value.ToString()), Dec(a["rates"], p.Key), Math.Round(Dec(p.Value.ToString()) * Dec(a["rates"], p.Key), 2))).ToList();

    public static (decimal Energy, decimal Fee, decimal Tax, decimal Total, decimal Other, decimal Programs) Totals(JsonObject a, JsonObject inv)
    {
        var e = Lines(a, inv).Sum(l => l.Amount);
        var f = Dec(a, "customerCharge");
        var t = Math.Round((e + f) * Dec(a, "taxRate"), 2);
        var o = (inv["otherCharges"]?.AsArray() ?? new JsonArray()).Sum(c => Dec(c, "Amount"));
        var p = Programs(a, inv).Sum(x => x.Amount);
        return (e, f, t, e + f + t + o + p, o, p);
    }

    /// <summary>The optional programs on a bill: each program's price per kWh times the bill's kWh.</summary>
    public static List<(string Name, decimal Kwh, decimal Price, decimal Amount)> Programs(JsonObject a, JsonObject inv)
    {
        var kwh = Lines(a, inv).Sum(l => l.Kwh);
        return (inv["programs"]?.AsArray() ?? new JsonArray()).Select(x => (x.S("description"), kwh, Dec(x, "unitPrice"), Math.Round(kwh * Dec(x, "unitPrice"), 2))).ToList();
    }

    /// <summary>The current (unbilled) 30-day period, following the last bill's period.</summary>
    public static (DateTime Start, DateTime End) Period(JsonObject a)
    {
        var s = Latest(a) is { } i ? Day(i.S("to")).AddDays(1) : DateTime.Today;
        while (s.AddDays(30) <= DateTime.Today) s = s.AddDays(30);
        return (s, s.AddDays(29));
    }

    public static JsonObject Decline(string number) => List("processorDeclines").FirstOrDefault(d => d.S("number") == number);

    /// <summary>Queues a payment; one dated today or earlier posts at once (balance and history).</summary>
    public static JsonObject Pay(JsonObject a, JsonObject method, decimal amount, DateTime date, string source, string payer)
    {
        var p = new JsonObject { ["paymentID"] = Id("PM"), ["confirmCode"] = Id() };
        Arr(a, "pending").Add(p);
        Schedule(a, p, method, amount, date, source, payer);
        return p;
    }

    public static void Schedule(JsonObject a, JsonObject p, JsonObject method, decimal amount, DateTime date, string source, string payer)
    {
        p["profileToken"] = method.S("paymentProfileToken");
        p["paymentMode"] = method.S("accountType");
        p["cardType"] = method.S("accountType") == "CC" ? method.S("accountSubType") : null;
        p["paymentAccount"] = method.S("maskedPayAccountNumber");
        p["paymentDate"] = Iso(date);
        p["paymentAmount"] = Money(amount);
        p["paymentEntryDate"] = Iso(DateTime.Today);
        p["paymentStatus"] = "scheduled";
        p["payerName"] = payer;
        p["paySource"] = source;
        Settle(a);
    }

    /// <summary>Posts the payments that have come due and drops those of past days from the pending list.</summary>
    public static void Settle(JsonObject a)
    {
        foreach (var p in L(a, "pending").Where(p => p["posted"] == null && Day(p.S("paymentDate")) <= DateTime.Today))
        {
            var amt = Dec(p, "paymentAmount");
            p["posted"] = true;
            p["paymentStatus"] = "pending";
            a["balance"] = Money(Dec(a, "balance") - amt);
            a["pastDue"] = Money(Math.Max(0, Dec(a, "pastDue") - amt));
            Arr(a, "payments").Add(new JsonObject { ["paymentDocumentID"] = p.S("confirmCode"), ["dateOfPayment"] = p.S("paymentDate"), ["amount"] = p.S("paymentAmount"), ["type"] = "Payment", ["description"] = "Payment-" + p.S("paySource") });
        }
        foreach (var p in L(a, "pending").Where(p => Day(p.S("paymentDate")) < DateTime.Today)) Arr(a, "pending").Remove(p);
    }
    #endregion

    public static void Mail(string to, string subject, string body) =>
        Arr(Db, "outbox").Add(new JsonObject { ["to"] = to, ["subject"] = subject, ["body"] = body, ["sent"] = Now() });

    static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    /// <summary>A signed JWT. The app decodes the payload as plain base64, so the payload may hold no '-' or '_':
    /// the jti (first claim) changes length until it holds none.</summary>
    public static string Jwt(JsonObject claims)
    {
        string h = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}")), p = null;
        for (int i = 0; i < 30 && (p == null || p.Contains('-') || p.Contains('_')); i++)
        {
            var o = new JsonObject { ["jti"] = "ID." + Hex(12)[..(16 + i % 3)] };
            foreach (var (k, v) in claims) o[k] = v?.DeepClone();
            p = B64(Encoding.UTF8.GetBytes(o.ToJsonString()));
        }
        return $"{h}.{p}.{B64(HMACSHA256.HashData(Key, Encoding.ASCII.GetBytes(h + "." + p)))}";
    }

    public static void On(this WebApplication app, string verbs, string pattern, bool auth, Func<Call, IResult> handler) =>
        app.MapMethods(pattern, verbs.Split(','), async (HttpContext http) =>
        {
            var c = await Call.Read(http);
            return auth && c.User == null ? Err(401, "Sign-in required") : handler(c);
        });
}
