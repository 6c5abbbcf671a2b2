/*
 * Shows an admin table of KYC verification records, fetched page by page from the server, and lets
 * an administrator view, approve or reject each one. The MudTable calls ServerReload whenever it
 * needs data. That method copies paging, sorting, search text and the status filter into the
 * shared input object, calls the verification client and keeps the returned page in
 * GetKycVerificationsResponse. The toolbar's status select and search box update
 * verificationStatus or SearchString and then ask the captured Table to reload, so ServerReload
 * reads the new value. Row buttons open dialogs, and a successful approve or reject call reloads
 * the table. The render tree is built in code, so its sequence numbers are written by hand.
 */
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KycVerifications;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Pages.Admin.KYCSettings;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared.Dialogs;
using FenvoRa.Domain.Shared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.Administration;

[Route("/pending-verifications")]
public class PendingVerifications : ComponentBase
{
    /// <summary>
    /// Icon names used by the search field and the row action buttons.
    /// </summary>
    private const string SearchIcon = Icons.Material.Filled.Search;
    private const string ViewIcon = Icons.Material.Filled.Visibility;
    private const string ApproveIcon = Icons.Material.Filled.ThumbUp;
    private const string RejectIcon = Icons.Material.Filled.ThumbDown;

    /// <summary>
    /// One request object is reused for every reload; ServerReload overwrites each field it sends,
    /// so no value from an earlier request survives.
    /// </summary>
    private GetAllRecordInput input { get; } = new();

    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IApplicantsClient ApplicantsClient { get; set; }
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private IKYCSettingsClient KYCSettingsClient { get; set; }
    [Inject] private IKycVerificationClient KycVerificationClient { get; set; }

