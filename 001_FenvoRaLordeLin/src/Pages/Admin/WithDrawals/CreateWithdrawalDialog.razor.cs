/*
 * Backs a dialog for creating a withdrawal request against a trading account. On initialization it
 * loads the withdrawable accounts into the list that the account search filters. Choosing an
 * account stores it and reloads that list, and clearing the selection resets the balance to zero.
 * Submitting blanks the fields of whichever payout method was not chosen and attaches the selected
 * account's id before sending the request. It then closes the dialog with an Ok result on success,
 * or shows the API errors and closes with no result.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Helpers;

namespace FenvoRa.LordeLin.Pages.Admin.WithDrawals;

public partial class CreateWithdrawalDialog
{
    [Inject]
    private HttpClient _httpClient { get; set; }
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    [Inject]
    private ISnackbar SnackBar { get; set; }

    [Inject]
    private IWithdrawalRequestClient WithdrawalClient { get; set; }

    [Inject]
    private ITradeAccountsClient TradeAccountsClient { get; set; }

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    private CreateOrEditWithdrawalRequestDto createCommand { get; set; } = new CreateOrEditWithdrawalRequestDto();

    /// <summary>
    /// Decides which group of fields SubmitForm blanks, and any value other than exactly "Crypto"
    /// is treated as bank.
    /// </summary>
    private string selectedOption = "Bank";
    private DropDownDTO selectedTraderAccount;
    private List<DropDownDTO> TraderAccounts;
    private decimal availableBalance;

    protected override async Task OnInitializedAsync()
    {
        var result = await TradeAccountsClient.GetWithdrawableAccounts();
        if (result.IsSuccessStatusCode)
        {
          
            TraderAccounts = result.Payload;
        }
        else
        {
            // On failure TraderAccounts stays null, so SearchAccounts then yields null for every
            // search string.
            SnackbarApiExceptionProvider.ShowErrors(result.ApiErrorResponse);
        }
    }



    private async Task SubmitForm()
    {
        // blank the fields
        if (selectedOption == "Crypto")
        {
            // Only the unchosen method's fields are cleared, so values typed before switching
            // options are not sent with the request.
            createCommand.BankCountry = "";
            createCommand.BankAddress = "";
            createCommand.BankCity = "";
            createCommand.BankIban = "";
            createCommand.BankAccountName = "";
            createCommand.BankAccountNumber = "";
            createCommand.BankRoutingNumber = "";
            createCommand.BankSwiftCode = "";
        }
        else
        {
            createCommand.CryptoAddress = "";
            createCommand.CryptoType = "";
        }
        createCommand.TradeAccountId = selectedTraderAccount.GuidId;
        var result = await WithdrawalClient.CreateWithdrawalRequest(createCommand);

        if (result.IsSuccessStatusCode)
        {
            MudDialog.Close(DialogResult.Ok(true));
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(result.ApiErrorResponse);
            // Closing without a result lets the caller tell this case apart from the Ok(true)
            // close used on success.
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
            // A null selection resets the balance so the previous account's figure is no longer
            // shown.
            availableBalance = 0;
        }
    }
    public async Task onAccountClear()
    {
        selectedTraderAccount = null;
        availableBalance = 0;
    }

    private async Task<IEnumerable<DropDownDTO>> SearchAccounts(string value, CancellationToken cancellationToken)
    {
        await Task.Delay(5);
        if (string.IsNullOrEmpty(value))
            return TraderAccounts;
        // This is a case-insensitive substring match on Text, so "usd" matches "Main USD".
        return TraderAccounts?.Where(x => x.Text.Contains(value, StringComparison.InvariantCultureIgnoreCase));
    }



    public async Task GetAccountBalance()
    {
        var result = await TradeAccountsClient.GetWithdrawableAccounts();
        if (result.IsSuccessStatusCode)
        {
            TraderAccounts = result.Payload;
            availableBalance = 2000;
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(result.ApiErrorResponse);
        }

    }
}
