/*
 * Shows one withdrawal request in a dialog and lets an admin approve or reject it. On
 * initialization it fetches the request by id, then loads the trade account list to find the entry
 * that matches the request's account. If the request fetch fails, it shows the errors and closes.
 * The UI is built in code as a grid of read-only fields, and the payment details are shown only on
 * demand. Approve or Reject writes that status onto the loaded request and sends it back, and the
 * dialog closes either way.
 */
using System.Linq.Expressions;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using FenvoRa.Domain.Shared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.Administration;

public class UpdateWithdrawalStatusDialog : ComponentBase
{
    /// <summary>
    /// The enclosing MudBlazor dialog cascades this instance, and every Close call below depends on
    /// it.
    /// </summary>
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }
    /// <summary>
    /// If this is null or whitespace, nothing is fetched and editCommand stays a new empty DTO, so
    /// every field renders blank.
    /// </summary>
    [Parameter]
    public string WithdrawalRequestId { get; set; }

    [Inject] private IAdminClient AdminClient { get; set; }
    [Inject] private IWithdrawalRequestClient WithdrawalClient { get; set; }
    [Inject] private ITradeAccountsClient TradeAccountsClient { get; set; }

    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }
    private CreateOrEditWithdrawalRequestDto editCommand { get; set; } = new();
    /// <summary>
    /// Used only for display in the disabled autocomplete. It stays null if the account list fails
    /// to load or no entry matches the request's TradeAccountId.
    /// </summary>
    private DropDownDTO selectedTraderAccount;
    private List<DropDownDTO> TraderAccounts;
    private decimal availableBalance;
    /// <summary>
    /// Accounts are loaded only after the request succeeds, because the matching step needs
    /// editCommand.TradeAccountId.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (!string.IsNullOrWhiteSpace(WithdrawalRequestId))
        {
            // Fetch the selected withdrawal request

            var response = await WithdrawalClient.GetWithdrawalRequest(WithdrawalRequestId);

            if (response.IsSuccessStatusCode)
            {
                // Replaces the empty initial DTO. SubmitForm later sends this same object back
                // with only Status overwritten.
                editCommand = response.Payload;

                await LoadAccounts();
            }
            else
            {
                // A missing request leaves nothing to act on, so the errors are shown and the
                // dialog closes at once.
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
                MudDialog.Close();
            }
        }
    }

    /// <summary>
    /// Unlike a failed request fetch, a failed account fetch only shows errors. The dialog stays
    /// open with TraderAccounts and selectedTraderAccount both null, and the selector simply shows
    /// empty text.
    /// </summary>
    public async Task LoadAccounts()
    {
        var tradeAccounts = await AdminClient.GetTradeAccountsForDropdown();

        if (tradeAccounts.IsSuccessStatusCode)
        {
            TraderAccounts = tradeAccounts.Payload;

            // If several entries share the GuidId, the first one wins. If none match, the result
            // is null.
            selectedTraderAccount = TraderAccounts.FirstOrDefault(x => x.GuidId == editCommand.TradeAccountId);

        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(tradeAccounts.ApiErrorResponse);
        }
    }

    /// <summary>
    /// The status arrives as the enum member name, for example "Approved". The whole DTO is sent,
    /// not just the status.
    /// </summary>
    private async Task SubmitForm(string status)
    {

        editCommand.Status = status;

        ApiResponseWrapper<string> result = await AdminClient.UpdateWithdrawalStatus(editCommand);
        if (!result.IsSuccessStatusCode)
        {
            // On failure the dialog closes without a result of true, so the admin must reopen it
            // to try again.
            SnackbarApiExceptionProvider.ShowErrors(result.ApiErrorResponse);
            MudDialog.Close();
        }
        else
        {
            // A result of true lets the caller tell a successful update apart from the other
            // closes.
            MudDialog.Close(DialogResult.Ok(true));
        }
    }

    private bool viewDetails = false;

    /// <summary>
    /// Returns a completed task so it can serve as an EventCallback handler. The re-render makes
    /// BuildGridContent add or drop the detail rows.
    /// </summary>
    private Task toggleDetails()
    {
        viewDetails = !viewDetails;

        StateHasChanged();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Sequence numbers restart at 0 inside each nested fragment because each lambda receives its
    /// own builder. They must stay constant per call site so Blazor can diff the tree.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<MudPaper>(0);
            dialogBuilder.AddAttribute(1, "Elevation", 0);
            dialogBuilder.AddAttribute(2, "Class", "mb-2");
            dialogBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                paperBuilder.OpenComponent<MudGrid>(0);
                paperBuilder.AddAttribute(1, "Spacing", 1);
                paperBuilder.AddAttribute(2, "ChildContent", (RenderFragment)BuildGridContent);
                paperBuilder.CloseComponent();
            }));
            dialogBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each item has a fixed sequence number: crypto rows use 4–5, bank rows 6–14 and the buttons
    /// 15–16. Rows that appear or vanish with viewDetails therefore never shift later items. An md
    /// of 12 spans the full width; the two buttons use 6 each so they sit side by side.
    /// </summary>
    private void BuildGridContent(RenderTreeBuilder builder)
    {
        RenderItem(builder, 0, 12, BuildAccountSelector, "bg-gray");

        RenderItem(builder, 1, 12, BuildRequestedAmountField);

        RenderItem(builder, 2, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Requested Date", editCommand.DateRequested));

        RenderItem(builder, 3, 12, BuildDetailsToggle);

        if (viewDetails)
        {
            // Any non-empty CryptoType selects the crypto rows. Otherwise all bank rows are shown,
            // even if their values are empty.
            if (!string.IsNullOrEmpty(editCommand.CryptoType))
            {
                RenderItem(builder, 4, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Crypto Type", editCommand.CryptoType));
                RenderItem(builder, 5, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Crypto Address", editCommand.CryptoAddress));
            }
            else
            {
                RenderItem(builder, 6, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank Name", editCommand.BankName));
                RenderItem(builder, 7, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank Address", editCommand.BankAddress));
                RenderItem(builder, 8, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank City", editCommand.BankCity));
                RenderItem(builder, 9, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank Country", editCommand.BankCountry));
                RenderItem(builder, 10, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank Account Number", editCommand.BankAccountNumber));
                RenderItem(builder, 11, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank Routing Number", editCommand.BankRoutingNumber));
                RenderItem(builder, 12, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank Swift Code", editCommand.BankSwiftCode));
                RenderItem(builder, 13, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank Iban", editCommand.BankIban));
                RenderItem(builder, 14, 12, itemBuilder => RenderReadOnlyTextField(itemBuilder, "Bank Account Name", editCommand.BankAccountName));
            }
        }

        RenderItem(builder, 15, 6, itemBuilder => RenderStatusButton(itemBuilder, Color.Success, WithdrawalRequestStatus.Approved, "Approve"));

        RenderItem(builder, 16, 6, itemBuilder => RenderStatusButton(itemBuilder, Color.Error, WithdrawalRequestStatus.Rejected, "Reject"));
    }

    /// <summary>
    /// OpenRegion gives each item its own sequence scope, so every item can reuse 0–3 internally.
    /// When cssClass is null, sequence 2 is skipped, which is allowed because sequences only need
    /// to increase.
    /// </summary>
    private static void RenderItem(RenderTreeBuilder builder, int sequence, int md, RenderFragment content, string cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "md", md);
        if (cssClass != null)
        {
            builder.AddAttribute(2, "Class", cssClass);
        }
        builder.AddAttribute(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void BuildAccountSelector(RenderTreeBuilder builder)
    {
        // Disabled, so the account cannot be changed here. It only displays the matched account's
        // text.
        builder.OpenComponent<MudAutocomplete<DropDownDTO>>(0);
        builder.AddAttribute(1, "Disabled", true);
        builder.AddAttribute(2, "CoerceValue", false);
        builder.AddAttribute(3, "ResetValueOnEmptyText", true);
        builder.AddAttribute(4, "Label", "Select Account");
        builder.AddAttribute(5, "Value", selectedTraderAccount);
        // Guards against both a null entry and null Text, so an unmatched account renders as empty
        // text.
        builder.AddAttribute(6, "ToStringFunc", new Func<DropDownDTO, string>(e => e == null ? "" : e.Text ?? ""));
        builder.AddAttribute(7, "Variant", Variant.Filled);
        builder.AddAttribute(8, "MaxItems", (int?)null);
        builder.CloseComponent();
    }

    private void BuildRequestedAmountField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTextField<double>>(0);
        builder.AddAttribute(1, "Variant", Variant.Filled);
        builder.AddAttribute(2, "ReadOnly", true);
        builder.AddAttribute(3, "Label", "Requested Amount");
        // The For expression ties the field's label and validation to RequestAmount. ValueChanged
        // writes back to the DTO, although ReadOnly prevents edits from the UI.
        builder.AddAttribute(4, "For", (Expression<Func<double>>)(() => editCommand.RequestAmount));
        builder.AddAttribute(5, "Class", "");
        builder.AddAttribute(6, "Value", editCommand.RequestAmount);
        builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<double>(this, value => editCommand.RequestAmount = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// Generic so that DateRequested and the string fields share one renderer. It sets no
    /// ValueChanged, so the fields are display only.
    /// </summary>
    private static void RenderReadOnlyTextField<T>(RenderTreeBuilder builder, string label, T value)
    {
        builder.OpenComponent<MudTextField<T>>(0);
        builder.AddAttribute(1, "Variant", Variant.Filled);
        builder.AddAttribute(2, "ReadOnly", true);
        builder.AddAttribute(3, "Label", label);
        builder.AddAttribute(4, "Value", value);
        builder.AddAttribute(5, "Class", "");
        builder.CloseComponent();
    }

    private void BuildDetailsToggle(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, toggleDetails));
        // The colour and caption flip with viewDetails: warning with "Hide Details" while details
        // are open, success with "View Details" otherwise.
        builder.AddAttribute(2, "Color", viewDetails ? Color.Warning : Color.Success);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(contentBuilder =>
            contentBuilder.AddContent(0, viewDetails ? "Hide Details" : "View Details")));
        builder.CloseComponent();
    }

    private void RenderStatusButton(RenderTreeBuilder builder, Color color, WithdrawalRequestStatus status, string text)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "Variant", Variant.Filled);
        builder.AddAttribute(2, "Color", color);
        builder.AddAttribute(3, "FullWidth", true);
        // Each button's lambda captures its own status, so Approve always sends Approved and
        // Reject always sends Rejected.
        builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SubmitForm(status.ToString())));
        // A plain button type keeps a click from acting as a form submit.
        builder.AddAttribute(5, "ButtonType", ButtonType.Button);
        builder.AddAttribute(6, "Class", "my-2");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(0, text)));
        builder.CloseComponent();
    }

}
