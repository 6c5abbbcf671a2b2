/*
 * Renders the account area of a toolbar using two AuthorizeView components. The first defines only
 * Authorized content and the second only NotAuthorized content, so once the authentication state
 * is known, a user sees either an avatar menu or the login and register chips. The avatar menu is
 * built from the user's claims: AvatarUri sets the picture, FullName and JobTitle fill a person
 * card, and the TenantMode, IsSuperAdmin and IsHostUser claims decide whether a "My Tenant" link
 * appears. Every menu entry is a plain link, so navigation is handled by the router and not by
 * handlers in this component.
 */
using System.Linq;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class LoginLinks : ComponentBase
    {
        [Inject] private NavigationManager NavigationManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AuthorizeView>(0);
            // This fragment runs on each authorized render, and the avatar URI and tenant link are
            // computed once per render and shared by the activator and the menu body.
            builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)((context) => (authorized) => {
                string avatarUri = context.User.Claims
                    .FirstOrDefault(c => c.Type == "AvatarUri")?.Value;
                // The link ends with whatever GetSubDomain returns for the current address. It is
                // built on every render even when the user does not qualify for the "My Tenant"
                // item.
                string editMyTenantHref = "/account/editMyTenant/" + NavigationManager.GetSubDomain();

                authorized.OpenComponent<MudMenu>(2);
                authorized.AddComponentParameter(3, "AnchorOrigin", Origin.BottomLeft);
                authorized.AddComponentParameter(4, "Dense", true);
                authorized.AddComponentParameter(5, "Class", "mt-1 ml-4");
                authorized.AddAttribute(6, "ActivatorContent", (RenderFragment)((activator) => {
                    // A missing claim gives null through ?.Value, and a null, empty or whitespace
                    // value falls back to the bundled /user.png image.
                    if (!string.IsNullOrWhiteSpace(avatarUri))
                    {
                        activator.OpenComponent<MudAvatar>(7);
                        activator.AddAttribute(8, "ChildContent", (RenderFragment)((avatar) => {
                            avatar.OpenComponent<MudImage>(9);
                            avatar.AddComponentParameter(10, "Src", avatarUri);
                            avatar.CloseComponent();
                        }
                        ));
                        activator.CloseComponent();
                    }
                    else
                    {
                        activator.OpenComponent<MudAvatar>(11);
                        activator.AddAttribute(12, "ChildContent", (RenderFragment)((avatar) => {
                            avatar.OpenComponent<MudImage>(13);
                            avatar.AddComponentParameter(14, "Src", "/user.png");
                            avatar.CloseComponent();
                        }
                        ));
                        activator.CloseComponent();
                    }
                }
                ));
                authorized.AddAttribute(15, "ChildContent", (RenderFragment)((menu) => {
                    menu.OpenComponent<PersonCard>(16);
                    // A missing FullName or JobTitle claim is passed on as null.
                    menu.AddComponentParameter(17, "FullName", context.User.Claims.FirstOrDefault(c => c.Type == "FullName")?.Value);
                    // PersonCard receives the raw claim value, which may be null, not the
                    // /user.png fallback used by the activator.
                    menu.AddComponentParameter(18, "AvatarUri", avatarUri);
                    menu.AddComponentParameter(19, "JobTitle", context.User.Claims.FirstOrDefault(c => c.Type == "JobTitle")?.Value);
                    menu.AddComponentParameter(20, "Class", "mt-n2");
                    menu.CloseComponent();
                    menu.AddMarkupContent(21, "\n                ");
                    menu.OpenComponent<MudDivider>(22);
                    menu.AddComponentParameter(23, "Class", "mb-2");
                    menu.CloseComponent();
                    menu.AddMarkupContent(24, "\n                ");
                    menu.OpenComponent<MudListItem<string>>(25);
                    menu.AddComponentParameter(26, "Text", Resource.Account);
                    menu.AddComponentParameter(27, "Icon", Icons.Material.Outlined.Person);
                    menu.AddComponentParameter(28, "Href", "/account/manage/index");
                    menu.CloseComponent();
                    // "My Tenant" appears only when all three checks pass. TenantMode must equal
                    // MultiTenant ignoring case, some IsSuperAdmin claim must read "true" in any
                    // case, and no IsHostUser claim may read "true". For example, a super admin
                    // with IsHostUser=False sees it; the same user with IsHostUser=True does not.
                    if (context.User.HasClaim(c => c.Type == "TenantMode" &&
                             c.Value.ToLower() == ("MultiTenant".ToLower())))
                    {
                        if (context.User.HasClaim(c => c.Type == "IsSuperAdmin" &&
                                c.Value.ToLower() == (bool.TrueString.ToLower())))
                        {
                            // A user with no IsHostUser claim, or with any value other than
                            // "true", counts as a non-host user here.
                            if (!context.User.HasClaim(c => c.Type == "IsHostUser" &&
                                c.Value.ToLower() == (bool.TrueString.ToLower())))
                            {
                                menu.OpenComponent<MudListItem<string>>(29);
                                menu.AddComponentParameter(30, "Text", Resource.My_Tenant);
                                menu.AddComponentParameter(31, "Icon", Icons.Material.Outlined.Shop);
                                menu.AddComponentParameter(32, "Href", editMyTenantHref);
                                menu.CloseComponent();
                            }
                        }
                    }
                    menu.OpenComponent<MudListItem<string>>(33);
                    menu.AddComponentParameter(34, "Text", Resource.Logout);
                    menu.AddComponentParameter(35, "Icon", Icons.Material.Filled.Login);
                    menu.AddComponentParameter(36, "Href", "/account/Logout");
                    menu.CloseComponent();
                }
                ));
                authorized.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(37, "\n\n");
            builder.OpenComponent<AuthorizeView>(38);
            // This view defines only NotAuthorized content, so signed-in users get nothing from
            // it. During authorization neither view shows anything, because no Authorizing content
            // is given.
            builder.AddAttribute(39, "NotAuthorized", (RenderFragment<AuthenticationState>)((context) => (notAuthorized) => {
                notAuthorized.OpenComponent<MudChip<string>>(40);
                // Setting Href makes the chip act as a link, so no click handler is needed.
                notAuthorized.AddComponentParameter(41, "Href", "/account/login");
                notAuthorized.AddComponentParameter(42, "Icon", Icons.Material.Filled.Login);
                notAuthorized.AddComponentParameter(43, "Color", Color.Primary);
                notAuthorized.AddAttribute(44, "ChildContent", (RenderFragment)((chip) => {
                    chip.AddContent(45, Resource.Login);
                }
                ));
                notAuthorized.CloseComponent();
                notAuthorized.AddMarkupContent(46, "\n            ");
                notAuthorized.OpenComponent<MudChip<string>>(47);
                notAuthorized.AddComponentParameter(48, "Href", "/account/register");
                notAuthorized.AddComponentParameter(49, "Icon", Icons.Material.Filled.PersonAdd);
                notAuthorized.AddComponentParameter(50, "Color", Color.Primary);
                notAuthorized.AddAttribute(51, "ChildContent", (RenderFragment)((chip) => {
                    chip.AddContent(52, Resource.Register);
                }
                ));
                notAuthorized.CloseComponent();
            }
            ));
            builder.CloseComponent();
        }
    }
}
