// Stand-in for the app's two servers (the OAuth login host and the API host): start-up, seed data, tokens, the login host and shared helpers.
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.IdentityModel.Tokens;

namespace Backend;

public static class Program
{
    public static void Main(string[] args) => Start(args).WaitForShutdown();

    /// <summary>Builds and starts the backend. Arguments as on the command line: --urls (default http://127.0.0.1:5080), --seed,
    /// --TokenLifetime (seconds), --ClientId/--ClientSecret (login host), --ApiClientId/--ApiClientSecret (Basic calls of the API host), --Country (geo lookup).</summary>
    public static WebApplication Start(params string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
        var app = builder.Build();
        new Server(app.Configuration).Map(app);
        app.Start();
        return app;
    }
}

sealed partial class Server
{
    static readonly Regex RelDate = new(@"^now(?:([+-]\d+)([dhm]))?(@s)?$");
    static readonly HashSet<string> Internal = new() { "partyIds", "locations", "legs", "events", "contacts", "productLines", "lines", "lots", "parties", "shipmentsIn", "shipmentsOut", "userId", "shipmentId", "file" };
    static readonly Comparer<object> Cmp = Comparer<object>.Create((a, b) => a is string x && b is string y ? string.Compare(x, y, StringComparison.OrdinalIgnoreCase)
        : a is IComparable ca && b != null && a.GetType() == b.GetType() ? ca.CompareTo(b) : 0);
    readonly IConfiguration cfg;
    readonly JsonObject db;
    readonly SymmetricSecurityKey key = new(RandomNumberGenerator.GetBytes(32));
    readonly TimeSpan life;
    readonly Dictionary<string, (string Uid, string Sid, string Scope)> refreshTokens = new();
    readonly HashSet<string> revoked = new();
    readonly SemaphoreSlim gate = new(1);

