/*
 * My Tenant: a super admin of a tenant edits its name. The route names the tenant (the
 * subdomain the account menu's link carries); the form validates with TenantForEditValidator
 * before it is saved.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Features.Tenants.Commands.UpdateTenant;
using FenvoRa.LordeLin.Features.Tenants.Queries.GetTenantForEdit;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Authorization;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

[Authorize]
public partial class EditMyTenant
{
    /// <summary>
    /// Route value naming the tenant. It is sent as the Id of the edit query.
    /// </summary>
    [Parameter]
    public string Name { get; set; }

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; } = null!;

    [Inject]
    private ITenantsClient TenantsClient { get; set; } = null!;

    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    /// <summary>
    /// Null until the load succeeds, and it stays null if the load fails.
    /// </summary>
    private TenantForEdit TenantForEdit { get; set; }

    /// <summary>
    /// Sets the breadcrumbs first, then loads the tenant named by the route. A failed load shows
    /// the errors and leaves TenantForEdit null.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems([
            new(Resource.Home, "/"),
            new(Resource.My_Tenant, "#", true)
        ]);

        var response = await TenantsClient.GetTenantForEdit(new GetTenantForEditQuery { Id = Name });
        if (response.IsSuccessStatusCode)
            TenantForEdit = response.Payload;
        else
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
    }

    private async Task UpdateTenant()
    {
        // Sends the ConcurrencyStamp read at load time back unchanged with the edited name. The Id
        // also comes from the loaded tenant, not from the route.
        var response = await TenantsClient.UpdateTenant(new UpdateTenantCommand
        {
            Id = TenantForEdit.Id,
            Name = TenantForEdit.Name,
            ConcurrencyStamp = TenantForEdit.ConcurrencyStamp
        });
        if (response.IsSuccessStatusCode)
        {
            Snackbar.Add(response.Payload, Severity.Success);
        }
        else
        {
            // Validation errors are placed beside the matching fields. Every error also goes to
            // the snackbar, including errors whose Name matches no field on the form.
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
