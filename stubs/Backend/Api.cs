// Stand-in for the app's API host: every /v1 and /v2 call the SDKs (001, 004-009) make, over the seed data kept in memory.
using System.Text;
using System.Text.Json.Nodes;

namespace Backend;

sealed partial class Server
{
    static readonly string[] InvoiceStatuses = { "overdue", "open", "paid", "processing" };
    static readonly string[] Verbs = { "PATCH", "PUT" };

    void MapApi(WebApplication app)
    {
        // Basic (the app's API client id, or its login client id) or Bearer; Bearer only; Bearer of a user with parties (else 401 insufficientParties).
        var open = app.MapGroup("").AddEndpointFilter(async (x, next) =>
        {
            var u = Caller(x.HttpContext);
            if (u == null && !Basic(x.HttpContext, cfg["ApiClientId"] ?? "CLIENT_ID", cfg["ApiClientSecret"] ?? "CLIENT_SECRET") && !LoginClient(x.HttpContext)) return Error(401, "invalid_client");
            x.HttpContext.Items["user"] = u;
            return await next(x);
        });
        var api = app.MapGroup("").AddEndpointFilter(async (x, next) =>
        {
            if (Caller(x.HttpContext) is not { } u) return Error(401, "invalid_token");
            x.HttpContext.Items["user"] = u;
            return await next(x);
        });
        var data = api.MapGroup("").AddEndpointFilter(async (x, next) => Ids(Me(x.HttpContext)["partyIds"]).Any() ? await next(x) : Error(401, "insufficientParties"));

        // Applications (001): shared states such as talmelix/mobileVersion, read with Basic, written with Bearer.
        open.MapGet("/v1/applications/{app}/sharedstates/{name}", (string app, string name) =>
            Obj(db, "sharedStates", app)[name] is { } v ? Json(new JsonObject { ["name"] = name, ["value"] = v.DeepClone() }) : Results.NotFound());
        api.MapMethods("/v1/applications/{app}/sharedstates/{name}", new[] { "POST", "PUT" }, async (HttpContext c, string app, string name) =>
        {
            Obj(db, "sharedStates", app)[name] = G(await Body(c), "value")?.DeepClone();
            return Results.Ok();
        });
        api.MapDelete("/v1/applications/{app}/sharedstates/{name}", (string app, string name) => Obj(db, "sharedStates", app).Remove(name) ? Results.Ok() : Results.NotFound());
        api.MapDelete("/v1/applications/{app}/sharedstates", (string app) => { Obj(db, "sharedStates").Remove(app); return Results.Ok(); });

        // Countries (007) and sign-up (009), called with Basic.
        open.MapGet("/v1/countries", () => Json(db["countries"]!.DeepClone()));
        open.MapPost("/v1/users/requestAccount", async (HttpContext c) =>
        {
            var b = await Body(c);
            if (string.IsNullOrWhiteSpace(S(G(b, "fullName"))) || string.IsNullOrWhiteSpace(S(G(b, "emailAddress")))) return Error(400, "invalid_request");
            Arr(db, "accountRequests").Add(Strip(b!.DeepClone()));
            Console.WriteLine($"Account requested for {S(G(b, "fullName"))} <{S(G(b, "emailAddress"))}> of {S(G(b, "companyName"))}");
            return Results.Ok();
        });

        // Users (009): profile, password, favourites, shared states, preferences, impersonation list, notification preferences.
        api.MapGet("/v1/users/me/profile", (HttpContext c) => Json(Me(c)["profile"]!.DeepClone()));
        api.MapMethods("/v1/users/me/profile", Verbs, async (HttpContext c) =>
        {
            if (await Body(c) is not JsonObject b) return Error(400, "invalid_request");
            Merge(Obj(Me(c), "profile"), b);
            return Results.Ok();
        });
        api.MapPut("/v1/users/me/password", async (HttpContext c) =>
        {
            var b = await Body(c);
            var (old, neu) = (S(G(b, "oldPassword")), S(G(b, "newPassword")));
            if (old != S(Me(c)["password"]) || string.IsNullOrEmpty(neu)) return Error(400, "invalid_password");
            Me(c)["password"] = neu;
            return Results.Ok();
        });
        const string favs = "/v1/users/me/favourites/{app}/{entity}";
        api.MapGet(favs, (HttpContext c, string app, string entity) =>
            Json(new JsonObject { ["items"] = new JsonArray(Favs(c, app, entity).Select(i => (JsonNode)Fav(app, entity, (long)i!)).ToArray()) }));
        api.MapGet(favs + "/{id:long}", (HttpContext c, string app, string entity, long id) =>
            Favs(c, app, entity).Any(i => (long)i! == id) ? Json(Fav(app, entity, id)) : Results.NotFound());
        api.MapPost(favs, async (HttpContext c, string app, string entity) =>
        {
            if (await Body(c) is not JsonArray b) return Error(400, "invalid_request");
            var list = Favs(c, app, entity);
            foreach (var id in b.Select(f => (long?)G(f, "resourceId")).OfType<long>().Where(id => !list.Any(i => (long)i! == id))) list.Add(id);
            return Results.Ok();
        });
        api.MapDelete(favs + "/{id:long}", (HttpContext c, string app, string entity, long id) =>
        {
            var list = Favs(c, app, entity);
            foreach (var i in list.Where(i => (long)i! == id).ToList()) list.Remove(i);
            return Results.Ok();
        });
        api.MapDelete("/v1/users/me/favourites/{app}", (HttpContext c, string app) => { Obj(Me(c), "favourites").Remove(app); return Results.Ok(); });
        foreach (var kind in new[] { "sharedstates", "preferences" })
        {
            // Per user and application: shared states hold a list of {name, value}; preferences hold what was stored.
            var store = kind == "sharedstates" ? "sharedStates" : "preferences";
            api.MapGet($"/v1/users/me/{kind}/{{app}}/{{name}}", (HttpContext c, string app, string name) =>
                Obj(Me(c), store, app)[name] is { } v ? Json(v.DeepClone()) : Results.NotFound());
            api.MapPost($"/v1/users/me/{kind}/{{app}}/{{name}}", async (HttpContext c, string app, string name) =>
            {
                var b = Strip(await Body(c));
                var s = Obj(Me(c), store, app);
                if (b is JsonArray a && s[name] is JsonArray list)
                    foreach (var e in a.ToList()) { foreach (var x in list.Where(x => S(G(x, "name")) == S(G(e, "name"))).ToList()) list.Remove(x); list.Add(e!.DeepClone()); }
                else s[name] = b?.DeepClone();
                return Results.Ok();
            });
            api.MapPut($"/v1/users/me/{kind}/{{app}}/{{name}}", async (HttpContext c, string app, string name) =>
            {
                Obj(Me(c), store, app)[name] = Strip(await Body(c));
                return Results.Ok();
            });
            api.MapDelete($"/v1/users/me/{kind}/{{app}}/{{name}}", (HttpContext c, string app, string name) => { Obj(Me(c), store, app).Remove(name); return Results.Ok(); });
            api.MapDelete($"/v1/users/me/{kind}/{{app}}", (HttpContext c, string app) => { Obj(Me(c), store).Remove(app); return Results.Ok(); });
        }
        api.MapGet("/v1/users/me/impersonateAsUsers", (HttpContext c) =>
        {
            if (!Perms(Me(c)).Contains("impersonate")) return Error(403, "access_denied");
            var term = Q1(c, "searchTerm") ?? "";
            return Json(new JsonArray(Items(Me(c)["impersonates"]).Select(i => UserById(S(i))).OfType<JsonObject>()
                .Where(u => new[] { "firstName", "lastName", "emailAddress", "username" }.Any(k => Has(S(u["profile"]?[k]), term)))
                .Select(u => { var p = Out(Obj(u, "profile")); p["id"] = S(u["id"]); p["active"] = (bool?)u["active"] ?? true; return (JsonNode)p; }).ToArray()));
        });
        const string prefs = "/v1/users/me/notificationpreferences";
        api.MapGet(prefs, (HttpContext c) => Json(new JsonObject { ["items"] = Arr(Me(c), "notificationPreferences").DeepClone() }));
        api.MapPost(prefs, async (HttpContext c) =>
        {
            if (await Body(c) is not JsonArray b) return Error(400, "invalid_request");
            var list = Arr(Me(c), "notificationPreferences");
            foreach (var p in b.OfType<JsonObject>().Where(p => S(G(p, "id")) != null))
            {
                if (Pref(c, S(G(p, "id"))) is { } old) list.Remove(old);
                list.Add(Strip(p.DeepClone()));
            }
            return Results.Ok();
        });
        api.MapDelete(prefs, (HttpContext c) => { Arr(Me(c), "notificationPreferences").Clear(); return Results.Ok(); });
        api.MapGet(prefs + "/{id}", (HttpContext c, string id) => Pref(c, id) is { } p ? Json(p.DeepClone()) : Results.NotFound());
        api.MapMethods(prefs + "/all", Verbs, async (HttpContext c) =>
        {
            if (await Body(c) is not JsonObject b) return Error(400, "invalid_request");
            foreach (var p in Objs(Me(c)["notificationPreferences"]).Where(p => In(S(G(p, "type")), Q(c, "type")))) Merge(p, b);
            return Results.Ok();
        });
        api.MapMethods(prefs + "/{id}", Verbs, async (HttpContext c, string id) =>
        {
            if (Pref(c, id) is not { } p) return Results.NotFound();
            if (await Body(c) is not JsonObject b) return Error(400, "invalid_request");
            Merge(p, b);
            return Results.Ok();
        });
        api.MapDelete(prefs + "/{id}", (HttpContext c, string id) => Pref(c, id) is { } p && Arr(Me(c), "notificationPreferences").Remove(p) ? Results.Ok() : Results.NotFound());

        // Notifications (008): the caller's, newest first; lastUpdateAfter is inclusive, lastUpdateBefore exclusive.
        api.MapGet("/v1/notifications", (HttpContext c) => Page(c, Notes(c), NoteOut));
        api.MapGet("/v1/notifications/count", (HttpContext c) => Json(new JsonObject { ["count"] = Notes(c).Count() }));
        api.MapGet("/v1/notifications/{id:long}", (HttpContext c, long id) => Note(c, id) is { } n ? Json(NoteOut(n)) : Results.NotFound());
        api.MapMethods("/v1/notifications/{id:long}", Verbs, async (HttpContext c, long id) =>
        {
            if (Note(c, id) is not { } n) return Results.NotFound();
            var b = await Body(c);
            if ((G(b, "read") ?? G(b, "readStatus")) is JsonValue r) n["readStatus"] = (bool)r;
            return Results.Ok();
        });
        api.MapDelete("/v1/notifications/{id:long}", (HttpContext c, long id) => Note(c, id) is { } n && db["notifications"]!.AsArray().Remove(n) ? Results.Ok() : Results.NotFound());
        api.MapPost("/v1/notifications", async (HttpContext c) =>
        {
            // One Notification for the caller, or {"notifications":[... with userId]}.
            var b = await Body(c);
            var list = db["notifications"]!.AsArray();
            foreach (var n in (G(b, "notifications") is JsonArray a ? a.OfType<JsonObject>() : Objs(new JsonArray(b?.DeepClone()))).Select(n => Strip(n.DeepClone()).AsObject()).ToList())
            {
                var now = DateTimeOffset.UtcNow;
                n["id"] = List("notifications").Select(x => (long)x["id"]!).DefaultIfEmpty(7000).Max() + 1;
                n["userId"] ??= S(Me(c)["id"]);
                n["date"] ??= now.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                n["lastUpdate"] = now.ToUnixTimeSeconds();
                n["readStatus"] ??= false;
                n["category"] ??= "normal";
                n["resources"] ??= new JsonArray();
                n["variables"] ??= new JsonArray();
                list.Add(n);
            }
            return Results.Ok();
        });

        // Shipments (007, v2).
        data.MapGet("/v2/shipments", (HttpContext c) => Page(c, Sort(c, Ships(c).Where(s => Match(c, s)), "favourite_descending", (s, f) => ShipKey(c, s, f)), s => ShipOut(c, s)));
        data.MapGet("/v2/shipments/countries", (HttpContext c) =>
        {
            var end = Q1(c, "direction") == "to" ? "shipToLocation" : "shipFromLocation";
            return Json(new JsonArray(Ships(c).Select(s => s[end]!.AsObject()).DistinctBy(a => S(a["countryCode"]))
                .Select(a => (JsonNode)new JsonObject { ["code"] = S(a["countryCode"]), ["name"] = S(List("countries").FirstOrDefault(x => S(x["code"]) == S(a["countryCode"]))?["name"]) ?? S(a["countryName"]) })
                .OrderBy(x => S(x["name"])).ToArray()));
        });
        data.MapGet("/v2/shipments/{id:long}", (HttpContext c, long id) => Ship(c, id) is { } s ? Json(ShipOut(c, s)) : Results.NotFound());
        data.MapGet("/v2/shipments/{id:long}/related", (HttpContext c, long id) => Ship(c, id) is not { } s ? Results.NotFound()
            : Page(c, Sort(c, Ships(c).Where(x => x != s && Related(s, x) && Match(c, x)), null, (x, f) => ShipKey(c, x, f)), x => ShipOut(c, x)));
        data.MapGet("/v2/shipments/{id:long}/documents", (HttpContext c, long id) => Ship(c, id) is null ? Results.NotFound()
            : Page(c, Sort(c, Docs(c).Where(d => (long)d["shipmentId"]! == id), "creationDate_descending", DocKey), DocOut));
        data.MapGet("/v2/shipments/{id:long}/documents/count", (HttpContext c, long id) => Ship(c, id) is null ? Results.NotFound()
            : Json(new JsonObject { ["count"] = Docs(c).Count(d => (long)d["shipmentId"]! == id) }));
        data.MapGet("/v2/shipments/{id:long}/locations", (HttpContext c, long id) => Ship(c, id) is not { } s ? Results.NotFound()
            : Page(c, Objs(s["locations"]).OrderBy(l => (int)l["sequenceNumber"]!), l => Out(l, $"/v2/shipments/{id}/locations/{l["sequenceNumber"]}")));
        data.MapGet("/v2/shipments/{id:long}/locations/{seq:int}", (HttpContext c, long id, int seq) =>
            Objs(Ship(c, id)?["locations"]).FirstOrDefault(l => (int)l["sequenceNumber"]! == seq) is { } l ? Json(Out(l)) : Results.NotFound());
        data.MapGet("/v2/shipments/{id:long}/contacts", (HttpContext c, long id) =>
        {
            if (Ship(c, id) is not { } s) return Results.NotFound();
            // Roles match as a case-insensitive part ("customer" finds serviceCustomer).
            var (roles, acts) = (Q(c, "role"), Q1(c, "userActsFor"));
            return Page(c, Objs(s["contacts"]).Where(x => (roles.Length == 0 || roles.Any(r => Has(S(x["role"]), r)))
                && (acts == null || string.Equals(acts, ((bool?)x["userActsFor"] ?? false).ToString(), StringComparison.OrdinalIgnoreCase))), ContactOut);
        });
        data.MapGet("/v2/shipments/{id:long}/productlines", (HttpContext c, long id) => Ship(c, id) is not { } s ? Results.NotFound()
            : Page(c, Objs(s["productLines"]).OrderBy(p => (int)p["sequence"]!), p => Out(p, $"/v2/shipments/{id}/productlines/{p["id"]}")));
        data.MapGet("/v2/shipments/{id:long}/events", (HttpContext c, long id) => Ship(c, id) is not { } s ? Results.NotFound() : Page(c, Events(c, s), e => Out(e)));
        data.MapGet("/v2/shipments/{id:long}/legs", (HttpContext c, long id) => Ship(c, id) is not { } s ? Results.NotFound() : Page(c, Legs(c, s), g => Out(g)));
        data.MapGet("/v2/shipments/{id:long}/routes", (HttpContext c, long id) => Ship(c, id) is not { } s ? Results.NotFound()
            : Json(new JsonObject { ["items"] = new JsonArray(Legs(c, s).Select(g => (JsonNode)Route(s, g, Q1(c, "polyline") == "true")).ToArray()) }));

        // Documents (004, v2): the documents of the caller's shipments.
        data.MapGet("/v2/documents", (HttpContext c) =>
        {
            var (ids, types, refs) = (Q(c, "shipmentIds"), Q(c, "documentTypeCode"), Q(c, "referenceValue"));
            return Page(c, Sort(c, Docs(c).Where(d => In(S(d["shipmentId"]), ids) && In(S(P(d, "documentType.code")), types)
                && (refs.Length == 0 || refs.Any(r => Objs(Ship(c, (long)d["shipmentId"]!)?["references"]).Any(x => Has(S(x["reference"]), r))))), "creationDate_descending", DocKey), DocOut);
        });
        data.MapGet("/v2/documents/{ticket}", (HttpContext c, string ticket) => Docs(c).FirstOrDefault(d => S(d["ticket"]) == ticket) is { } d ? Json(DocOut(d)) : Results.NotFound());
        data.MapGet("/v2/documents/{ticket}/content", (HttpContext c, string ticket) =>
        {
            if (Docs(c).FirstOrDefault(d => S(d["ticket"]) == ticket) is not { } d) return Results.NotFound();
            var ext = S(d["fileExtension"]);
            var type = ext == "pdf" ? "application/pdf" : ext == "png" ? "image/png" : ext is "jpg" or "jpeg" ? "image/jpeg" : "application/octet-stream";
            return Results.File(Convert.FromBase64String(S(db["files"]![S(d["file"])!])!), type, S(d["fileName"]));
        });

        // Events (005, v1): the events of the caller's shipments.
        data.MapGet("/v1/events", (HttpContext c) => Page(c, AllEvents(c), e => Out(e)));
        data.MapGet("/v1/events/count", (HttpContext c) => Json(new JsonObject { ["count"] = AllEvents(c).Count() }));

        // Invoices (007, v1).
        data.MapGet("/v1/invoices", (HttpContext c) => Page(c, Sort(c, Invoices(c), "invoiceStatusCode_ascending,paymentDueDate_ascending", InvoiceKey), i => Out(i, $"/v1/invoices/{i["id"]}")));
        data.MapGet("/v1/invoices/statuscount", (HttpContext c) =>
        {
            var list = Invoices(c).ToList();
            return Json(new JsonArray(InvoiceStatuses.Select(st => (JsonNode)new JsonObject { ["invoiceStatus"] = st, ["count"] = list.Count(i => S(i["invoiceStatus"]) == st) }).ToArray()));
        });
        data.MapGet("/v1/invoices/currencies", (HttpContext c) => Json(new JsonArray(List("invoices").Where(i => Visible(c, i)).Select(i => S(i["currencyCode"])).Distinct().Order()
            .Select(x => (JsonNode)new JsonObject { ["currencyCode"] = x }).ToArray())));
        data.MapGet("/v1/invoices/{id:long}", (HttpContext c, long id) => Invoice(c, id) is { } i ? Json(Out(i, $"/v1/invoices/{id}")) : Results.NotFound());
        data.MapGet("/v1/invoices/{id:long}/lines", (HttpContext c, long id) => Invoice(c, id) is not { } i ? Results.NotFound()
            : Page(c, Objs(i["lines"]).OrderBy(l => (int)l["sequence"]!), l => Out(l, $"/v1/invoices/{id}/lines/{l["id"]}")));

        // Inventories (006, v1).
        data.MapGet("/v1/inventories", (HttpContext c) => Page(c, Sort(c, Inventories(c), "quantityAvailable_descending", InventoryKey), i => Out(i, $"/v1/inventories/{i["id"]}")));
        data.MapGet("/v1/inventories/parties", (HttpContext c) => Json(new JsonArray(Inventories(c).SelectMany(i => Objs(i["parties"]))
            .Select(p => (Role: S(P(p, "productCodes.0.role")), Name: S(p["name"]), Country: S(P(p, "address.countryName")))).Distinct()
            .Select(p => Strip(new JsonObject { ["role"] = p.Role, ["name"] = p.Name, ["countryName"] = p.Country, ["_links"] = Link("/v1/inventories/parties") })).ToArray())));
        data.MapGet("/v1/inventories/{id:long}", (HttpContext c, long id) => Inventory(c, id) is { } i ? Json(Out(i, $"/v1/inventories/{id}")) : Results.NotFound());
        data.MapGet("/v1/inventories/{id:long}/lots", (HttpContext c, long id) => Inventory(c, id) is not { } i ? Results.NotFound()
            : Page(c, Objs(i["lots"]), l => Out(l, $"/v1/inventories/{id}/lots/{l["id"]}")));
        data.MapGet("/v1/inventories/{id:long}/parties", (HttpContext c, long id) => Inventory(c, id) is not { } i ? Results.NotFound()
            : Page(c, Objs(i["parties"]), p => Out(p, $"/v1/parties/{p["id"]}")));
        data.MapGet("/v1/inventories/{id:long}/shipments", (HttpContext c, long id) => Inventory(c, id) is not { } i ? Results.NotFound()
            : Page(c, Sort(c, Objs(i[Q1(c, "direction") == "out" ? "shipmentsOut" : "shipmentsIn"]), null, (x, f) => V(f == "reference" ? P(x, "references.0.reference") : x[f])), x => Out(x)));

        // Contacts and parties (007, v1).
        data.MapGet("/v1/contacts/{id}", (HttpContext c, string id) =>
            Ships(c).SelectMany(s => Objs(s["contacts"])).FirstOrDefault(x => S(x["id"]) == id) is { } x ? Json(ContactOut(x)) : Results.NotFound());
        data.MapGet("/v1/parties/{id:int}", (HttpContext c, int id) => List("parties").FirstOrDefault(p => (int)p["id"]! == id) is { } p ? Json(Out(p, $"/v1/parties/{id}")) : Results.NotFound());
        data.MapGet("/v1/parties/{id:long}/address", (HttpContext c, long id) => List("parties").FirstOrDefault(p => (long)p["id"]! == id) is not { } p ? Results.NotFound()
            : Json(new JsonObject(Q(c, "taskTypes").SelectMany(t => t.Split(',')).Distinct().Select(t => KeyValuePair.Create(t, p["address"]?.DeepClone())))));
    }

