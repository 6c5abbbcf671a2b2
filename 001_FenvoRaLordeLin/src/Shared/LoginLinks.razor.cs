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
            builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)((context) => (authorized) => {
                string avatarUri = context.User.Claims
                    .FirstOrDefault(c => c.Type == "AvatarUri")?.Value;
                string editMyTenantHref = "/account/editMyTenant/" + NavigationManager.GetSubDomain();

                authorized.OpenComponent<MudMenu>(2);
                authorized.AddComponentParameter(3, "AnchorOrigin", Origin.BottomLeft);
                authorized.AddComponentParameter(4, "Dense", true);
                authorized.AddComponentParameter(5, "Class", "mt-1 ml-4");
                authorized.AddAttribute(6, "ActivatorContent", (RenderFragment)((activator) => {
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
                    menu.AddComponentParameter(17, "FullName", context.User.Claims.FirstOrDefault(c => c.Type == "FullName")?.Value);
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
                    menu.AddComponentParameter(27, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 6c1.1 0 2 .9 2 2s-.9 2-2 2-2-.9-2-2 .9-2 2-2m0 10c2.7 0 5.8 1.29 6 2H6c.23-.72 3.31-2 6-2m0-12C9.79 4 8 5.79 8 8s1.79 4 4 4 4-1.79 4-4-1.79-4-4-4zm0 10c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>");
                    menu.AddComponentParameter(28, "Href", "/account/manage/index");
                    menu.CloseComponent();
                    if (context.User.HasClaim(c => c.Type == "TenantMode" &&
                             c.Value.ToLower() == ("MultiTenant".ToLower())))
                    {
                        if (context.User.HasClaim(c => c.Type == "IsSuperAdmin" &&
                                c.Value.ToLower() == (bool.TrueString.ToLower())))
                        {
                            if (!context.User.HasClaim(c => c.Type == "IsHostUser" &&
                                c.Value.ToLower() == (bool.TrueString.ToLower())))
                            {
                                menu.OpenComponent<MudListItem<string>>(29);
                                menu.AddComponentParameter(30, "Text", Resource.My_Tenant);
                                menu.AddComponentParameter(31, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16 6V4c0-1.11-.89-2-2-2h-4c-1.11 0-2 .89-2 2v2H2v13c0 1.11.89 2 2 2h16c1.11 0 2-.89 2-2V6h-6zm-6-2h4v2h-4V4zm10 15H4V8h16v11zM9 18l7.5-5L9 9z\"/>");
                                menu.AddComponentParameter(32, "Href", editMyTenantHref);
                                menu.CloseComponent();
                            }
                        }
                    }
                    menu.OpenComponent<MudListItem<string>>(33);
                    menu.AddComponentParameter(34, "Text", Resource.Logout);
                    menu.AddComponentParameter(35, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M11,7L9.6,8.4l2.6,2.6H2v2h10.2l-2.6,2.6L11,17l5-5L11,7z M20,19h-8v2h8c1.1,0,2-0.9,2-2V5c0-1.1-0.9-2-2-2h-8v2h8V19z\"/></g>");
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
            builder.AddAttribute(39, "NotAuthorized", (RenderFragment<AuthenticationState>)((context) => (notAuthorized) => {
                notAuthorized.OpenComponent<MudChip<string>>(40);
                notAuthorized.AddComponentParameter(41, "Href", "/account/login");
                notAuthorized.AddComponentParameter(42, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M11,7L9.6,8.4l2.6,2.6H2v2h10.2l-2.6,2.6L11,17l5-5L11,7z M20,19h-8v2h8c1.1,0,2-0.9,2-2V5c0-1.1-0.9-2-2-2h-8v2h8V19z\"/></g>");
                notAuthorized.AddComponentParameter(43, "Color", Color.Primary);
                notAuthorized.AddAttribute(44, "ChildContent", (RenderFragment)((chip) => {
                    chip.AddContent(45, Resource.Login);
                }
                ));
                notAuthorized.CloseComponent();
                notAuthorized.AddMarkupContent(46, "\n            ");
                notAuthorized.OpenComponent<MudChip<string>>(47);
                notAuthorized.AddComponentParameter(48, "Href", "/account/register");
                notAuthorized.AddComponentParameter(49, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm-9-2V7H4v3H1v2h3v3h2v-3h3v-2H6zm9 4c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>");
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
