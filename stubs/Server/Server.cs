// Stand-in for the app's server and for the "me" route of Facebook's Graph API, over the listings,
// businesses, images, places and test account of data.json beside it. Devices, favourites, quotes
// and contact details are kept in memory. It listens on 127.0.0.1 only.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

public class Server
{
    readonly JsonObject _data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
    WebApplication _web;

    /// <summary>Registered devices: token to device id.</summary>
    public ConcurrentDictionary<string, string> Devices { get; } = new();
    /// <summary>Favourite listings by device token.</summary>
    public ConcurrentDictionary<string, ConcurrentDictionary<string, bool>> Favourites { get; } = new();
    public ConcurrentQueue<JsonObject> Quotes { get; } = new();
    /// <summary>Contact details by user id.</summary>
    public ConcurrentDictionary<string, JsonObject> Contacts { get; } = new();
    public string Url => _web.Urls.First();

    IEnumerable<JsonNode> Rows(string name) => _data[name].AsArray();

    static bool Holds(JsonNode row, string field, string text) => ((string)row[field] ?? "").Contains(text, StringComparison.OrdinalIgnoreCase);

    static IEnumerable<JsonNode> Page(IEnumerable<JsonNode> rows, int start, int count) => rows.Skip(start).Take(count > 0 ? count : int.MaxValue);

    /// <summary>The device that the request's "Tkn" header names, or null.</summary>
    string Device(HttpRequest request) => Devices.ContainsKey(request.Headers["Tkn"].ToString()) ? request.Headers["Tkn"].ToString() : null;

    bool Listed(string id) => Rows("listings").Any(l => (string)l["id_item"] == id);

    public static Server Start(int port)
    {
        var server = new Server();
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        builder.Logging.ClearProviders();
        server._web = builder.Build();
        server.Map(server._web);
        server._web.StartAsync().Wait();
        return server;
    }

    void Map(WebApplication web)
    {
        var api = web.MapGroup("/api");
        api.MapPost("/devices", (JsonObject body) =>
        {
            var id = (string)body["iddispositivo"];
            if (string.IsNullOrEmpty(id))
                return Results.Json(new { status = false, message = "Falta el dispositivo", tkn = (string)null });
            var tkn = Guid.NewGuid().ToString("N");
            Devices[tkn] = id;
            return Results.Json(new { status = true, message = "ok", tkn });
        });
        api.MapGet("/items/featured", () => Rows("listings").Where(l => l["featuredType"] != null));
        api.MapGet("/items", (string cat = null, string bussines = null, int start = 0, int count = 0) =>
            Page(Rows("listings").Where(l => (cat == null || l["id_cat"].ToString() == cat) && (bussines == null || (string)l["id_negocio"] == bussines)), start, count));
        api.MapPost("/items/search", (JsonObject body, int start = 0, int count = 0) =>
        {
            var text = (string)body["texto"];
            return Page(Rows("listings").Where(l => !string.IsNullOrWhiteSpace(text) &&
                (Holds(l, "DisplayName", text) || Holds(l, "subtitle", text) || Holds(l, "description", text))), start, count);
        });
        api.MapGet("/items/{id}/images", (string id) => Rows("images").Where(i => (string)i["id_item"] == id));
        api.MapGet("/items/{id}/locations", (string id) => Rows("locations").Where(i => (string)i["id_item"] == id));
        api.MapGet("/bussines", () => Rows("bussines"));
        api.MapGet("/bussines/{id}", (string id) => Rows("bussines").Where(b => (string)b["id_Bussines"] == id));
        api.MapGet("/favs", (HttpRequest request, int start = 0, int count = 0) =>
        {
            var device = Device(request);
            if (device == null)
                return Results.Unauthorized();
            var favs = Favourites.GetOrAdd(device, _ => new());
            var rows = Rows("listings").Where(l => favs.ContainsKey((string)l["id_item"])).Select(l => l.DeepClone());
            return Results.Json(Page(rows, start, count).Select(l => { l["isliked"] = 1; return l; }));
        });
        api.MapPost("/favs", (HttpRequest request, JsonObject body) =>
        {
            var device = Device(request);
            var id = (string)body["id_item"];
            if (device == null)
                return Results.Unauthorized();
            if (!Listed(id))
                return Results.NotFound();
            var favs = Favourites.GetOrAdd(device, _ => new());
            if ((int)body["isliked"] > 0)
                favs[id] = true;
            else
                favs.TryRemove(id, out _);
            return Results.Json(new { status = true });
        });
        api.MapPost("/quotes", (HttpRequest request, JsonObject body) =>
        {
            if (Device(request) == null)
                return Results.Unauthorized();
            if (!Listed((string)body["id_item"]))
                return Results.NotFound();
            Quotes.Enqueue(body);
            return Results.Json(new { status = true });
        });
        api.MapPost("/contact", (HttpRequest request, JsonObject body) =>
        {
            if (Device(request) == null)
                return Results.Unauthorized();
            Contacts[(string)body["Id"] ?? ""] = body;
            return Results.Json(new { status = true });
        });
        // This stub ignores any fields parameter and returns every field of the test account
        // except its token. The Graph API's me route returns only the requested fields, which are
        // id and name by default.
        web.MapGet("/me", (string access_token = null) =>
        {
            var account = _data["account"].DeepClone().AsObject();
            if (access_token == null || access_token != (string)account["token"])
                return Results.Json(new { error = new { message = "Invalid OAuth access token.", type = "OAuthException", code = 190 } }, statusCode: 400);
            account.Remove("token");
            return Results.Json(account);
        });
    }

    static void Main(string[] args)
    {
        var server = Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
        Console.WriteLine("Server stand-in on " + server.Url);
        server._web.WaitForShutdown();
    }
}