    static JsonObject Me(HttpContext c) => (JsonObject)c.Items["user"]!;
    static bool Visible(HttpContext c, JsonObject o) => Ids(o["partyIds"]).Intersect(Ids(Me(c)["partyIds"])).Any();
    JsonObject Pref(HttpContext c, string id) => Objs(Me(c)["notificationPreferences"]).FirstOrDefault(p => S(G(p, "id")) == id);
    static JsonArray Favs(HttpContext c, string app, string entity) => Arr(Obj(Me(c), "favourites", app), entity);
    static JsonObject Fav(string app, string entity, long id) => new() { ["resource"] = Link($"/v1/users/me/favourites/{app}/{entity}/{id}"), ["resourceId"] = id };

    IEnumerable<JsonObject> Notes(HttpContext c)
    {
        var (after, before, uid) = (QL(c, "lastUpdateAfter"), QL(c, "lastUpdateBefore"), S(Me(c)["id"]));
        return List("notifications").Where(n => S(n["userId"]) == uid && (after == null || (long)n["lastUpdate"]! >= after) && (before == null || (long)n["lastUpdate"]! < before))
            .OrderByDescending(n => (long)n["lastUpdate"]!);
    }
    JsonObject Note(HttpContext c, long id) => List("notifications").FirstOrDefault(n => (long)n["id"]! == id && S(n["userId"]) == S(Me(c)["id"]));
    static JsonNode NoteOut(JsonObject n)
    {
        var o = Out(n, $"/v1/notifications/{n["id"]}");
        foreach (var r in Objs(o["resources"])) r["_links"] ??= Link($"/{S(r["type"])}s/{S(r["id"])}");
        return o;
    }

