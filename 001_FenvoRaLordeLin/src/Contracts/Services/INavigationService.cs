/*
 * Navigation service the mobile buttons inject; they use none of its members.
 */
namespace FenvoRa.LordeLin.Contracts.Services;

public interface INavigationService
{
}