    private MudTable<KycVerificationDto> Table { get; set; }
    /// <summary>
    /// Starts as an empty list, not null, so the search guard and the View lookup have an object to
    /// read before the first load finishes.
    /// </summary>
    private PagedList<KycVerificationDto> GetKycVerificationsResponse { get; set; } = new();
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }
    /// <summary>
    /// Set by the search box and copied into input.SearchText on each reload, so a new search only
    /// takes effect through ServerReload.
    /// </summary>
    private string SearchString { get; set; }
    /// <summary>
    /// Drives both the status select's shown value and the status sent to the server. It must match
    /// one of the four strings offered in BuildToolBar, or ServerReload falls through to the
    /// default case.
    /// </summary>
    private string verificationStatus { get; set; } = "Recently Submitted";
    
    
    /// <summary>
    /// Only sets the breadcrumbs. Loading the first page is left to the MudTable, which calls its
    /// ServerData delegate by itself.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new() 
        { 
            new BreadcrumbItem(Resource.Home, href: "/"), 
            new BreadcrumbItem("User Management", href: "#", disabled: true), 
            new BreadcrumbItem("KYC Verifications", href: "#", disabled: true)
        });
    }

    private async Task EditKYCSettingDialog(KycVerificationDto KycVerificationDto)
    {
        DialogParameters parameters = new();
        parameters.Add("KYCSettingId", KycVerificationDto.Id);
        await DialogService.ShowAsync<EditKYCSettingDialog>("Edit KYC Settings", parameters);
    }
    
    
    /// <summary>
    /// Called by MudTable as its ServerData delegate each time the page, page size, sort or an
    /// explicit reload changes what the table needs.
    /// </summary>
    private async Task<TableData<KycVerificationDto>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
        input.SearchText = SearchString;
        // MudTable pages are zero-based, but the request is one-based. Table page 0 becomes
        // PageNumber 1.
        input.PageNumber = state.Page + 1;
        input.RowsPerPage = state.PageSize;
        // Combines the label and the enum name. For example, the Name column sorted ascending
        // sends "Name Ascending". An unsorted table sends an empty string.
        input.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";
        // Turns the select's display text into the numeric status filter. "All" and any unknown
        // text both send 0.
        input.Status = verificationStatus switch
        {
            "Recently Submitted" => (int)Domain.Shared.Enums.KycStatus.Pending,
            "Approved" => (int)Domain.Shared.Enums.KycStatus.Approved,
            "Rejected" => (int)Domain.Shared.Enums.KycStatus.Rejected,
            "All" => 0,
            _ => 0 
        };

        ApiResponseWrapper<PagedList<KycVerificationDto>> response = await KycVerificationClient.GetKycVerifications(input);
        if (response.IsSuccessStatusCode)
        {
            // Only a successful call replaces the stored page. After a failure, the previous page
            // stays in GetKycVerificationsResponse while the table is shown empty.
            GetKycVerificationsResponse = response.Payload;
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            // On failure the errors are shown and an empty TableData with default values is
            // returned, so the table renders no rows.
            return new TableData<KycVerificationDto>();
        }
        // A null payload gives a total of 0 and an empty item list instead of a null reference
        // inside the table.
        return new TableData<KycVerificationDto>() { TotalItems = GetKycVerificationsResponse?.TotalRows ?? 0, Items = GetKycVerificationsResponse?.Items ?? new List<KycVerificationDto>() };
    }
    
    /// <summary>
    /// Runs on every keystroke, because the search field is Immediate. Each call triggers a server
    /// round trip.
    /// </summary>
    private void FilterKycVerifications(string searchString)
    {
        // The field starts as an empty list, so this only returns early after a successful
        // response carried a null payload. In that case the typed text is not stored.
        if (GetKycVerificationsResponse == null)
        {
            return;
        }
        SearchString = searchString;
        // Table is only assigned by the reference capture after the first render. This call, and
        // the other reloads, rely on the table having been rendered.
        Table.ReloadServerData();
    }
    
    private async Task OnClickView(string Id)
    { 
        // Looks only in the currently loaded page. It compares the record's Id as a string with
        // the string passed from the row button.
        var kycVerification = GetKycVerificationsResponse.Items.FirstOrDefault(x => x.Id.ToString() == Id);
        DialogParameters parameters = new();
        parameters.Add("Id", Id);
        parameters.Add("KycData", kycVerification.KycData); 
        await DialogService.ShowAsync<ViewKycImageDialog>("View KYC Image", parameters);
    }
    
    private async Task OnClickApprove(string id)
    { 
        DialogParameters parameters = new();
        parameters.Add("ContentText", "Are you sure you want to approve this KYC?");
        parameters.Add("ButtonText", "Approve");
        
        var dialog = await DialogService.ShowAsync<GenericDialog>("Approve KYC", parameters);
        // Waits for the user to close the confirmation dialog. Nothing is sent unless the dialog
        // was confirmed.
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            var response = await KycVerificationClient.ApproveKyc(id);
            if (response.IsSuccessStatusCode)
            {
                // The response payload is shown as the success message, and the reload brings the
                // table in line with the server after the status change.
                Snackbar.Add(response.Payload, Severity.Success);
                Table.ReloadServerData();
            }
            else
            {
                // A failed call leaves the table as it was and only shows the errors.
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse); 
            }
        }
    }
    
    private async Task OnClickReject(string id)
    { 
        DialogParameters parameters = new();
        parameters.Add("ContentText", "Are you sure you want to reject this KYC?");
        parameters.Add("ButtonText", "Disapprove");
        
        var dialog = await DialogService.ShowAsync<GenericDialog>("Reject KYC", parameters);
        // Same confirm-then-call flow as OnClickApprove, using the reject endpoint.
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            var response = await KycVerificationClient.RejectKyc(id);
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add(response.Payload, Severity.Success);
                Table.ReloadServerData();
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse); 
            }

            Table.ReloadServerData();
        }
    }
    
    /// <summary>
    /// Stores the new status before reloading, so ServerReload maps the newly chosen text. The
    /// select's Value is bound to the same field, so the next render shows the choice.
    /// </summary>
    private Task HandleStatusChange(string status)
    {
        verificationStatus = status;
        Table.ReloadServerData();
        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<KycVerificationDto>>(0);
        // Hands the table its data source. Paging, sorting and reloads all arrive in ServerReload
        // through this delegate.
        builder.AddAttribute(1, "ServerData", new Func<TableState, CancellationToken, Task<TableData<KycVerificationDto>>>(ServerReload));
        builder.AddAttribute(2, "Striped", true);
        builder.AddAttribute(3, "Dense", true);
        builder.AddAttribute(4, "Hover", true);
        builder.AddAttribute(5, "FixedHeader", true);
        builder.AddAttribute(6, "FixedFooter", true);
        builder.AddAttribute(7, "RowClass", "cursor-pointer");
        builder.AddAttribute(8, "ToolBarContent", (RenderFragment)BuildToolBar);
        builder.AddAttribute(9, "HeaderContent", (RenderFragment)BuildHeader);
        // Each row's fragment receives that row's DTO as context and passes it to BuildRow.
        builder.AddAttribute(10, "RowTemplate", (RenderFragment<KycVerificationDto>)(context => rowBuilder => BuildRow(rowBuilder, context)));
        builder.AddAttribute(11, "PagerContent", (RenderFragment)(pagerBuilder =>
        {
            pagerBuilder.OpenComponent<MudTablePager>(0);
            pagerBuilder.AddAttribute(1, "RowsPerPageString", Resource.Rows_Per_Page);
            pagerBuilder.CloseComponent();
        }));
        builder.AddAttribute(12, "FooterContent", (RenderFragment)(footerBuilder => { }));
        // Captures the rendered MudTable into Table, so the handlers can call ReloadServerData on
        // it.
        builder.AddComponentReferenceCapture(13, value => Table = (MudTable<KycVerificationDto>)value);
        builder.CloseComponent();
    }

    private void BuildToolBar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            gridBuilder.OpenComponent<MudItem>(0);
            gridBuilder.AddAttribute(1, "xs", 4);
            gridBuilder.AddAttribute(2, "md", 4);
            gridBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                // The select's value and its change handler both point at verificationStatus,
                // through HandleStatusChange.
                itemBuilder.OpenComponent<MudSelect<string>>(0);
                itemBuilder.AddAttribute(1, "Label", "Status");
                itemBuilder.AddAttribute(2, "Value", verificationStatus);
                itemBuilder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleStatusChange));
                itemBuilder.AddAttribute(4, "class", "pa-3");
                itemBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(selectBuilder =>
                {
                    // BuildStatusItem uses sequence and sequence + 1, so the callers step by two
                    // to keep the numbers apart. "Approved" at 2 takes 2 for the item and 3 for
                    // its Value.
                    BuildStatusItem(selectBuilder, 0, "Recently Submitted");
                    BuildStatusItem(selectBuilder, 2, "Approved");
                    BuildStatusItem(selectBuilder, 4, "Rejected");
                    BuildStatusItem(selectBuilder, 6, "All");
                }));
                itemBuilder.CloseComponent();
            }));
            gridBuilder.CloseComponent();

            gridBuilder.OpenComponent<MudItem>(4);
            gridBuilder.AddAttribute(5, "xs", 8);
            gridBuilder.AddAttribute(6, "md", 8);
            gridBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(0);
                itemBuilder.AddAttribute(1, "Immediate", true);
                // Each change goes to FilterKycVerifications, which stores the text and reloads
                // from the server. No filtering happens on the client.
                itemBuilder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterKycVerifications));
                itemBuilder.AddAttribute(3, "Placeholder", Resource.Search);
                itemBuilder.AddAttribute(4, "Adornment", Adornment.Start);
                itemBuilder.AddAttribute(5, "AdornmentIcon", SearchIcon);
                itemBuilder.AddAttribute(6, "IconSize", Size.Small);
                itemBuilder.AddAttribute(7, "Class", "mt-1");
                itemBuilder.CloseComponent();
            }));
            gridBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds one option to the status select. It uses two sequence numbers, starting at the one
    /// given.
    /// </summary>
    private static void BuildStatusItem(RenderTreeBuilder builder, int sequence, string value)
    {
        builder.OpenComponent<MudSelectItem<string>>(sequence);
        builder.AddAttribute(sequence + 1, "Value", value);
        builder.CloseComponent();
    }

    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<KycVerificationDto>>(0);
            // SortLabel strings are sent as the first word of input.SortBy, so each must be a name
            // the server can sort on.
            thBuilder.AddAttribute(1, "SortLabel", "Name");
            // Only the Name column has an initial direction, so the table starts sorted by Name
            // ascending.
            thBuilder.AddAttribute(2, "InitialDirection", SortDirection.Ascending);
            thBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, Resource.Username)));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<KycVerificationDto>>(0);
            thBuilder.AddAttribute(1, "SortLabel", "Email");
            thBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, Resource.Email)));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<KycVerificationDto>>(0);
            thBuilder.AddAttribute(1, "SortLabel", "Type");
            thBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, "Type")));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<KycVerificationDto>>(0);
            thBuilder.AddAttribute(1, "SortLabel", "Status");
            thBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, "Status")));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(8);
        builder.AddAttribute(9, "Class", "text-center");
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(thBuilder => thBuilder.AddContent(0, Resource.Actions)));
        builder.CloseComponent();
    }

    private void BuildRow(RenderTreeBuilder builder, KycVerificationDto context)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "DataLabel", "Name");
        // Both the user name and the email cells use the DataLabel "Name".
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(tdBuilder => tdBuilder.AddContent(0, context.UserName)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(3);
        builder.AddAttribute(4, "DataLabel", "Name");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(tdBuilder => tdBuilder.AddContent(0, context.Email)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(6);
        builder.AddAttribute(7, "DataLabel", "Type");
        // KycType is held as a number and cast to the enum, so the cell shows the enum member's
        // name.
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(tdBuilder => tdBuilder.AddContent(0, (KycType)context.KycType)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(9);
        builder.AddAttribute(10, "DataLabel", "IsActive");
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(tdBuilder =>
        {
            tdBuilder.OpenComponent<MudChip<string>>(0);
            // Only Approved gets the success colour; every other status uses the default colour.
            tdBuilder.AddAttribute(1, "Color", context.Status == (int)KycStatus.Approved ? Color.Success : Color.Default);
            // Status is cast from its number to KycStatus, so the chip shows the enum name.
            tdBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(chipBuilder => chipBuilder.AddContent(0, (KycStatus)context.Status)));
            tdBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(12);
        builder.AddAttribute(13, "Class", "text-center");
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(tdBuilder =>
        {
            tdBuilder.OpenComponent<MudTooltip>(0);
            tdBuilder.AddAttribute(1, "Text", "View");
            tdBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(tooltipBuilder =>
            {
                tooltipBuilder.OpenComponent<MudIconButton>(0);
                tooltipBuilder.AddAttribute(1, "Icon", ViewIcon);
                tooltipBuilder.AddAttribute(2, "Color", Color.Primary);
                tooltipBuilder.AddAttribute(3, "Size", Size.Small);
                // Each lambda captures this row's context, so the handler receives the Id of the
                // row whose button was clicked, as a string.
                tooltipBuilder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickView(context.Id.ToString())));
                tooltipBuilder.CloseComponent();

                tooltipBuilder.OpenComponent<MudIconButton>(5);
                tooltipBuilder.AddAttribute(6, "Icon", ApproveIcon);
                tooltipBuilder.AddAttribute(7, "Color", Color.Success);
                tooltipBuilder.AddAttribute(8, "Size", Size.Small);
                tooltipBuilder.AddAttribute(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickApprove(context.Id.ToString())));
                tooltipBuilder.CloseComponent();

                tooltipBuilder.OpenComponent<MudIconButton>(10);
                tooltipBuilder.AddAttribute(11, "Icon", RejectIcon);
                tooltipBuilder.AddAttribute(12, "Color", Color.Error);
                tooltipBuilder.AddAttribute(13, "Size", Size.Small);
                tooltipBuilder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickReject(context.Id.ToString())));
                tooltipBuilder.CloseComponent();
            }));
            tdBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

}