    IEnumerable<JsonObject> Ships(HttpContext c) => List("shipments").Where(s => Visible(c, s));
    JsonObject Ship(HttpContext c, long id) => Ships(c).FirstOrDefault(s => (long)s["id"]! == id);
    static bool IsFav(HttpContext c, JsonObject s) => Favs(c, "talmelix", "shipment").Any(i => (long)i! == (long)s["id"]!);
    static object ShipKey(HttpContext c, JsonObject s, string f) => f switch
    {
        "favourite" => IsFav(c, s),
        "equipmentNumber" => V(P(s, "equipment.number")),
        "shipmentReference" => V(P(s, "references.0.reference")),
        _ => V(s[f])
    };
    static JsonObject ShipOut(HttpContext c, JsonObject s)
    {
        var o = Out(s, $"/v2/shipments/{s["id"]}");
        o["favourite"] = new JsonObject { ["_links"] = Link($"/v1/users/me/favourites/talmelix/shipment/{s["id"]}"), ["favourite"] = IsFav(c, s) };
        return o;
    }
    static bool Related(JsonObject a, JsonObject b) => S(P(a, "equipment.number")) is { } e && e == S(P(b, "equipment.number"))
        || Objs(a["references"]).Any(x => Objs(b["references"]).Any(y => S(x["reference"]) == S(y["reference"])));

