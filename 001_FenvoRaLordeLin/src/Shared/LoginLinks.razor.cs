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

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<AuthorizeView>(0);
            __builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)((context) => (__builder2) => {
                string avatarUri = context.User.Claims
                    .FirstOrDefault(c => c.Type == "AvatarUri")?.Value;
                string editMyTenantHref = "/account/editMyTenant/" + NavigationManager.GetSubDomain();

                __builder2.OpenComponent<MudMenu>(2);
                __builder2.AddComponentParameter(3, "AnchorOrigin", Origin.BottomLeft);
                __builder2.AddComponentParameter(4, "Dense", true);
                __builder2.AddComponentParameter(5, "Class", "mt-1 ml-4");
                __builder2.AddAttribute(6, "ActivatorContent", (RenderFragment)((__builder3) => {
                    if (!string.IsNullOrWhiteSpace(avatarUri))
                    {
                        __builder3.OpenComponent<MudAvatar>(7);
                        __builder3.AddAttribute(8, "ChildContent", (RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<MudImage>(9);
                            __builder4.AddComponentParameter(10, "Src", avatarUri);
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    else
                    {
                        __builder3.OpenComponent<MudAvatar>(11);
                        __builder3.AddAttribute(12, "ChildContent", (RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<MudImage>(13);
                            __builder4.AddComponentParameter(14, "Src", "/user.png");
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                }
                ));
                __builder2.AddAttribute(15, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<PersonCard>(16);
                    __builder3.AddComponentParameter(17, "FullName", context.User.Claims.FirstOrDefault(c => c.Type == "FullName")?.Value);
                    __builder3.AddComponentParameter(18, "AvatarUri", avatarUri);
                    __builder3.AddComponentParameter(19, "JobTitle", context.User.Claims.FirstOrDefault(c => c.Type == "JobTitle")?.Value);
                    __builder3.AddComponentParameter(20, "Class", "mt-n2");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(21, "\n                ");
                    __builder3.OpenComponent<MudDivider>(22);
                    __builder3.AddComponentParameter(23, "Class", "mb-2");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(24, "\n                ");
                    __builder3.OpenComponent<MudListItem<string>>(25);
                    __builder3.AddComponentParameter(26, "Text", Resource.Account);
                    __builder3.AddComponentParameter(27, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 6c1.1 0 2 .9 2 2s-.9 2-2 2-2-.9-2-2 .9-2 2-2m0 10c2.7 0 5.8 1.29 6 2H6c.23-.72 3.31-2 6-2m0-12C9.79 4 8 5.79 8 8s1.79 4 4 4 4-1.79 4-4-1.79-4-4-4zm0 10c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>");
                    __builder3.AddComponentParameter(28, "Href", "/account/manage/index");
                    __builder3.CloseComponent();
                    if (context.User.HasClaim(c => c.Type == "TenantMode" &&
                             c.Value.ToLower() == ("MultiTenant".ToLower())))
                    {
                        if (context.User.HasClaim(c => c.Type == "IsSuperAdmin" &&
                                c.Value.ToLower() == (bool.TrueString.ToLower())))
                        {
                            if (!context.User.HasClaim(c => c.Type == "IsHostUser" &&
                                c.Value.ToLower() == (bool.TrueString.ToLower())))
                            {
                                __builder3.OpenComponent<MudListItem<string>>(29);
                                __builder3.AddComponentParameter(30, "Text", Resource.My_Tenant);
                                __builder3.AddComponentParameter(31, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16 6V4c0-1.11-.89-2-2-2h-4c-1.11 0-2 .89-2 2v2H2v13c0 1.11.89 2 2 2h16c1.11 0 2-.89 2-2V6h-6zm-6-2h4v2h-4V4zm10 15H4V8h16v11zM9 18l7.5-5L9 9z\"/>");
                                __builder3.AddComponentParameter(32, "Href", editMyTenantHref);
                                __builder3.CloseComponent();
                            }
                        }
                    }
                    __builder3.OpenComponent<MudListItem<string>>(33);
                    __builder3.AddComponentParameter(34, "Text", Resource.Logout);
                    __builder3.AddComponentParameter(35, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M11,7L9.6,8.4l2.6,2.6H2v2h10.2l-2.6,2.6L11,17l5-5L11,7z M20,19h-8v2h8c1.1,0,2-0.9,2-2V5c0-1.1-0.9-2-2-2h-8v2h8V19z\"/></g>");
                    __builder3.AddComponentParameter(36, "Href", "/account/Logout");
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(37, "\n\n");
            __builder.OpenComponent<AuthorizeView>(38);
            __builder.AddAttribute(39, "NotAuthorized", (RenderFragment<AuthenticationState>)((context) => (__builder2) => {
                __builder2.OpenComponent<MudChip<string>>(40);
                __builder2.AddComponentParameter(41, "Href", "/account/login");
                __builder2.AddComponentParameter(42, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M11,7L9.6,8.4l2.6,2.6H2v2h10.2l-2.6,2.6L11,17l5-5L11,7z M20,19h-8v2h8c1.1,0,2-0.9,2-2V5c0-1.1-0.9-2-2-2h-8v2h8V19z\"/></g>");
                __builder2.AddComponentParameter(43, "Color", Color.Primary);
                __builder2.AddAttribute(44, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.AddContent(45, Resource.Login);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(46, "\n            ");
                __builder2.OpenComponent<MudChip<string>>(47);
                __builder2.AddComponentParameter(48, "Href", "/account/register");
                __builder2.AddComponentParameter(49, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm-9-2V7H4v3H1v2h3v3h2v-3h3v-2H6zm9 4c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>");
                __builder2.AddComponentParameter(50, "Color", Color.Primary);
                __builder2.AddAttribute(51, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.AddContent(52, Resource.Register);
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
