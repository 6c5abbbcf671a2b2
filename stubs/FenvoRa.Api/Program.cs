/*
 * Stand-in for the back office's backend (the real one is not part of this repository): the
 * routes the client's consumers call, the dashboard and admin hubs and a health URL, over
 * in-memory data. Sign-in issues a JWT holding the claims the client reads.
 */
using System.Text;
using FenvoRa.Api.Auth;
using FenvoRa.Api.Data;
using FenvoRa.Api.Hubs;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;

namespace FenvoRa.Api
{
    public class Program
    {
        public static void Main(string[] args) => Build(args).Run();

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var jwt = builder.Configuration.GetSection("Jwt");

            builder.Services.AddSingleton<Store>();
            builder.Services.AddSingleton<TokenService>();
            builder.Services.AddSingleton<Mailer>();
            builder.Services.AddControllers();
            builder.Services.AddSignalR().AddMessagePackProtocol();
            builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy
                .WithOrigins(builder.Configuration["ClientOrigin"]).AllowAnyHeader().AllowAnyMethod().AllowCredentials()));
            builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
            {
                options.MapInboundClaims = false;
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidIssuer = jwt["Issuer"],
                    ValidateAudience = false,
                    IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwt["SigningKey"])),
                    RoleClaimType = TokenService.RoleClaim,
                    NameClaimType = "Sub",
                    ClockSkew = TimeSpan.Zero
                };
                // Hub connections send the token in the query string.
                options.Events = new JwtBearerEvents
                {
                    OnMessageReceived = context =>
                    {
                        if (context.HttpContext.Request.Path.StartsWithSegments("/Hubs"))
                            context.Token = context.Request.Query["access_token"];
                        return Task.CompletedTask;
                    }
                };
            });
            builder.Services.AddAuthorization();

            var app = builder.Build();
            app.UseCors();
            app.UseAuthentication();
            app.UseAuthorization();
            app.MapGet("/health", () => Results.Ok("Healthy"));
            app.MapControllers();
            app.MapHub<DashboardHub>("/Hubs/DashboardHub");
            app.MapHub<AdminHub>("/Hubs/AdminHub");
            return app;
        }
    }
}
