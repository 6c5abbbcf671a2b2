/*
 * The trader's dashboard. Without a trade account it lists the signed-in user's own accounts,
 * each opening its own dashboard; with one it shows that account's balance, equity and profit
 * since it opened (from its chart points), its balance and equity chart and the stats chart.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dashboard;

public partial class UserDashboard
{
    [Parameter] public Guid TradeAccountId { get; set; }

    [Inject] private ITradeAccountsClient TradeAccountsClient { get; set; }

    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }

    private bool _isLoading = true;
    private List<DropDownDTO> tradeAccounts = [];
    private List<ChartDataPointDto> chartData;
    private TradeAccountDto tradeAccount;
    private string accountTitle;
    private double balance;
    private double equity;
    private double profit;

    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
        {
            new BreadcrumbItem(AppResources.Resource.Home, href: "/"),
            new BreadcrumbItem(AppResources.Resource.Dashboard, href: "#", disabled: true)
        });

        // An admin is given every account, anyone else their own.
        var accounts = await TradeAccountsClient.GetTradeAccountsDropDown(includeAll: true);
        tradeAccounts = accounts.IsSuccessStatusCode ? accounts.Payload : [];

        if (TradeAccountId != Guid.Empty)
        {
            var points = await TradeAccountsClient.GetEquityChartData(TradeAccountId);
            if (points.IsSuccessStatusCode && points.Payload.Count > 0)
            {
                chartData = points.Payload;
                tradeAccount = new TradeAccountDto { Id = TradeAccountId };
                accountTitle = tradeAccounts.FirstOrDefault(a => a.GuidId == TradeAccountId)?.Text;
                balance = chartData[^1].balance;
                equity = chartData[^1].equity;
                profit = equity - chartData[0].balance;
            }
        }

        _isLoading = false;
    }
}
