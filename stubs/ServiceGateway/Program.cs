// Stand-in for the app's backend: the service gateway, sign-in server, downtime notice and bill-pay portal, in memory on 127.0.0.1.
// Run: dotnet run --project stubs/ServiceGateway -- --urls http://127.0.0.1:5080 [--data <file>]
using ServiceGateway;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
Store.Load(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));

// One request at a time: the state is plain in-memory JSON.
app.Use(async (context, next) =>
{
    await Store.Gate.WaitAsync();
    try { await next(); }
    finally { Store.Gate.Release(); }
});
Auth.Map(app);
Api.Map(app);
Web.Map(app);
app.Run();
