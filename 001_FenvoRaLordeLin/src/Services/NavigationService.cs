/*
 * The navigation service the mobile buttons inject; it has no members.
 */
namespace FenvoRa.LordeLin.Services;

public class NavigationService : INavigationService
{
}
