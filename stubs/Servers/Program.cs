// Plain stand-ins for the servers the web service talks to and that can't be had here, in one program:
// - the identity server (a sign-in service), over HTTPS on IdentityPort: its discovery document, its
//   signing keys, and a token endpoint that signs the claims the caller asks for;
// - the upstream server behind the proxy, on UpstreamPort: the web settings with an InstallationId, and
//   a store that keeps what is PUT or POSTed under each path;
// - the telemetry ingestion service, on TelemetryPort: prints each telemetry item that arrives.
// The HTTPS certificate is made at start and written to CertificateFile, for the service to trust.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var settings = builder.Configuration;
int identityPort = settings.GetValue<int>("IdentityPort"), upstreamPort = settings.GetValue<int>("UpstreamPort"), telemetryPort = settings.GetValue<int>("TelemetryPort");

var certificate = CreateCertificate(settings["CertificateFile"]!);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.ListenLocalhost(identityPort, listen => listen.UseHttps(certificate));
    kestrel.ListenLocalhost(upstreamPort);
    kestrel.ListenLocalhost(telemetryPort);
});
var app = builder.Build();

// Identity server.
using var signingKey = RSA.Create(2048);
string Issuer(HttpRequest request) => $"https://{request.Host}/identity_";
var identity = $"*:{identityPort}";
app.MapGet("/identity_/.well-known/openid-configuration", (HttpRequest request) => Results.Json(new Dictionary<string, object>
{
    ["issuer"] = Issuer(request),
    ["jwks_uri"] = Issuer(request) + "/.well-known/openid-configuration/jwks",
    ["token_endpoint"] = Issuer(request) + "/connect/token",
    ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
})).RequireHost(identity);
app.MapGet("/identity_/.well-known/openid-configuration/jwks", () =>
{
    var key = signingKey.ExportParameters(false);
    return Results.Json(new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = "stub", n = Base64Url(key.Modulus!), e = Base64Url(key.Exponent!) } } });
}).RequireHost(identity);
app.MapPost("/identity_/connect/token", async (HttpRequest request) =>
{
    var asked = request.HasFormContentType ? (await request.ReadFormAsync()).ToDictionary(f => f.Key, f => f.Value.ToString()) : new Dictionary<string, string>();
    var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    var claims = new Dictionary<string, object> { ["iss"] = Issuer(request), ["iat"] = now, ["nbf"] = now, ["exp"] = now + 3600 };
    foreach (var name in new[] { "sub", "prt_id", "scope", "first_name", "last_name", "email" })
    {
        if (asked.TryGetValue(name, out var value))
        {
            claims[name] = value;
        }
    }

    var unsigned = Base64Url(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", kid = "stub", typ = "JWT" })) + "." + Base64Url(JsonSerializer.SerializeToUtf8Bytes(claims));
    var signature = signingKey.SignData(Encoding.ASCII.GetBytes(unsigned), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    return Results.Json(new { access_token = unsigned + "." + Base64Url(signature), token_type = "Bearer", expires_in = 3600 });
}).RequireHost(identity);

// Upstream server behind the proxy.
var stored = new ConcurrentDictionary<string, (string ContentType, byte[] Body)>();
app.MapMethods("/{**path}", new[] { "GET", "POST", "PUT", "DELETE" }, async (HttpContext context) =>
{
    var request = context.Request;
    Console.WriteLine($"[upstream] {request.Method} {request.Path}{request.QueryString}");
    foreach (var header in request.Headers)
    {
        Console.WriteLine($"[upstream]   {header.Key}: {header.Value}");
    }

    var path = request.Path.Value!;
    if (path.Equals("/odata/Settings/UiPath.Server.Configuration.OData.GetWebSettings", StringComparison.OrdinalIgnoreCase))
    {
        return Results.Json(new { Keys = new[] { "InstallationId", "Version" }, Values = new[] { settings["InstallationId"], "stub" } });
    }

    switch (request.Method)
    {
        case "PUT" or "POST":
            using (var body = new MemoryStream())
            {
                await request.Body.CopyToAsync(body);
                stored[path] = (request.ContentType ?? "application/octet-stream", body.ToArray());
                return Results.Bytes(stored[path].Body, stored[path].ContentType);
            }
        case "GET" when stored.TryGetValue(path, out var item):
            return Results.Bytes(item.Body, item.ContentType);
        case "DELETE" when stored.TryRemove(path, out _):
            return Results.NoContent();
        default:
            return Results.Json(new { message = $"Resource {path} was not found", errorCode = 1002 }, statusCode: StatusCodes.Status404NotFound);
    }
}).RequireHost($"*:{upstreamPort}");

// Telemetry ingestion: newline-delimited JSON items, gzip-compressed or not.
app.MapPost("/{**path}", async (HttpRequest request) =>
{
    using var body = new MemoryStream();
    await request.Body.CopyToAsync(body);
    var bytes = body.ToArray();
    if (bytes.Length > 1 && bytes[0] == 0x1f && bytes[1] == 0x8b)
    {
        using var unzipped = new MemoryStream();
        await new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress).CopyToAsync(unzipped);
        bytes = unzipped.ToArray();
    }

    var lines = Encoding.UTF8.GetString(bytes).Split('\n', StringSplitOptions.RemoveEmptyEntries);
    foreach (var line in lines)
    {
        var item = JsonNode.Parse(line);
        var data = item?["data"]?["baseData"];
        Console.WriteLine($"[telemetry] {item?["name"]} {data?["name"] ?? data?["message"]} {data?["properties"]?.ToJsonString()}");
    }

    return Results.Json(new { itemsReceived = lines.Length, itemsAccepted = lines.Length, errors = Array.Empty<object>() });
}).RequireHost($"*:{telemetryPort}");

Console.WriteLine($"Stand-ins: identity https://localhost:{identityPort}/identity_, upstream http://localhost:{upstreamPort}, telemetry http://localhost:{telemetryPort}/; certificate {settings["CertificateFile"]}");
app.Run();

static string Base64Url(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');

static X509Certificate2 CreateCertificate(string certificateFile)
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddDnsName("localhost");
    names.AddIpAddress(IPAddress.Loopback);
    request.CertificateExtensions.Add(names.Build());
    request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
    using var created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(certificateFile))!);
    File.WriteAllText(certificateFile, created.ExportCertificatePem());
    return X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
}