    /// <summary>The shipment list filters; different keys AND, repeated values of one key OR.</summary>
    static bool Match(HttpContext c, JsonObject s)
    {
        var refs = Q(c, "references");
        return (refs.Length == 0 || refs.Any(r => Objs(s["references"]).Any(x => Has(S(x["reference"]), r)) || Has(S(P(s, "equipment.number")), r)))
            && In(S(P(s, "shipFromLocation.countryCode")), Q(c, "fromCountries")) && In(S(P(s, "shipToLocation.countryCode")), Q(c, "toCountries"))
            && Range(s["departureDate"], Q1(c, "shipDateFrom"), Q1(c, "shipDateTo")) && Range(s["arrivalDate"], Q1(c, "arrivalDateFrom"), Q1(c, "arrivalDateTo"))
            && In(S(s["status"]), Q(c, "status")) && In(S(s["onTimeStatus"]), Q(c, "onTimeStatus"))
            && (!bool.TryParse(Q1(c, "favourite"), out var fav) || IsFav(c, s) == fav)
            && (Q1(c, "equipmentNumber") is not { } eq || string.Equals(S(P(s, "equipment.number")), eq, StringComparison.OrdinalIgnoreCase));
    }

    static IEnumerable<JsonObject> Events(HttpContext c, JsonObject s)
    {
        var (after, before, inc, exc) = (QL(c, "lastUpdateAfter"), QL(c, "lastUpdateBefore"), Q(c, "includeCodes"), Q(c, "excludeCodes"));
        return Objs(s["events"]).Where(e => (after == null || (long)e["lastUpdate"]! >= after) && (before == null || (long)e["lastUpdate"]! < before)
            && In(S(e["code"]), inc) && !exc.Contains(S(e["code"]), StringComparer.OrdinalIgnoreCase)).OrderByDescending(e => S(e["date"]), StringComparer.Ordinal);
    }
    IEnumerable<JsonObject> AllEvents(HttpContext c)
    {
        var (types, entity, ids) = (Q(c, "entityTypes"), QL(c, "entityId"), Q(c, "ids"));
        return Ships(c).Where(s => (types.Length == 0 || types.Contains("shipment")) && (entity == null || (long)s["id"]! == entity))
            .SelectMany(s => Events(c, s)).Where(e => In(S(e["id"]), ids)).OrderByDescending(e => S(e["date"]), StringComparer.Ordinal);
    }

