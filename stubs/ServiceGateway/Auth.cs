// Stand-in for the app's backend: the sign-in server (session token, PKCE authorize, token, refresh, revoke, sessions) and the gateway's identity calls.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using static ServiceGateway.Store;

namespace ServiceGateway;

static class Auth
{
    record Code(JsonObject User, string Challenge, string Redirect, string Scope, string Nonce, DateTime Exp);

    static readonly Dictionary<string, (JsonObject User, DateTime Exp)> sessions = new();
    static readonly Dictionary<string, Code> codes = new();
    static readonly Dictionary<string, (JsonObject User, string Scope)> refresh = new();
    static string Client => Settings.S("clientId");
    static IResult OAuthError(int status, string error) => Results.Text(new JsonObject { ["error"] = error }.ToJsonString(), "application/json", null, status);
    static string Challenge(string verifier) => verifier == null ? null
        : Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    public static void Map(WebApplication app)
    {
        // A one-time session token for a known user and password.
        app.On("POST", "/rest/api/v1/lanlavik/security/sessionToken", false, c =>
        {
            var u = UserBy(c["email", "username"]);
            if (u == null || u.S("password") != c["password"]) return Err(401, "Authentication failed");
            var t = Hex(16);
            sessions[t] = (u, DateTime.UtcNow.AddMinutes(5));
            return Ok(new JsonObject { ["sessionToken"] = t, ["status"] = "SUCCESS" });
        });

        // The prompt=none authorize; the session token proves the user, the code is bound to the PKCE challenge.
        app.On("GET", "/oauth2/{server}/v1/authorize", false, c =>
        {
            if (!sessions.Remove(c["sessionToken"] ?? "", out var s) || s.Exp < DateTime.UtcNow) return Err(401, "Invalid session token");
            var r = c["redirect_uri"];
            if (c["client_id"] != Client || c["response_type"] != "code" || c["code_challenge_method"] != "S256" || c["code_challenge"] == null || r == null)
                return OAuthError(400, "invalid_request");
            var code = Hex(16);
            codes[code] = new Code(s.User, c["code_challenge"], r, c["scope"] ?? "", c["nonce"], DateTime.UtcNow.AddMinutes(5));
            return Results.Redirect(r + (r.Contains('?') ? "&" : "?") + "code=" + code + "&state=" + Uri.EscapeDataString(c["state"] ?? ""));
        });

        // Tokens for a code and its PKCE verifier, or for a refresh token (rotated).
        app.On("POST", "/oauth2/{server}/v1/token", false, c =>
        {
            if (c["client_id"] != Client) return OAuthError(401, "invalid_client");
            JsonObject user; string scope, nonce = null;
            if (c["grant_type"] == "authorization_code")
            {
                if (!codes.Remove(c["code"] ?? "", out var k) || k.Exp < DateTime.UtcNow || k.Redirect != c["redirect_uri"] || Challenge(c["code_verifier"]) != k.Challenge)
                    return OAuthError(400, "invalid_grant");
                (user, scope, nonce) = (k.User, k.Scope, k.Nonce);
            }
            else if (c["grant_type"] == "refresh_token")
            {
                // A refresh here accepts whatever scope the request names, in this stub, unlike
                // OAuth 2.0 (RFC 6749), where the new scope may not go beyond the scope first
                // granted and a wider request is refused with invalid_scope.
                if (!refresh.Remove(c["refresh_token"] ?? "", out var r)) return OAuthError(400, "invalid_grant");
                (user, scope) = (r.User, c["scope"] ?? r.Scope);
            }
            else return OAuthError(400, "unsupported_grant_type");
            return Ok(Issue(c, user, scope, nonce));
        });

        // Revoking an access or refresh token.
        app.On("POST", "/oauth2/{server}/v1/revoke", false, c =>
        {
            if (c["client_id"] != Client) return OAuthError(401, "invalid_client");
            Access.Remove(c["token"] ?? "");
            refresh.Remove(c["token"] ?? "");
            return Results.Ok();
        });

        // The admin call that ends a user's sessions (and with oauthTokens=true their tokens).
        app.On("DELETE", "/api/v1/users/{oid}/sessions", false, c =>
        {
            if (c.Http.Request.Headers.Authorization.ToString() != "SSWS " + Settings.S("adminApiToken")) return Err(401, "Invalid token provided");
            var u = List("users").FirstOrDefault(x => x.S("oid") == c["oid"]);
            if (u == null) return Err(404, "Not found: Resource not found");
            foreach (var k in sessions.Where(x => x.Value.User == u).Select(x => x.Key).ToList()) sessions.Remove(k);
            if (c["oauthTokens"] == "true")
            {
                foreach (var k in Access.Where(x => x.Value.User == u).Select(x => x.Key).ToList()) Access.Remove(k);
                foreach (var k in refresh.Where(x => x.Value.User == u).Select(x => x.Key).ToList()) refresh.Remove(k);
            }
            return Results.NoContent();
        });

        // ChallengeUrl: the browser sign-in page, which answers a code for the challenge at RedirectUriDeeplink.
        app.On("GET", "/login/index", false, c => Web.Page("Sign in", $"<form method='post' action='/login/index'>{Web.Hidden(c, "codeChallenge")}" +
            $"{Web.Field("Username or email", "username")}<label>Password <input type='password' name='password'></label><br><button>Sign in</button></form>"));
        app.On("POST", "/login/index", false, c =>
        {
            var u = UserBy(c["username"]);
            if (u == null || u.S("password") != c["password"] || c["codeChallenge"] == null) return Web.Page("Sign in", "<p>Your sign in information is incorrect.</p>", 401);
            var code = Hex(16);
            var r = c.Base + "/items/callback";
            codes[code] = new Code(u, c["codeChallenge"], r, "openid offline_access", null, DateTime.UtcNow.AddMinutes(5));
            return Results.Redirect(r + "?code=" + code);
        });

        // Ends the caller's session (its access token).
        app.On("DELETE", "/rest/api/v1_0/mobile/security/userSession", true, c =>
        {
            Access.Remove(c.Http.Request.Headers.Authorization.ToString()[7..].Trim());
            return Ok(new JsonObject { ["message"] = "OK" });
        });

        // Adds the user to the app's group.
        app.On("PUT", "/rest/api/v1_0/mobile/profile/group", false, c =>
        {
            if (UserBy(c["email", "username"]) is not { } u) return Err(404, "User not found");
            u["inAppGroup"] = true;
            return Ok(new JsonObject { ["message"] = "OK" });
        });

        // Remembers the selected account; it comes first in the account list and scopes the autopay list.
        app.On("POST", "/rest/api/v1/lanlavik/profile/updateSelectedAccountMobile", true, c =>
        {
            if (c.Own(c["contractAccount"]) is not { } a) return Err(404, "Contract account not found for this user");
            c.User["selectedAccount"] = a.S("contractAccount");
            return Ok(new JsonObject { ["message"] = "OK" });
        });
    }

    static JsonObject Issue(Call c, JsonObject u, string scope, string nonce)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), life = (long)Dec(Settings, "tokenLifetimeSeconds");
        var iss = c.Base + "/oauth2/" + c["server"];
        var at = Jwt(new JsonObject
        {
            ["ver"] = 1, ["iss"] = iss, ["aud"] = "api://default", ["iat"] = now, ["exp"] = now + life, ["cid"] = Client, ["uid"] = u.S("oid"),
            ["scp"] = Many(scope.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => (JsonNode)s)), ["sub"] = u.S("username"), ["email"] = u.S("email")
        });
        var id = Jwt(new JsonObject
        {
            ["sub"] = u.S("oid"), ["iss"] = iss, ["aud"] = Client, ["iat"] = now, ["exp"] = now + life, ["nonce"] = nonce,
            ["preferred_username"] = u.S("username"), ["email"] = u.S("email")
        });
        var rt = Hex(20);
        Access[at] = (u, DateTime.UtcNow.AddSeconds(life));
        refresh[rt] = (u, scope);
        return new JsonObject { ["token_type"] = "Bearer", ["expires_in"] = life, ["access_token"] = at, ["scope"] = scope, ["refresh_token"] = rt, ["id_token"] = id };
    }
}
