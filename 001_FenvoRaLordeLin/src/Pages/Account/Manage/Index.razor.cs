/*
 * Restricts this page to authorized users and, on initialization, replaces the shared breadcrumb
 * trail with Home followed by My Account.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Services;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

[Authorize]
[Route("/account/manage/index")]
public partial class Index : ComponentBase
{
    /// <summary>
    /// Blazor injects this before OnInitialized runs, so it is already set when the breadcrumbs are
    /// written.
    /// </summary>
    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; } = default!;

    protected override void OnInitialized()
    {
        BreadcrumbService.SetBreadcrumbItems([
            new(Resource.Home, "/"),
            new(Resource.My_Account, "#", true)
        ]);
    }
}
