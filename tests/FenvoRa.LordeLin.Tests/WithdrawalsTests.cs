/*
 * Withdrawals: a trader lists their requests (paged, filtered by account), asks for a new one,
 * edits and deletes one; an admin filters every trader's requests by account and approves one.
 * Then a request without account or amount, and the list coming back after a failed load.
 */
using Bunit;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Pages.Admin.Administration;
using FenvoRa.LordeLin.Pages.Admin.WithDrawals;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

/// <summary>
/// Exercises the trader's and the admin's withdrawal pages under bunit. Each test signs in, seeds
/// accounts and requests straight into the store through InStore, and renders the page with
/// popover, dialog and snackbar providers. It then checks the rows, the dialog or the store.
/// InStore holds the store's Gate around every read and write, and the request objects returned by
/// AddRequest are later read under that gate to see what the page changed. PickAccount and the
/// dialog steps use the provider fields set by RenderPage, so RenderPage runs first.
/// </summary>
public class WithdrawalsTests : AppTestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

    /// <summary>
    /// Set by RenderPage; the autocomplete and select lists open here, so their items are found
    /// through this provider and not the page.
    /// </summary>
    private IRenderedComponent<MudPopoverProvider> _popovers;
    private IRenderedComponent<MudDialogProvider> _dialogs;

    private IWithdrawalRequestClient Client => Services.GetRequiredService<IWithdrawalRequestClient>();

    /// <summary>
    /// Waits for the Gate and releases it in finally, so a read that throws still frees the store
    /// for the next caller.
    /// </summary>
    private T InStore<T>(Func<Store, T> read)
    {
        StandIn.Store.Gate.Wait();
        try { return read(StandIn.Store); }
        finally { StandIn.Store.Gate.Release(); }
    }

    /// <summary>
    /// A trade account of the user with a number and title no other test uses.
    /// </summary>
    private TradeAccount AddAccount(User user) => InStore(s =>
        s.AddTradeAccount(user.Id, Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), $"W{Guid.NewGuid():N}"[..10], Random.Shared.NextInt64(100_000_000, 999_999_999), 5000));

    private WithdrawalRequest AddRequest(TradeAccount account, double amount, WithdrawalRequestStatus status = WithdrawalRequestStatus.Pending) => InStore(s =>
    {
        var request = new WithdrawalRequest { UserId = account.UserId, Details = new() { TradeAccountId = account.Id, RequestAmount = amount, BankName = "Bank" }, Status = status,
            DateApprovedDenied = status == WithdrawalRequestStatus.Pending ? null : DateTime.UtcNow };
        s.WithdrawalRequests.Add(request);
        return request;
    });

    private List<WithdrawalRequest> RequestsOf(User user) => InStore(s => s.WithdrawalRequests.Where(r => r.UserId == user.Id).ToList());

    private User AddTrader() => InStore(s => s.AddUser($"w{Guid.NewGuid():N}@example.com", null, "W", "Trader", "Trader"));

    /// <summary>
    /// The providers are rendered before the page so that the dialogs, popovers and snackbars it
    /// opens have a host; each call replaces the stored providers.
    /// </summary>
    private IRenderedComponent<T> RenderPage<T>() where T : IComponent
    {
        _popovers = Render<MudPopoverProvider>();
        _dialogs = Render<MudDialogProvider>();
        Render<MudSnackbarProvider>();
        return Render<T>();
    }

    /// <summary>
    /// Text the account has in the list and in the autocomplete: number 123 and title Wab give "123
    /// Wab".
    /// </summary>
    private static string Name(TradeAccount account) => $"{account.Number} {account.Title}";

    /// <summary>
    /// Types the account's title into the first account box within and picks the account from the
    /// list it opens; the accounts load as the page or dialog opens, so typing is tried again.
    /// </summary>
    private void PickAccount<T>(IRenderedComponent<T> within, TradeAccount account) where T : IComponent
    {
        // Odd attempts type the full title and even attempts drop its last character, so the text
        // changes every time and the search runs again. The fifth failure is not caught and fails
        // the test.
        for (var attempt = 1; ; attempt++)
        {
            within.Find(".mud-autocomplete input").Input(attempt % 2 == 1 ? account.Title : account.Title[..^1]);
            try
            {
                // The click sits inside the assertion, so it is retried until an item holding the
                // title appears, for up to two seconds.
                _popovers.WaitForAssertion(() => _popovers.FindAll(".mud-list-item").First(i => i.TextContent.Contains(account.Title)).Click(), TimeSpan.FromSeconds(2));
                return;
            }
            catch (Bunit.Extensions.WaitForHelpers.WaitForFailedException) when (attempt < 5)
            {
            }
        }
    }

    private static List<string> Rows<T>(IRenderedComponent<T> page) where T : IComponent =>
        page.FindAll("tbody tr").Select(r => r.TextContent).ToList();

    [Fact]
    public void The_trader_list_pages_their_requests_and_filters_them_by_account()
    {
        var trader = SignInAsNewTrader();
        var (first, second) = (AddAccount(trader), AddAccount(trader));
        // Ten requests on the first account and one on the second make eleven for this trader; the
        // 888 request belongs to another trader and must not be listed.
        for (var i = 1; i <= 10; i++)
            AddRequest(first, i);
        AddRequest(second, 777);
        AddRequest(AddAccount(AddTrader()), 888);

        var page = RenderPage<WithdrawalManagement>();
        page.WaitForAssertion(() =>
        {
            Assert.Equal(10, Rows(page).Count);
            // With ten rows a page, eleven requests show as "1-10 of 11".
            Assert.Contains("1-10 of 11", page.Find(".mud-table-pagination").TextContent);
        }, Wait);

        PickAccount(page, second);
        page.WaitForAssertion(() => Assert.Contains("$777", Assert.Single(Rows(page))), Wait);
        Assert.Contains(Name(second), Rows(page)[0]);
    }

    [Fact]
    public async Task New_asks_for_a_crypto_withdrawal_on_the_chosen_account()
    {
        var trader = SignInAsNewTrader();
        var account = AddAccount(trader);
        var page = RenderPage<WithdrawalManagement>();
        // The click is retried until the floating button has rendered.
        page.WaitForAssertion(() => page.Find("button.mud-fab").Click(), Wait);
        _dialogs.WaitForElement(".mud-dialog form");

        PickAccount(_dialogs, account);
        // The second input is the amount; the first radio then chooses crypto, which brings in the
        // Crypto Address field.
        _dialogs.FindAll("input.mud-input-slot")[1].Change("1250");
        _dialogs.FindAll(".mud-radio input")[0].Click();
        _dialogs.WaitForAssertion(() => Assert.Contains("Crypto Address", _dialogs.Markup), Wait);
        // The last select is the crypto type; Bitcoin is stored as "btc".
        _dialogs.FindAll("div.mud-input-control.mud-select").Last().Click();
        _popovers.WaitForAssertion(() => _popovers.FindAll(".mud-list-item").First(i => i.TextContent.Contains("Bitcoin")).Click(), Wait);
        _dialogs.FindAll("input.mud-input-slot").Last().Change("bc1-address");
        await _dialogs.Find("form").SubmitAsync();

        page.WaitForAssertion(() => Assert.Single(RequestsOf(trader)), Wait);
        var request = RequestsOf(trader)[0];
        // With crypto chosen the IBAN is saved as an empty string.
        Assert.Equal((account.Id, 1250d, WithdrawalRequestStatus.Pending, "btc", "bc1-address", ""),
            (request.TradeAccountId, request.RequestAmount, request.Status, request.Details.CryptoType, request.Details.CryptoAddress, request.Details.BankIban));
        page.WaitForAssertion(() => Assert.Contains("$1,250", Assert.Single(Rows(page))), Wait);
    }

    [Fact]
    public async Task Edit_changes_the_amount_and_keeps_the_payout_details()
    {
        var trader = SignInAsNewTrader();
        var request = AddRequest(AddAccount(trader), 400);
        var page = RenderPage<WithdrawalManagement>();
        page.WaitForAssertion(() => page.Find("tbody tr button").Click(), Wait);
        // The dialog has loaded the request once the amount box shows 400.
        _dialogs.WaitForAssertion(() => Assert.Equal("400", _dialogs.FindAll("input.mud-input-slot")[1].GetAttribute("value")), Wait);

        _dialogs.FindAll("input.mud-input-slot")[1].Change("450");
        await _dialogs.Find("form").SubmitAsync();

        // The bank name set when seeding survives an edit of the amount alone.
        page.WaitForAssertion(() => Assert.Equal((450d, "Bank"), InStore(_ => (request.RequestAmount, request.Details.BankName))), Wait);
        page.WaitForAssertion(() => Assert.Contains("$450", Assert.Single(Rows(page))), Wait);
    }

    [Fact]
    public void Delete_asks_and_removes_the_request()
    {
        var trader = SignInAsNewTrader();
        AddRequest(AddAccount(trader), 400);
        var page = RenderPage<WithdrawalManagement>();
        // The second row button asks to delete.
        page.WaitForAssertion(() => page.FindAll("tbody tr button")[1].Click(), Wait);
        _dialogs.WaitForElement(".mud-dialog");
        _dialogs.FindAll(".mud-dialog button").First(b => b.TextContent.Contains("Delete")).Click();

        page.WaitForAssertion(() => Assert.Empty(RequestsOf(trader)), Wait);
        page.WaitForAssertion(() => Assert.Empty(Rows(page)), Wait);
    }

    [Fact]
    public void The_admin_filters_by_account_and_approves_a_pending_request()
    {
        SignInAsAdmin();
        var account = AddAccount(AddTrader());
        var request = AddRequest(account, 321);
        AddRequest(account, 654, WithdrawalRequestStatus.Rejected);
        var page = RenderPage<PendingWithdrawalRequests>();
        PickAccount(page, account);
        page.WaitForAssertion(() => Assert.Equal(2, Rows(page).Count), Wait);
        // A rejected request offers no Update.
        Assert.DoesNotContain("Update", page.FindAll("tbody tr").Single(r => r.TextContent.Contains("$654")).TextContent);

        page.FindAll("tbody tr").Single(r => r.TextContent.Contains("$321")).QuerySelector("button").Click();
        // The approval dialog shows the request's account already filled in.
        _dialogs.WaitForAssertion(() => Assert.Equal(Name(account), _dialogs.Find(".mud-autocomplete input").GetAttribute("value")), Wait);
        _dialogs.FindAll(".mud-dialog button").First(b => b.TextContent.Contains("Approve")).Click();

        page.WaitForAssertion(() => Assert.Equal(WithdrawalRequestStatus.Approved, InStore(_ => request.Status)), Wait);
        Assert.NotNull(InStore(_ => request.DateApprovedDenied));
        page.WaitForAssertion(() => Assert.Contains("Approved", page.FindAll("tbody tr").Single(r => r.TextContent.Contains("$321")).TextContent), Wait);
    }

    [Fact]
    public async Task A_request_without_account_or_amount_cannot_be_sent()
    {
        var trader = SignInAsNewTrader();
        var account = AddAccount(trader);
        var page = RenderPage<WithdrawalManagement>();
        page.WaitForAssertion(() => page.Find("button.mud-fab").Click(), Wait);
        _dialogs.WaitForElement(".mud-dialog form");
        // A local function so that each check finds the submit button as last rendered.
        AngleSharp.Dom.IElement Save() => _dialogs.Find("button[type=submit]");
        Assert.True(Save().HasAttribute("disabled"));
        PickAccount(_dialogs, account);
        _dialogs.WaitForAssertion(() => Assert.Contains(account.Title, _dialogs.Find(".mud-autocomplete input").GetAttribute("value")), Wait);
        // An account alone is not enough; Save stays disabled until an amount is entered as well.
        Assert.True(Save().HasAttribute("disabled"));
        _dialogs.FindAll("input.mud-input-slot")[1].Change("10");
        _dialogs.WaitForAssertion(() => Assert.False(Save().HasAttribute("disabled")), Wait);

        // The client bypasses the dialog; the API names both missing fields, account first, and
        // stores nothing.
        var empty = await Client.CreateWithdrawalRequest(new CreateOrEditWithdrawalRequestDto());
        Assert.Equal(new[] { "TradeAccountId", "RequestAmount" }, empty.ApiErrorResponse.ValidationErrors.Select(e => e.Name));
        Assert.Empty(RequestsOf(trader));
    }

    [Fact]
    public void The_list_comes_back_after_a_failed_load()
    {
        // A trader may not list every trader's requests, so each load of the admin's list fails.
        var trader = SignInAsNewTrader();
        var account = AddAccount(trader);
        var page = RenderPage<PendingWithdrawalRequests>();
        // The table still renders though the load is refused.
        page.WaitForAssertion(() => Assert.NotNull(page.Find("table")), Wait);

        PickAccount(page, account);
        page.WaitForAssertion(() => Assert.Contains(account.Title, page.Find(".mud-autocomplete input").GetAttribute("value")), Wait);
        // With the skeletons gone after filtering, the page has left its loading state despite the
        // failed load.
        page.WaitForAssertion(() => { Assert.NotNull(page.Find("table")); Assert.Empty(page.FindAll(".mud-skeleton")); }, Wait);
    }
}
