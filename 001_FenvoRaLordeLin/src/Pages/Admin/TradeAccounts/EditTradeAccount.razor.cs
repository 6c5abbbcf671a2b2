/*
 * Code-behind for a Blazor page that edits one trade account. On initialization it sets the
 * breadcrumb trail and loads the account named by the route into TradeAccountForEditVm, the single
 * model the form edits. The user and broker server lookup dialogs write their picks into that same
 * model. SubmitForm asks for confirmation, copies the model's fields into an update command and
 * sends it. On success it returns to the accounts list; on failure it shows the returned errors on
 * the form and in snackbars.
 */
using FenvoRa.AppResources;
using FenvoRa.Application.Shared;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Extensions;
using FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccountForEdit;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.UpdateTradeAccount;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Pages.Admin.BrokerServers;
using FenvoRa.LordeLin.Pages.Identity.Users;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared.Dialogs;
using FenvoRa.LordeLin.Theme;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;
using static FenvoRa.LordeLin.Models.Enums;

namespace FenvoRa.LordeLin.Pages.Admin.TradeAccounts;

[Route("/admin/EditTradeAccount/{tradeAccountId}")]
public partial class EditTradeAccount
{
    [CascadingParameter(Name = "Pallete")] public INormevexPallete CurrentPallete { get; set; }
    [Parameter] public string TradeAccountId { get; set; }
    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
    [Inject] private ITradeAccountsClient TradeAccountsClient { get; set; }

    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    private UpdateTradeAccountCommand UpdateTradeAccountCommand { get; set; }
    /// <summary>
    /// Passed to the users lookup as the current selection, so it starts as an empty item rather
    /// than null; it is replaced by whatever the dialog returns.
    /// </summary>
    private UserItem UserItem { get; set; } = new UserItem();
    private BrokerServerItem BrokerServerItem { get; set; } = new BrokerServerItem();

    /// <summary>
    /// Starts as an empty response so the form can render while the load below is still awaited; it
    /// also stays empty if that load fails.
    /// </summary>
    private GetTradeAccountForEditResponse TradeAccountForEditVm { get; set; } = new GetTradeAccountForEditResponse();

    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem> {
            new BreadcrumbItem(Resource.Home, href: "/", disabled: false),
            new BreadcrumbItem(Resource.Proof_of_Concepts, href: "#", disabled: true),
            new BreadcrumbItem("Trade Accounts", href: "/admin/accounts"),
            new BreadcrumbItem("Edit Trade Account", href: "#", disabled: true)
        });

        // TradeAccountId comes from the route segment in the page's route attribute.
        var response = await TradeAccountsClient.GetTradeAccount(new GetTradeAccountForEditQuery() { Id = TradeAccountId });

        if (response.IsSuccessStatusCode)
        {
            TradeAccountForEditVm = response.Payload;
        }
        else
        {
            // On failure the model is left as it was, so the form shows empty fields.
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }

    private async Task ShowUsersLookup()
    {
        var dialogParameters = new DialogParameters {
            { "SelectedUser", UserItem }
        };

        var dialogOptions = new DialogOptions
        {
            CloseButton = true,
            MaxWidth = MaxWidth.Large
        };

        var dialog = await DialogService.ShowAsync<UsersLookupDialog>("Assign Users", dialogParameters, dialogOptions);
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            // Data is cast without a check, so the dialog must close with a UserItem when it is
            // not cancelled.
            UserItem = (UserItem)result.Data;
            // The id is what gets submitted; the user name is only copied so the form can display
            // the new choice.
            TradeAccountForEditVm.UserId = UserItem.Id;
            TradeAccountForEditVm.UserName = UserItem.UserName;
        }
    }

    private async Task ShowBrokerServersLookup()
    {
        var dialogParameters = new DialogParameters {
            { "SelectedBrokerServer", BrokerServerItem }
        };

        var dialogOptions = new DialogOptions
        {
            CloseButton = true,
            MaxWidth = MaxWidth.Large
        };

        var dialog = await DialogService.ShowAsync<BrokerServersLookupDialog>("Assign BrokerServers", dialogParameters, dialogOptions);
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            BrokerServerItem = (BrokerServerItem)result.Data;
            // The model holds the broker id as a string, so the selected server's Id is converted
            // with ToString.
            TradeAccountForEditVm.BrokerId = BrokerServerItem.Id.ToString();
            TradeAccountForEditVm.BrokerServerName = BrokerServerItem.Title;
        }
    }

    private async Task SubmitForm()
    {
        // Nothing is sent unless the confirmation dialog is closed without cancelling.
        var dialog = await DialogService.ShowAsync<SaveConfirmationDialog>(Resource.Confirm);
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            // Only these five fields are sent; UserName and BrokerServerName are display-only.
            // ConcurrencyStamp is passed back exactly as it was loaded.
            UpdateTradeAccountCommand = new UpdateTradeAccountCommand()
            {
                Id = TradeAccountForEditVm.Id,
                UserId = TradeAccountForEditVm.UserId,
                BrokerId = TradeAccountForEditVm.BrokerId,
                Number = TradeAccountForEditVm.Number,
                ConcurrencyStamp = TradeAccountForEditVm.ConcurrencyStamp
            };

            var response = await TradeAccountsClient.UpdateTradeAccount(UpdateTradeAccountCommand);

            if (response.IsSuccessStatusCode)
            {
                // The success payload is used directly as the snackbar message text.
                Snackbar.Add(response.Payload, Severity.Success);
                NavigationManager.NavigateTo("admin/accounts");
            }
            else
            {
                // The same error response is shown twice: once against the form's fields and once
                // as snackbar messages.
                EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            }
        }
    }
}
