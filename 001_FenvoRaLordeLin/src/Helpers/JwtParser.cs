/*
 * Extracts claims from a JWT's middle segment: it maps base64url to Base64, restores the padding, decodes it, parses a
 * JSON object, splits the role entry into one claim per role and maps every other key to a claim
 * holding the value's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.Json;

namespace FenvoRa.LordeLin.Helpers
{
    public static class JwtParser
    {
        public static IEnumerable<Claim> ParseClaimsFromJwt(string jwt)
        {
            List<Claim> claims = new List<Claim>();

            // Throws IndexOutOfRangeException when the token contains no dot.
            var payload = jwt.Split('.')[1];
            var jsonBytes = ParseBase64WithoutPadding(payload);
            var keyValuePairs = JsonSerializer.Deserialize<Dictionary<string, object>>(jsonBytes);

            if (keyValuePairs == null)
            {
                return claims;
            }

            keyValuePairs.TryGetValue(ClaimTypes.Role, out object roles);

            if (roles != null)
            {
                // A role array such as ["Admin","User"] yields two claims; a single string yields
                // one.
                if (roles.ToString().Trim().StartsWith("["))
                {
                    var parsedRoles = JsonSerializer.Deserialize<string[]>(roles.ToString() ?? string.Empty);

                    claims.AddRange((parsedRoles ?? Array.Empty<string>()).Select(parsedRole => new Claim(ClaimTypes.Role, parsedRole)));
                }
                else
                {
                    claims.Add(new Claim(ClaimTypes.Role, roles.ToString() ?? string.Empty));
                }

                // Removed so the raw role text is not added a second time below.
                keyValuePairs.Remove(ClaimTypes.Role);
            }

            claims.AddRange(keyValuePairs.Select(kvp => new Claim(kvp.Key, kvp.Value?.ToString() ?? string.Empty)));

            return claims;
        }

        private static byte[] ParseBase64WithoutPadding(string base64)
        {
            // The segment is base64url: '-' and '_' stand for '+' and '/'. A 6-character segment
            // gets "==" to reach 8; a remainder of 1 gets nothing and FromBase64String throws.
            base64 = base64.Replace('-', '+').Replace('_', '/');
            switch (base64.Length % 4)
            {
                case 2: base64 += "=="; break;
                case 3: base64 += "="; break;
            }
            return Convert.FromBase64String(base64);
        }
    }
}
