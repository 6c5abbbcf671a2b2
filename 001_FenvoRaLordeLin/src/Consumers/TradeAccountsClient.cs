/*
 * Wraps the backend trade-account endpoints for the browser. The command and query types from the
 * feature namespaces are sent as request bodies, and DTOs and strings come back in
 * ApiResponseWrapper. Reads of a single account and of the list use POST with a query object.
 * Updates use PUT and deletes use DELETE with an id. Dropdown lookups and chart data use GET, and
 * one of those URLs is built with Flurl instead of string interpolation. The class keeps only the
 * injected IHttpService.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.CreateTradeAccount;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.UpdateTradeAccount;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccountForEdit;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccounts;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.LordeLin.Models;
using Flurl;

namespace FenvoRa.LordeLin.Consumers
{
    public class TradeAccountsClient : ITradeAccountsClient
    {
        private readonly IHttpService _httpService;

        public TradeAccountsClient(IHttpService httpService)
        {
            _httpService = httpService;
        }
        public async Task<ApiResponseWrapper<GetTradeAccountForEditResponse>> GetTradeAccount(GetTradeAccountForEditQuery request)
        {
            // Fetching one account for editing posts the query object as the body instead of
            // putting an id in a GET URL.
            return await _httpService.Post<GetTradeAccountForEditQuery, GetTradeAccountForEditResponse>($"TradeAccounts/GetTradeAccount",request);
        }

        public async Task<ApiResponseWrapper<GetTradeAccountsResponse>> GetTradeAccounts(GetTradeAccountsQuery request)
        {
            // Listing also posts its query object, so any paging or filter settings it holds go in
            // the body.
            return await _httpService.Post<GetTradeAccountsQuery, GetTradeAccountsResponse>("TradeAccounts/GetTradeAccounts",request);
        }

        public async Task<ApiResponseWrapper<CreateTradeAccountResponse>> CreateTradeAccount(CreateTradeAccountCommand request)
        {
            return await _httpService.Post<CreateTradeAccountCommand, CreateTradeAccountResponse>("TradeAccounts/CreateTradeAccount",request);
        }

        public async Task<ApiResponseWrapper<string>> UpdateTradeAccount(UpdateTradeAccountCommand request)
        {
            // The edit command goes in a PUT body, and the reply is read as a plain string.
            return await _httpService.Put<UpdateTradeAccountCommand,string>("TradeAccounts/UpdateTradeAccount", request);
        }

        public async Task<ApiResponseWrapper<string>> DeleteTradeAccount(string id)
        {
            // The id is interpolated into the query string, and the reply is read as a string.
            return await _httpService.Delete<string>($"TradeAccounts/DeleteTradeAccount?id={id}");
        }

        public async Task<ApiResponseWrapper<List<DropDownDTO>>> GetWithdrawableAccounts()
        {
            // The route segment is spelled GetWithdrawalableAccounts and must match the server
            // route exactly.
            return await _httpService.Get<List<DropDownDTO>>($"TradeAccounts/GetWithdrawalableAccounts");
        }

        /// <summary>
        /// When the caller omits it, includeAll is false, so the flag is still always sent.
        /// </summary>
        public async Task<ApiResponseWrapper<List<DropDownDTO>>> GetTradeAccountsDropDown(bool includeAll=false)
        {
            // Flurl's SetQueryParam appends includeAll as an encoded query parameter, which avoids
            // building the query text by hand.
            var url = new Url("TradeAccounts/GetTradeAccountsDropDown")
                    .SetQueryParam("includeAll", includeAll);

            return await _httpService.Get<List<DropDownDTO>>(url);
        }

        public async Task<ApiResponseWrapper<List<ChartDataPointDto>>> GetEquityChartData(Guid id)
        {
            // The Guid is written in its default hyphenated form, for example
            // id=0f8fad5b-d9cb-469f-a165-70867728950e.
            return await _httpService.Get<List<ChartDataPointDto>>($"TradeAccounts/ChartData?id={id}");
        }
    }
}
