// Stand-in for the app's back end (its hosts can't be reached here): the option lists from the
// app's own MockComboData, a plain sign-in stand-in (one user from settings, tokens in memory) and
// the exam scores computed by the rules in Scoring.cs. Start: dotnet run -- --urls http://127.0.0.1:5080
// Settings (environment variables): GARBEREX_API_USER, GARBEREX_API_PASSWORD (default demo/demo),
// GARBEREX_API_TOKEN_SECONDS (token lifetime, default 3600; 0: expired when issued),
// GARBEREX_API_FAIL_OPTIONS=1 (the options endpoint answers 500).
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using garbeRex.Thyroid.Repository;
using garbeRex.Thyroid.Repository.Models;

string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is { Length: > 0 } v ? v : fallback;
var user = Setting("GARBEREX_API_USER", "demo");
// The app sends Base64 of the SHA-512 of the password's UTF-8 bytes (EncriptionService).
var passwordHash = Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes(Setting("GARBEREX_API_PASSWORD", "demo"))));
var lifetime = int.TryParse(Setting("GARBEREX_API_TOKEN_SECONDS", ""), out var s) && s >= 0 ? s : 3600;
var failOptions = Setting("GARBEREX_API_FAIL_OPTIONS", "") == "1";
var accessTokens = new ConcurrentDictionary<string, (string User, DateTime Expires)>();
var refreshTokens = new ConcurrentDictionary<string, string>();

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning); // keep the per-request framework lines out
// Property names as the app's classes spell them (Newtonsoft's default), not camelCase.
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
app.Logger.LogInformation("Stand-in back end: user {User}, token lifetime {Seconds} s, options fail {Fail}", user, lifetime, failOptions);

app.MapGet("/api/ThyroidOptions/{culture?}", (string culture) =>
{
    app.Logger.LogInformation("Options requested for culture '{Culture}'", culture);
    // The mock data has one language, so every culture gets the same lists.
    return failOptions ? Results.Json(new { error = "options unavailable (GARBEREX_API_FAIL_OPTIONS)" }, statusCode: 500)
                       : Results.Ok(MockComboData.GetMockComboData());
});

IResult OAuthError(string error, string description) =>
    Results.Json(new Dictionary<string, string> { ["error"] = error, ["error_description"] = description }, statusCode: 400);

IResult Issue(string name)
{
    var now = DateTime.UtcNow;
    string access = Guid.NewGuid().ToString("N"), refresh = Guid.NewGuid().ToString("N");
    accessTokens[access] = (name, now.AddSeconds(lifetime));
    refreshTokens[refresh] = name;
    return Results.Json(new Dictionary<string, object>
    {
        ["access_token"] = access, ["token_type"] = "bearer", ["expires_in"] = lifetime, ["refresh_token"] = refresh,
        ["userName"] = name, [".issued"] = now, [".expires"] = now.AddSeconds(lifetime),
    });
}

// The app posts "Token" to sign in and "token" to refresh; routes are case-insensitive.
app.MapPost("/token", async (HttpRequest request) =>
{
    if (!request.HasFormContentType) return OAuthError("invalid_request", "Form fields expected.");
    var form = await request.ReadFormAsync();
    switch ((string)form["grant_type"])
    {
        case "password":
            if ((string)form["username"] == user && (string)form["password"] == passwordHash) return Issue(user);
            app.Logger.LogInformation("Sign-in refused for '{User}'", (string)form["username"]);
            return OAuthError("invalid_grant", "The user name or password is incorrect.");
        case "refresh_token":
            // A refresh token is used once: the answer carries a new one.
            return refreshTokens.TryRemove((string)form["refresh_token"] ?? "", out var name)
                ? Issue(name) : OAuthError("invalid_grant", "Unknown refresh token.");
        default:
            return OAuthError("unsupported_grant_type", "grant_type must be password or refresh_token.");
    }
});

app.MapPost("/api/Thyroid", async (HttpContext context) =>
{
    var header = (string)context.Request.Headers.Authorization ?? "";
    var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : "";
    if (!accessTokens.TryGetValue(token, out var session) || session.Expires <= DateTime.UtcNow)
    {
        context.Response.Headers.WWWAuthenticate = "Bearer";
        return Results.Unauthorized();
    }
    Echography exam;
    try { exam = await context.Request.ReadFromJsonAsync<Echography>(); }
    catch (Exception e) when (e is JsonException or InvalidOperationException) { exam = null; }
    if (exam == null) return Results.BadRequest(new { error = "An exam (Echography JSON) is expected." });
    var result = Scoring.Score(exam);
    app.Logger.LogInformation("Scored exam for {User}: {Nodules} nodule(s), ACR {Acr}, EU {Eu}, Kwak {Kwak}, diffuse {Diffuse}",
        session.User, exam.Nodules?.Count ?? 0, result.AcrTirads, result.EuTirads, result.Tirads, result.DiffuseDisease);
    return Results.Ok(result);
});

app.Run();
