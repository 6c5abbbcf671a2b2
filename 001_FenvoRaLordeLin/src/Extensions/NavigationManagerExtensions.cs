/*
 * The tenant's subdomain is the first label of a host with more labels than its domain
 * ("acme.example.com", "acme.localhost"); a bare host has none and gives "".
 */
namespace FenvoRa.LordeLin.Extensions;

public static class NavigationManagerExtensions
{
    public static string GetSubDomain(this NavigationManager navigationManager)
    {
        var labels = new Uri(navigationManager.BaseUri).Host.Split('.');
        var domainLabels = labels[^1] == "localhost" ? 1 : 2;
        return labels.Length > domainLabels ? labels[0] : string.Empty;
    }
}
