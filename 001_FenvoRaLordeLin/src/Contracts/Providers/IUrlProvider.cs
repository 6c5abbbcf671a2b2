/*
 * The addresses the client talks to, read from the settings.
 */
namespace FenvoRa.LordeLin.Contracts.Providers;

public interface IUrlProvider
{
    string BaseClientUrl { get; }

    string BaseTenantClientUrl { get; }

    string LoginRedirectRelativePath { get; }

    /// <summary>
    /// Ends with "/".
    /// </summary>
    string BaseApiUrl { get; }

    string BaseHubApiUrl { get; }
}
