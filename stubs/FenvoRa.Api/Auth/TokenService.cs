/*
 * Issues the stand-in's access tokens: a signed JWT whose payload holds the claims the client
 * reads, and a random refresh token kept on the user.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using FenvoRa.Api.Data;
using FenvoRa.LordeLin.Models.Identity;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace FenvoRa.Api.Auth
{
    public class TokenService(IConfiguration configuration)
    {
        public const string RoleClaim = ClaimTypes.Role;

        private readonly IConfigurationSection _jwt = configuration.GetSection("Jwt");

        public AuthResponse Issue(User user)
        {
            var claims = new List<Claim>
            {
                new("Sub", user.Id.ToString()),
                new("FullName", user.FullName),
                new("JobTitle", user.JobTitle ?? string.Empty),
                new("AvatarUri", user.AvatarUri ?? string.Empty),
                new("HasPassword", user.PasswordHash != null ? "true" : "false"),
                new("TenantMode", "MultiTenant"),
                new("IsSuperAdmin", user.IsSuperAdmin ? "true" : "false"),
                new("IsHostUser", "false"),
            };
            claims.AddRange(user.Roles.Select(role => new Claim(RoleClaim, role)));

            var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Issuer = _jwt["Issuer"],
                Subject = new ClaimsIdentity(claims),
                Expires = DateTime.UtcNow.AddMinutes(_jwt.GetValue<int>("AccessTokenMinutes")),
                SigningCredentials = new SigningCredentials(
                    new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_jwt["SigningKey"])), SecurityAlgorithms.HmacSha256)
            });
            user.RefreshToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            return new AuthResponse { AccessToken = token, RefreshToken = user.RefreshToken };
        }
    }
}