    public Server(IConfiguration cfg)
    {
        this.cfg = cfg;
        life = TimeSpan.FromSeconds(cfg.GetValue("TokenLifetime", 3600));
        db = JsonNode.Parse(File.ReadAllText(cfg["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json")))!.AsObject();
        var now = DateTime.UtcNow;
        Resolve(db, new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc));
        foreach (var s in List("shipments")) Enrich(s);
        foreach (var n in List("notifications")) n["lastUpdate"] ??= Unix(S(n["date"]));
    }

    public void Map(WebApplication app)
    {
        // One request at a time: the data lives in memory and is changed in place.
        app.Use(async (c, next) =>
        {
            await gate.WaitAsync();
            try { await next(c); }
            finally { gate.Release(); Console.WriteLine($"{c.Request.Method} {c.Request.Path}{c.Request.QueryString} -> {c.Response.StatusCode}"); }
        });
        MapLogin(app);
        MapApi(app);
        // The geo lookup host (GeoService): the caller's country is the configured one (--Country, default NL).
        app.MapGet("/v1/ip/country.json", (HttpContext c) => Json(new JsonObject
        {
            ["country"] = cfg["Country"] ?? "NL", ["name"] = S(List("countries").FirstOrDefault(x => S(x["code"]) == (cfg["Country"] ?? "NL"))?["name"]), ["ip"] = c.Connection.RemoteIpAddress?.ToString()
        }));
    }

    // ---- Login host (AuthService, 002) ----
    void MapLogin(WebApplication app)
    {
        app.MapPost("/oauth2/{server}/v1/token", async (HttpContext c) =>
        {
            if (!LoginClient(c)) return Error(401, "invalid_client");
            var f = await c.Request.ReadFormAsync();
            JsonObject u;
            string sid, scope;
            switch ((string)f["grant_type"])
            {
                case "password":
                    u = List("users").FirstOrDefault(x => string.Equals(S(x["username"]), f["username"], StringComparison.OrdinalIgnoreCase) && S(x["password"]) == f["password"]);
                    if (u == null) return Error(400, "invalid_grant");
                    (sid, scope) = (NewId(), (string)f["scope"] ?? "offline_access");
                    break;
                case "refresh_token":
                    var rt = WebUtility.HtmlDecode(f["refresh_token"].ToString());
                    if (!refreshTokens.TryGetValue(rt, out var e) || revoked.Contains(e.Sid) || (u = UserById(e.Uid)) == null) return Error(400, "invalid_grant");
                    (sid, scope) = (e.Sid, e.Scope);
                    string imp = c.Request.Query["impUser"];
                    if (!string.IsNullOrEmpty(imp))
                    {
                        // Impersonation: only for a caller with permission "impersonate" and a user on the caller's list; no new refresh token.
                        var target = Perms(u).Contains("impersonate") && Items(u["impersonates"]).Any(x => S(x) == imp) ? UserById(imp) : null;
                        if (target == null) return Error(403, "access_denied");
                        var it = Jwt(imp, sid, new Claim("imp_perm", S(target["permissions"])), new Claim("imp_by", S(u["id"])), new Claim("scp", "impersonate"));
                        return Results.Json(new JsonObject { ["token_type"] = "Bearer", ["expires_in"] = (int)life.TotalSeconds, ["scope"] = "impersonate", ["access_token"] = it, ["accessToken"] = it });
                    }
                    refreshTokens.Remove(rt);
                    break;
                default:
                    return Error(400, "unsupported_grant_type");
            }
            var claims = scope.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => new Claim("scp", s)).Append(new Claim("perm", S(u["permissions"])));
            var access = Jwt(S(u["id"]), sid, claims.ToArray());
            var refresh = NewId();
            refreshTokens[refresh] = (S(u["id"]), sid, scope);
            return Results.Json(new JsonObject
            {
                ["token_type"] = "Bearer", ["expires_in"] = (int)life.TotalSeconds, ["scope"] = scope,
                ["access_token"] = access, ["refresh_token"] = refresh, ["accessToken"] = access, ["refreshToken"] = refresh
            });
        });
        app.MapPost("/oauth2/{server}/v1/revoke", async (HttpContext c) =>
        {
            if (!LoginClient(c)) return Error(401, "invalid_client");
            var t = WebUtility.HtmlDecode((await c.Request.ReadFormAsync())["token"].ToString());
            // A refresh token ends its whole session (and the access tokens issued in it); an access token ends itself.
            if (refreshTokens.Remove(t, out var e)) revoked.Add(e.Sid);
            else if (new JwtSecurityTokenHandler().CanReadToken(t)) revoked.Add(new JwtSecurityTokenHandler().ReadJwtToken(t).Id);
            return Results.Ok();
        });
        app.MapPost("/api/v1/authn/recovery/password", async (HttpContext c) =>
        {
            if (!LoginClient(c)) return Error(401, "invalid_client");
            var name = S(G(await Body(c), "username"));
            if (string.IsNullOrWhiteSpace(name)) return Error(400, "invalid_request");
            var u = List("users").FirstOrDefault(x => string.Equals(S(x["username"]), name, StringComparison.OrdinalIgnoreCase));
            if (u != null) Console.WriteLine($"Password recovery mail sent to {S(u["profile"]?["emailAddress"])}");
            return Results.Json(new JsonObject { ["status"] = "RECOVERY_CHALLENGE", ["factorType"] = "EMAIL" });
        });
    }

    string Jwt(string uid, string sid, params Claim[] extra)
    {
        var claims = new List<Claim> { new("uid", uid), new("sid", sid), new("jti", NewId()) };
        claims.AddRange(extra);
        var now = DateTime.UtcNow;
        return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("talmelix-backend", "talmelix", claims, now, now + life, new SigningCredentials(key, SecurityAlgorithms.HmacSha256)));
    }

    /// <summary>The user of a valid, unexpired, unrevoked Bearer token (the impersonated user for an impersonation token), or null.</summary>
    JsonObject Caller(HttpContext c)
    {
        var h = c.Request.Headers.Authorization.ToString();
        if (!h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
        try
        {
            var p = new JwtSecurityTokenHandler { MapInboundClaims = false }.ValidateToken(h[7..].Trim(), new TokenValidationParameters
            {
                IssuerSigningKey = key, ValidIssuer = "talmelix-backend", ValidAudience = "talmelix", ClockSkew = TimeSpan.Zero
            }, out _);
            return revoked.Contains(p.FindFirst("jti")?.Value ?? "") || revoked.Contains(p.FindFirst("sid")?.Value ?? "") ? null : UserById(p.FindFirst("uid")?.Value);
        }
        catch (Exception) { return null; }
    }

    bool LoginClient(HttpContext c) => Basic(c, cfg["ClientId"] ?? "<client-id>", cfg["ClientSecret"] ?? "<client-secret>");

    static bool Basic(HttpContext c, string id, string secret) =>
        c.Request.Headers.Authorization.ToString() == "Basic " + Convert.ToBase64String(Encoding.Latin1.GetBytes($"{id}:{secret}"));

    // ---- Seed data ----
    /// <summary>Turns the seed's relative dates ("now", "now-3d", "now+5h", "now-2h@s" for unix seconds) into real ones.</summary>
    static void Resolve(JsonNode n, DateTime now)
    {
        JsonNode Rel(JsonNode v)
        {
            if (v is not JsonValue jv || !jv.TryGetValue<string>(out var s) || RelDate.Match(s) is not { Success: true } m) return null;
            var t = m.Groups[1].Success ? now.Add(int.Parse(m.Groups[1].Value) * (m.Groups[2].Value == "d" ? TimeSpan.FromDays(1) : m.Groups[2].Value == "h" ? TimeSpan.FromHours(1) : TimeSpan.FromMinutes(1))) : now;
            return m.Groups[3].Success ? JsonValue.Create(new DateTimeOffset(t).ToUnixTimeSeconds()) : JsonValue.Create(t.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
        }
        if (n is JsonObject o)
            foreach (var (k, v) in o.ToList()) { if (Rel(v) is { } r) o[k] = r; else if (v != null) Resolve(v, now); }
        else if (n is JsonArray a)
            for (var i = 0; i < a.Count; i++) { if (Rel(a[i]) is { } r) a[i] = r; else if (a[i] != null) Resolve(a[i], now); }
    }

    /// <summary>Derives a shipment's places, statuses, summary dates, leg ends, progress and last event from its locations and events.</summary>
    void Enrich(JsonObject s)
    {
        var locs = Objs(s["locations"]).ToList();
        foreach (var l in locs)
        {
            var p = Objs(db["places"]).First(x => S(x["cityCode"]) == S(l["place"]));
            l.Remove("place");
            l["address"] = Pick(p, "cityName", "cityCode", "countryName", "countryCode");
            l["coordinate"] = Pick(p, "latitude", "longitude");
            l["status"] = P(l, "departureDates.actualDate") != null ? "departed" : P(l, "arrivalDates.actualDate") == null ? "noActualDates" : l == locs[^1] ? "delivered" : "arrived";
        }
        JsonObject Info(JsonObject l) => new()
        {
            ["sequenceNumber"] = l["sequenceNumber"]!.DeepClone(), ["address"] = l["address"]!.DeepClone(), ["coordinate"] = l["coordinate"]!.DeepClone(),
            ["arrivalDate"] = (P(l, "arrivalDates.actualDate") ?? P(l, "arrivalDates.estimatedDate"))?.DeepClone(),
            ["departureDate"] = (P(l, "departureDates.actualDate") ?? P(l, "departureDates.estimatedDate"))?.DeepClone()
        };
        var (first, last) = (locs[0], locs[^1]);
        s["shipFromLocation"] = first["address"]!.DeepClone();
        s["shipToLocation"] = last["address"]!.DeepClone();
        s["shipFromLocationStatus"] = S(first["status"]);
        s["shipToLocationStatus"] = S(last["status"]);
        foreach (var (k, l, d) in new[] { ("Departure", first, "departureDates"), ("Arrival", last, "arrivalDates") })
        {
            s["estimated" + k + "Date"] = P(l, d + ".estimatedDate")?.DeepClone();
            s["actual" + k + "Date"] = P(l, d + ".actualDate")?.DeepClone();
            s[k.ToLowerInvariant() + "Date"] = (P(l, d + ".actualDate") ?? P(l, d + ".estimatedDate"))?.DeepClone();
        }
        s["status"] = s["actualArrivalDate"] != null ? "delivered" : s["actualDepartureDate"] != null ? "shipped" : "notShipped";
        var legs = Objs(s["legs"]).ToList();
        foreach (var g in legs)
        {
            var (from, to) = (locs.First(l => (int)l["sequenceNumber"]! == (int)g["from"]!), locs.First(l => (int)l["sequenceNumber"]! == (int)g["to"]!));
            g.Remove("from");
            g.Remove("to");
            g["fromLocation"] = Strip(Info(from));
            g["toLocation"] = Strip(Info(to));
            g["status"] = P(to, "arrivalDates.actualDate") != null ? "completed" : P(from, "departureDates.actualDate") != null ? "active" : "planned";
            g["equipment"] = s["equipment"]?.DeepClone();
        }
        s["progress"] = legs.Count == 0 ? 0 : legs.Count(g => S(g["status"]) == "completed") * 100 / legs.Count;
        foreach (var e in Objs(s["events"])) e["lastUpdate"] ??= Unix(S(e["date"]));
        if (Objs(s["events"]).MaxBy(e => S(e["date"])) is { } le)
        {
            s["lastEvent"] = le.DeepClone();
            s["lastSignificantEvent"] = le["text"]?.DeepClone();
        }
        Strip(s);
    }

    // ---- Helpers ----
    IEnumerable<JsonObject> List(string name) => Objs(db[name]);
    JsonObject UserById(string id) => List("users").FirstOrDefault(u => S(u["id"]) == id);
    static HashSet<string> Perms(JsonObject u) => (S(u["permissions"]) ?? "").Split(',').ToHashSet();
    static string NewId() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
    static IResult Error(int status, string error) => Results.Json(new JsonObject { ["error"] = error }, statusCode: status);
    static IResult Json(JsonNode n) => Results.Json(n);
    static long Unix(string iso) => DateTimeOffset.Parse(iso, CultureInfo.InvariantCulture).ToUnixTimeSeconds();
    static IEnumerable<JsonNode> Items(JsonNode n) => n is JsonArray a ? a : Enumerable.Empty<JsonNode>();
    static IEnumerable<JsonObject> Objs(JsonNode n) => Items(n).OfType<JsonObject>();
    static IEnumerable<long> Ids(JsonNode n) => Items(n).Select(x => (long)x!);
    static JsonObject Link(string href) => new() { ["href"] = href, ["rel"] = "self" };
    static JsonObject Pick(JsonObject o, params string[] keys) => new(keys.Where(k => o[k] != null).Select(k => KeyValuePair.Create(k, o[k]!.DeepClone())));
    static JsonObject Obj(JsonObject o, params string[] path) { foreach (var k in path) o = (o[k] ??= new JsonObject()).AsObject(); return o; }
    static JsonArray Arr(JsonObject o, string k) => (o[k] ??= new JsonArray()).AsArray();

    static async Task<JsonNode> Body(HttpContext c)
    {
        try { return await JsonNode.ParseAsync(c.Request.Body); }
        catch (JsonException) { return null; }
    }

    /// <summary>A copy without the server's own fields and nulls, with a self link when given.</summary>
    static JsonObject Out(JsonObject o, string href = null)
    {
        var r = new JsonObject(o.Where(p => !Internal.Contains(p.Key) && p.Value != null).Select(p => KeyValuePair.Create(p.Key, p.Value!.DeepClone())));
        if (href != null) r["_links"] = Link(href);
        return r;
    }

    /// <summary>Value of a dotted path ("equipment.number", "references.0.reference").</summary>
    static JsonNode P(JsonNode n, string path)
    {
        foreach (var k in path.Split('.'))
            n = n is JsonArray a ? (int.TryParse(k, out var i) && i < a.Count ? a[i] : null) : n is JsonObject o ? o[k] : null;
        return n;
    }

    /// <summary>Property of a request body, matched case-insensitively (anonymous objects keep their C# spelling).</summary>
    static JsonNode G(JsonNode o, string k) => o is JsonObject j ? j.FirstOrDefault(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase)).Value : null;

    static string S(JsonNode n) => n is JsonValue v ? (v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString()) : null;

    static object V(JsonNode n) => n?.GetValueKind() switch
    {
        JsonValueKind.Number => double.Parse(n.ToJsonString(), CultureInfo.InvariantCulture),
        JsonValueKind.String => n.GetValue<string>(),
        JsonValueKind.True => true,
        JsonValueKind.False => false,
        _ => null
    };

    static JsonNode Strip(JsonNode n)
    {
        if (n is JsonObject o) foreach (var (k, v) in o.ToList()) { if (v == null) o.Remove(k); else Strip(v); }
        else if (n is JsonArray a) foreach (var x in a) if (x != null) Strip(x);
        return n;
    }

    /// <summary>JSON merge patch (RFC 7386) with case-insensitive keys; a null never removes an id or enabled flag.</summary>
    static void Merge(JsonObject t, JsonObject p)
    {
        foreach (var (k, v) in p.ToList())
        {
            var key = t.FirstOrDefault(x => string.Equals(x.Key, k, StringComparison.OrdinalIgnoreCase)).Key ?? k;
            if (v == null) { if (key != "id" && key != "enabled") t.Remove(key); }
            else if (v is JsonObject vo && t[key] is JsonObject to) Merge(to, vo);
            else t[key] = Strip(v.DeepClone());
        }
    }

    static string[] Q(HttpContext c, string k) => c.Request.Query[k].Where(v => !string.IsNullOrEmpty(v)).ToArray()!;
    static string Q1(HttpContext c, string k) => Q(c, k).FirstOrDefault();
    static long? QL(HttpContext c, string k) => long.TryParse(Q1(c, k), out var v) ? v : null;
    static bool In(string v, string[] set) => set.Length == 0 || set.Contains(v, StringComparer.OrdinalIgnoreCase);
    static bool Has(string s, string part) => s != null && s.Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>Inclusive date range on the date part; an unset bound is open.</summary>
    static bool Range(JsonNode date, string from, string to)
    {
        if (from == null && to == null) return true;
        var d = S(date);
        if (d == null || d.Length < 10) return false;
        d = d[..10];
        return (from == null || string.CompareOrdinal(d, from[..Math.Min(10, from.Length)]) >= 0) && (to == null || string.CompareOrdinal(d, to[..Math.Min(10, to.Length)]) <= 0);
    }

    /// <summary>Orders by the request's sortBy criteria ("field_ascending|field_descending", repeated or comma-separated; also sort/orderBy),
    /// or the default; nulls last, ties by id.</summary>
    static IEnumerable<JsonObject> Sort(HttpContext c, IEnumerable<JsonObject> src, string def, Func<JsonObject, string, object> key = null)
    {
        key ??= (o, f) => V(o[f]);
        var crit = new[] { "sortBy", "sort", "orderBy" }.SelectMany(k => Q(c, k)).SelectMany(v => v.Split(',')).Select(v => v.Trim()).Where(v => v.Length > 0 && v != "default").ToList();
        if (crit.Count == 0 && def != null) crit.AddRange(def.Split(','));
        var r = src.OrderBy(_ => 0);
        foreach (var cr in crit)
        {
            var i = cr.LastIndexOf('_');
            var f = i > 0 ? cr[..i] : cr;
            r = r.ThenBy(o => key(o, f) == null);
            r = cr.EndsWith("_descending", StringComparison.OrdinalIgnoreCase) ? r.ThenByDescending(o => key(o, f), Cmp) : r.ThenBy(o => key(o, f), Cmp);
        }
        return r.ThenBy(o => V(o["id"]), Cmp);
    }

    /// <summary>One page (pageNumber from 1, pageSize) with paging info over the whole filtered list.</summary>
    static IResult Page(HttpContext c, IEnumerable<JsonObject> src, Func<JsonObject, JsonNode> project)
    {
        var all = src.ToList();
        var n = (int)Math.Max(1, QL(c, "pageNumber") ?? 1);
        var size = (int)Math.Max(1, QL(c, "pageSize") ?? Math.Max(10, all.Count));
        var items = new JsonArray(all.Skip((n - 1) * size).Take(size).Select(project).ToArray());
        var pages = (all.Count + size - 1) / size;
        return Json(new JsonObject
        {
            ["_pagingInfo"] = new JsonObject
            {
                ["pageNumber"] = n, ["pageSize"] = size, ["totalItems"] = all.Count, ["totalPages"] = pages,
                ["hasPreviousPage"] = n > 1, ["hasNextPage"] = n < pages, ["itemsOnPage"] = items.Count
            },
            ["items"] = items
        });
    }
}
