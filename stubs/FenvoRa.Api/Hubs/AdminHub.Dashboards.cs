/*
 * The admin dashboard over the admin hub: the programs to choose from, the accounts overview for a
 * program and a date range, the active and violated account lists, and the advancement requests
 * with their approval or disapproval. For the roles that see the admin dashboard.
 */
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Performance;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;

namespace FenvoRa.Api.Hubs
{
    public partial class AdminHub
    {
        private const string DashboardRoles = "Admin,Manager,ViolationManager,Accountant";

        [Authorize(Roles = DashboardRoles)]
        public Task<List<string>> GetPrograms() =>
            Locked(store => store.Plans.Select(p => p.ProgramName).Where(p => !string.IsNullOrWhiteSpace(p)).Distinct().Order().ToList());

        [Authorize(Roles = DashboardRoles)]
        public Task<PerformanceSummaryDto> GetAccountsOverview(DateTime from, DateTime to, string program) =>
            Locked(store => store.AccountsOverview(from, to, program));

        /// <summary>
        /// Pages by skip and take; the page number and row count the client also sends say the same.
        /// </summary>
        [Authorize(Roles = DashboardRoles)]
        public Task<PagedResultDto<PerformanceListDto>> GetPerformances(int skip, int take, int page, int rows, string filter, string sorting, PerformanceState state) =>
            Locked(store => Result(store.Performances(skip, take, filter, sorting, state)));

        [Authorize(Roles = DashboardRoles)]
        public Task<PagedResultDto<AdvancementRequestDto>> GetAdvRequests(int skip, int take, int page, int rows, bool openOnly, string filter, string sortLabel) =>
            Locked(store => Result(store.AdvancementRequestList(skip, take, openOnly, filter, sortLabel)));

        [Authorize(Roles = DashboardRoles)]
        public Task<string> ApproveAdvancement(Guid id) => Locked(store => store.DecideAdvancement(id, true, null));

        [Authorize(Roles = DashboardRoles)]
        public Task<string> DisapproveAdvancement(Guid id, string reason) => Locked(store => store.DecideAdvancement(id, false, reason));

        private static PagedResultDto<T> Result<T>(PagedList<T> page) => new() { Items = page.Items, TotalRows = page.TotalRows };

        private async Task<T> Locked<T>(Func<Store, T> read)
        {
            var store = Context.GetHttpContext().RequestServices.GetRequiredService<Store>();
            await store.Gate.WaitAsync();
            try
            {
                return read(store);
            }
            finally
            {
                store.Gate.Release();
            }
        }
    }
}
