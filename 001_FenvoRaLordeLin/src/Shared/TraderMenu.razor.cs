/*
 * The trader's drawer menu.
 */
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    /// <summary>
    /// Reuses NavMenu's rendering and changes only Links, giving six trader links.
    /// </summary>
    public class TraderMenu : NavMenu
    {
        /// <summary>
        /// Dashboard keeps "/", so NavMenu still matches it exactly, while the other links match by
        /// prefix.
        /// </summary>
        protected override (string Href, string Icon, string Text)[] Links =>
        [
            ("/", Icons.Material.Filled.Dashboard, "Dashboard"),
            ("/my/kycdocuments", Icons.Material.Filled.Badge, "KYC Documents"),
            ("/withdrawals", Icons.Material.Filled.Payments, "Withdrawals"),
            ("/my/profile", Icons.Material.Filled.Person, "My Profile"),
            ("/competitions", Icons.Material.Filled.EmojiEvents, "Competitions"),
            ("/download", Icons.Material.Filled.Download, "Download"),
        ];
    }
}