    static IEnumerable<JsonObject> Legs(HttpContext c, JsonObject s)
    {
        var (from, to) = (QL(c, "fromSequenceNumber"), QL(c, "toSequenceNumber"));
        return Objs(s["legs"]).Where(g => (from == null || (long)P(g, "fromLocation.sequenceNumber")! >= from) && (to == null || (long)P(g, "toLocation.sequenceNumber")! <= to));
    }

    /// <summary>A leg's route: its ends, the position reached (by leg status), and optionally the history/future as encoded polylines.</summary>
    static JsonObject Route(JsonObject s, JsonObject g, bool polyline)
    {
        JsonObject Loc(string end) => Objs(s["locations"]).First(l => (int)l["sequenceNumber"]! == (int)P(g, end + "Location.sequenceNumber")!);
        (double, double) Pt(string end) => ((double)P(g, end + "Location.coordinate.latitude")!, (double)P(g, end + "Location.coordinate.longitude")!);
        var (a, b) = (Pt("from"), Pt("to"));
        var k = S(g["status"]) switch { "completed" => 1.0, "active" => 0.5, _ => 0.0 };
        var pos = (a.Item1 + (b.Item1 - a.Item1) * k, a.Item2 + (b.Item2 - a.Item2) * k);
        JsonObject C((double, double) p, bool hist) => new() { ["latitude"] = Math.Round(p.Item1, 5), ["longitude"] = Math.Round(p.Item2, 5), ["historicData"] = hist };
        var r = new JsonObject
        {
            ["fromLocation"] = g["fromLocation"]!.DeepClone(), ["fromLocationType"] = S(Loc("from")["type"]), ["fromLocationStatus"] = S(Loc("from")["status"]),
            ["toLocation"] = g["toLocation"]!.DeepClone(), ["toLocationType"] = S(Loc("to")["type"]), ["toLocationStatus"] = S(Loc("to")["status"]),
            ["modality"] = g["modality"]?.DeepClone(), ["handledBy"] = g["handledBy"]?.DeepClone(), ["vessel"] = g["vessel"]?.DeepClone(),
            ["coordinates"] = new JsonArray(C(a, k > 0), C(pos, k > 0), C(b, k >= 1)),
            ["shipmentPosition"] = k > 0 && k < 1 ? C(pos, true) : null
        };
        if (polyline) r["polyline"] = new JsonObject { ["history"] = Encode(a, pos), ["future"] = Encode(pos, b) };
        return (JsonObject)Strip(r);
    }

