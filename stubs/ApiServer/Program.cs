// Stand-in for the vendor's API server, not the real one: a small working replacement written
// from the client's requests (POST of JSON to /{Controller}/{Action}), keeping its state in
// the data folder (APISERVER_DATA) across restarts.
// Start: dotnet run --project stubs/ApiServer -- [port] (default 5080).
using System.Text.Json.Nodes;
using ApiServer;

var port = args.Length > 0 ? int.Parse(args[0]) : int.Parse(Environment.GetEnvironmentVariable("APISERVER_PORT") ?? "5080");
var builder = WebApplication.CreateBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
var app = builder.Build();

var dataDir = Environment.GetEnvironmentVariable("APISERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data");
var state = new ServerState(dataDir);
var handlers = new Handlers(state);

app.MapPost("/{controller}/{action}", async (string controller, string action, HttpRequest http) =>
{
    var request = (await JsonNode.ParseAsync(http.Body))?.AsObject() ?? new JsonObject();
    var route = controller + "/" + action;
    var response = handlers.Handle(route, request);
    state.Save();
    if (response == null)
    {
        // Not "404 Not Found": the client takes that for a dead server and changes server.
        response = Handlers.Error("NotImplemented", "stand-in: no such endpoint " + route);
    }
    var connect = request["Connect"]?.AsObject();
    response["Connect"] = new JsonObject
    {
        ["Email"] = connect?["Email"]?.GetValue<string>(),
        ["SerialNumber"] = connect?["SerialNumber"]?.GetValue<string>()
    };
    response["ServicePath"] = route;
    return Results.Content(response.ToJsonString(), "application/json");
});

// The PKI (VS) record: the registration that lets an account ask for its certificate by v_random.
app.MapPost("/record", async (HttpRequest http) =>
{
    var request = (await JsonNode.ParseAsync(http.Body))?.AsObject() ?? new JsonObject();
    var response = handlers.Record(request);
    state.Save();
    return Results.Content(response.ToJsonString(), "application/json");
});

// The web page's side of QR login: a new QR content, or the state of the one given (?content=KEY).
app.MapGet("/qrlogin", (HttpRequest http) => handlers.QrLogin(http.Query["content"], $"{http.Scheme}://{http.Host}"));

app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"ApiServer stand-in listening on http://127.0.0.1:{port}"));
app.Run();
