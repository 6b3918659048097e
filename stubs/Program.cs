// Stand-ins, on loopback only, for the three hosts that the LinkTime Setup Tool talks to:
// the clock (a device), the maker's cloud API and Google's sign-in endpoint. Not the real services.
using System.Buffers.Text;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

const int ClockPort = 18080, GooglePort = 18081, CloudPort = 18443;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.Listen(IPAddress.Loopback, ClockPort);
    kestrel.Listen(IPAddress.Loopback, GooglePort);
    // The cloud is https, as the tool asks for; Kestrel serves it with the machine's trusted development certificate.
    kestrel.ListenLocalhost(CloudPort, listen => listen.UseHttps());
});
var app = builder.Build();
string ReadData(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, name));
var accounts = JsonNode.Parse(ReadData("accounts.json")).AsArray();

// The clock: answers its current data and the networks it sees, and keeps the data it is sent.
var device = JsonNode.Parse(ReadData("device.json"));
var clock = app.MapGroup("").RequireHost($"*:{ClockPort}");
clock.MapGet("/", () => Results.Text(device.ToJsonString(), "application/json"));
clock.MapGet("/ssids", () => Results.Text(ReadData("ssids.json"), "application/json"));
clock.MapPost("/", async (HttpRequest request) =>
{
    device = await JsonNode.ParseAsync(request.Body);
    return Results.Ok();
});

// The cloud API: kind 1 matches mail address and password, kind 2 the Google id.
app.MapPost("/user/exists", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var account = accounts.FirstOrDefault(a => form["auth_kind"] == "1"
        ? (string)a["mail_address"] == form["mail_address"] && (string)a["password"] == form["password"]
        : form["auth_kind"] == "2" && (string)a["google_id"] == form["sns_id"]);
    return account == null ? Results.Json(new { result = 0 }) : Results.Json(new { result = 1, dummy = (string)account["user_id"] });
}).RequireHost($"*:{CloudPort}");

// Google's authorization endpoint: a form to pick an account, then a redirect with a signed ID token.
var signingKey = RandomNumberGenerator.GetBytes(32);
var google = app.MapGroup("/o/oauth2/v2/auth").RequireHost($"*:{GooglePort}");
google.MapGet("", (string client_id, string redirect_uri, string nonce) =>
{
    string Hidden(string name, string value) => $"<input type=\"hidden\" name=\"{name}\" value=\"{WebUtility.HtmlEncode(value)}\">";
    var options = string.Concat(accounts.Select(a => $"<option>{WebUtility.HtmlEncode((string)a["mail_address"])}</option>"));
    return Results.Content($"<html><body><form method=\"post\">{Hidden("client_id", client_id)}{Hidden("redirect_uri", redirect_uri)}{Hidden("nonce", nonce)}"
        + $"<select name=\"mail_address\">{options}</select> <button type=\"submit\">Sign in</button></form></body></html>", "text/html");
});
google.MapPost("", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var account = accounts.FirstOrDefault(a => (string)a["mail_address"] == form["mail_address"]);
    if (account == null)
    {
        return Results.BadRequest();
    }
    var header = Base64Url.EncodeToString("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"u8);
    var payload = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(new { aud = form["client_id"].ToString(), sub = (string)account["google_id"], nonce = form["nonce"].ToString() }));
    var signature = Base64Url.EncodeToString(HMACSHA256.HashData(signingKey, Encoding.ASCII.GetBytes(header + "." + payload)));
    return Results.Redirect($"{form["redirect_uri"]}#id_token={header}.{payload}.{signature}");
});

app.Run();
