/*
 * Reads the client's addresses from the "Urls" section of the settings.
 */
using FenvoRa.LordeLin.Contracts.Providers;
using Microsoft.Extensions.Configuration;

namespace FenvoRa.LordeLin.Providers;

public class UrlProvider : IUrlProvider
{
    private readonly IConfigurationSection _urls;

    public UrlProvider(IConfiguration configuration) => _urls = configuration.GetSection("Urls");

    public string BaseClientUrl => _urls["BaseClientUrl"];

    public string BaseTenantClientUrl => _urls["BaseTenantClientUrl"];

    public string LoginRedirectRelativePath => _urls["LoginRedirectRelativePath"];

    /// <summary>
    /// Trimming and then adding back one slash normalizes the setting: "x", "x/" and "x//" all
    /// become "x/". A missing key gives null, and TrimEnd then throws.
    /// </summary>
    public string BaseApiUrl => _urls["BaseApiUrl"].TrimEnd('/') + "/";

    /// <summary>
    /// Unlike BaseApiUrl, this strips every trailing slash and adds none, so "x/" becomes "x".
    /// </summary>
    public string BaseHubApiUrl => _urls["BaseHubApiUrl"].TrimEnd('/');
}