    /// <summary>Google encoded polyline (precision 1e5).</summary>
    static string Encode(params (double Lat, double Lon)[] pts)
    {
        var sb = new StringBuilder();
        long pla = 0, plo = 0;
        void Add(long v) { v = v < 0 ? ~(v << 1) : v << 1; for (; v >= 0x20; v >>= 5) sb.Append((char)((0x20 | (v & 0x1f)) + 63)); sb.Append((char)(v + 63)); }
        foreach (var (la, lo) in pts)
        {
            long x = (long)Math.Round(la * 1e5), y = (long)Math.Round(lo * 1e5);
            Add(x - pla);
            Add(y - plo);
            (pla, plo) = (x, y);
        }
        return sb.ToString();
    }

    JsonObject ContactOut(JsonObject x)
    {
        var o = Out(List("contacts").FirstOrDefault(g => S(g["id"]) == S(x["id"])) ?? new JsonObject(), $"/v1/contacts/{S(x["id"])}");
        foreach (var (k, v) in x) o[k] = v?.DeepClone();
        if (o["party"] is JsonObject p) p["_links"] = Link($"/v1/parties/{p["id"]}");
        return (JsonObject)Strip(o);
    }

    IEnumerable<JsonObject> Docs(HttpContext c) => List("documents").Where(d => Ship(c, (long)d["shipmentId"]!) != null);
    static object DocKey(JsonObject d, string f) => V(f == "documentTypeCode" ? P(d, "documentType.code") : d[f]);
    static JsonNode DocOut(JsonObject d) => Out(d, $"/v2/documents/{S(d["ticket"])}");

