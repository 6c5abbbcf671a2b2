/*
 * Edits an existing withdrawal request inside a MudBlazor dialog. On initialization it fetches the
 * request by id, then loads the withdrawable trade accounts and preselects the one matching the
 * request's trade account. The user picks an account from a searchable dropdown that filters the
 * cached account list, and selecting or clearing an account updates the selection and the
 * available balance. Submitting writes the chosen account's id into the request and sends the
 * update. The dialog then closes with an Ok(true) result on success, or closes plainly after
 * showing the errors.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Pages.Admin.WithDrawals
{
    public partial class EditWithdrawalDialog
    {
        /// <summary>
        /// Starts as an empty DTO so bindings have an object before the fetch completes, and is
        /// replaced by the fetched payload when the load succeeds.
        /// </summary>
        CreateOrEditWithdrawalRequestDto editCommand { get; set; } = new CreateOrEditWithdrawalRequestDto();
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        [Parameter]
        public string WithdrawalRequestId { get; set; }

        [Inject] private IWithdrawalRequestClient WithdrawalClient { get; set; }
        [Inject] private ITradeAccountsClient TradeAccountsClient { get; set; }

        [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

        private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }




        #region Dropdown
        DropDownDTO? selectedTraderAccount;
        List<DropDownDTO> TraderAccounts;
        #endregion

        decimal availableBalance;


        protected override async Task OnInitializedAsync()
        {
            // A blank or missing id skips all loading, leaving the empty DTO and no account list.
            if (!string.IsNullOrWhiteSpace(WithdrawalRequestId))
            {
                var response = await WithdrawalClient.GetWithdrawalRequest(WithdrawalRequestId);
                if (response.IsSuccessStatusCode)
                {
                    editCommand = response.Payload;
                    // Accounts load only after the request arrives, because preselection matches
                    // against editCommand.TradeAccountId. A failed request fetch shows no error
                    // and loads no accounts.
                    await LoadAccounts();



                }

            }


        }

        public async Task LoadAccounts()
        {
            var response = await TradeAccountsClient.GetWithdrawableAccounts();
            if (response.IsSuccessStatusCode)
            {
                TraderAccounts = response.Payload;
                // This is null when no withdrawable account has the request's trade account id.
                selectedTraderAccount = TraderAccounts.FirstOrDefault(x => x.GuidId == editCommand.TradeAccountId);
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            }



        }


        async Task SubmitForm()
        {

            // Copies the dropdown choice back into the DTO just before sending, so the current
            // selection is what gets saved.
            editCommand.TradeAccountId = selectedTraderAccount.GuidId;
            var response = await WithdrawalClient.UpdateWithdrawalRequest(editCommand);

            if (response.IsSuccessStatusCode)
            {

                MudDialog.Close(DialogResult.Ok(true));
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);

                // Closing without a result lets the caller tell failure apart from the Ok(true) of
                // a successful update.
                MudDialog.Close();
            }
        }


        public async Task onAccountSelection(DropDownDTO value)
        {
            if (value != null)
            {
                selectedTraderAccount = value;
                await GetAccountBalance();
            }
            else
            {
                selectedTraderAccount = null;
                availableBalance = 0;
            }
        }






        public async Task onAccountClear()
        {
            selectedTraderAccount = null;
            availableBalance = 0;
        }

        async Task<IEnumerable<DropDownDTO>> SearchAccounts(string value, CancellationToken cancellationToken)
        {
            await Task.Delay(5);

            // if text is null or empty, show complete list
            if (string.IsNullOrEmpty(value))
                return TraderAccounts;

            // Uses a case-insensitive substring match on Text, so "gold" matches "Gold Account".
            // The null-conditional returns null if accounts never loaded.
            return TraderAccounts?.Where(x => x.Text.Contains(value, StringComparison.InvariantCultureIgnoreCase));
        }

        public async Task GetAccountBalance()
        {
            var response = await TradeAccountsClient.GetWithdrawableAccounts();
            if (response.IsSuccessStatusCode)
            {
                // Refreshes the cached list that SearchAccounts filters.
                TraderAccounts = response.Payload;
                availableBalance = 2000;
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            }
        }
    }
}
