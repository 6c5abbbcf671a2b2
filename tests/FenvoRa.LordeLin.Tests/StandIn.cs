/*
 * The backend stand-in hosted in-process on a free localhost port, shared by every test.
 */
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace FenvoRa.LordeLin.Tests;

public sealed class StandIn : WebApplicationFactory<FenvoRa.Api.Program>
{
    /// <summary>
    /// Starts the server once, on first access, and every test then shares it.
    /// </summary>
    public static StandIn Instance { get; } = Start();

    public string BaseUrl { get; private set; }

    private static StandIn Start()
    {
        var standIn = new StandIn();
        // Port 0 has the operating system pick a free port.
        standIn.UseKestrel(0);
        standIn.StartServer();
        // The bound address is read back from Kestrel, and the trailing slash is trimmed so
        // callers can append paths such as "/api/".
        standIn.BaseUrl = standIn.Services.GetRequiredService<IServer>().Features
            .Get<IServerAddressesFeature>().Addresses.First().Replace("127.0.0.1", "localhost").TrimEnd('/');
        return standIn;
    }

    public FenvoRa.Api.Data.Store Store => Services.GetRequiredService<FenvoRa.Api.Data.Store>();
}
