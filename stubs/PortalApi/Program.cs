// Stand-in for the practice's web API (the portal server that EVVETIA.Objects' APIHelper and
// RequestHelper call). A plain local server: it answers every module/controller/action route from
// data it keeps in memory (seeded from seed.json, optionally kept in a JSON file), signs users in
// against the seed's users, and refuses every licence, trial, subscription, coupon and billing call.
//
// Its address comes only from the command line, for example:
//   dotnet run --project stubs/PortalApi -- --urls http://127.0.0.1:5080
//   dotnet stubs/PortalApi/bin/Debug/net10.0/PortalApi.dll --urls http://127.0.0.1:5080
// Options: --seed FILE (default: seed.json beside the program), --data FILE (keep the data in FILE
// across runs; without it the data lives only as long as the process), --files DIR (where uploaded
// files are kept; default: a PortalApi folder under the system temp folder), --system DIR (the
// program's System folder, which the system content downloads send; default: the copy of
// EVVETIA.Win/System that the build puts beside the program).
using PortalApi;

var builder = WebApplication.CreateBuilder(args);
// One line per call is written by the handler; the framework's per-request lines are left out.
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

var seedPath = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var dataPath = builder.Configuration["data"];
var filesPath = builder.Configuration["files"]
    ?? Path.Combine(Path.GetTempPath(), "PortalApi", "files");
var systemPath = builder.Configuration["system"] ?? Path.Combine(AppContext.BaseDirectory, "System");

var store = DataStore.Load(seedPath, dataPath);
var files = new FileStore(filesPath, systemPath);
var handler = new ApiHandler(store, files, new SignIn(store));

var app = builder.Build();

// A plain answer at the root, so a caller (or a test) can tell the server is up.
app.MapGet("/", () => Results.Json(new { service = "PortalApi stand-in", collections = store.CollectionNames() }));

// Every route of the web API: /{module}/{controller}/{action}, with any prefix before the module
// and any positional values after the action.
app.Map("/{**path}", (HttpContext context) => handler.HandleAsync(context));

app.Run();