    IEnumerable<JsonObject> Invoices(HttpContext c)
    {
        var refs = Q(c, "references");
        return List("invoices").Where(i => Visible(c, i)
            && (refs.Length == 0 || refs.Any(r => Has(S(i["invoiceNumber"]), r) || Objs(i["shipmentReferences"]).Any(x => Has(S(x["shipmentReference"]), r))))
            && Range(i["invoiceDate"], Q1(c, "invoiceDateFrom"), Q1(c, "invoiceDateTo")) && Range(i["paymentDueDate"], Q1(c, "paymentDueDateFrom"), Q1(c, "paymentDueDateTo"))
            && In(S(i["invoiceStatus"]), Q(c, "invoiceStatusCodes")) && In(S(i["currencyCode"]), Q(c, "currencyCodes")));
    }
    JsonObject Invoice(HttpContext c, long id) => List("invoices").FirstOrDefault(i => (long)i["id"]! == id && Visible(c, i));
    static object InvoiceKey(JsonObject i, string f) => f == "invoiceStatusCode" ? (double)Array.IndexOf(InvoiceStatuses, S(i["invoiceStatus"])) : V(i[f]);

    IEnumerable<JsonObject> Inventories(HttpContext c)
    {
        var (term, codes, desc) = (Q1(c, "searchTerm"), Q(c, "productCodes"), Q(c, "description"));
        return List("inventories").Where(i => Visible(c, i)
            && (term == null || Has(S(i["description"]), term) || Objs(i["productCodes"]).Any(p => Has(S(p["productCode"]), term)))
            && (codes.Length == 0 || Objs(i["productCodes"]).Any(p => In(S(p["productCode"]), codes))) && (desc.Length == 0 || desc.Any(d => Has(S(i["description"]), d)))
            && In(S(i["soldBy"]), Q(c, "soldBys")) && In(S(i["warehouse"]), Q(c, "warehouses")) && In(S(i["principal"]), Q(c, "principals"))
            && In(S(i["owner"]), Q(c, "owners")) && In(S(P(i, "warehouseCountry.countryName")), Q(c, "warehouseCountryNames")));
    }
    JsonObject Inventory(HttpContext c, long id) => List("inventories").FirstOrDefault(i => (long)i["id"]! == id && Visible(c, i));
    static object InventoryKey(JsonObject i, string f) => V(f switch
    {
        "productCode" => P(i, "productCodes.0.productCode"),
        "warehouseCountryName" => P(i, "warehouseCountry.countryName"),
        _ => i[f]
    });
}
