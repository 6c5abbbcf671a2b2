/*
 * Withdrawal requests: a trader lists (paged, sorted, filtered by account), creates, edits and
 * deletes their own, each on one of their own trade accounts; a new request is pending, and an
 * edit keeps its status. An admin may also read any request, to decide it (see AdminController).
 */
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize]
    public class WithdrawalRequestsController(Store store) : ApiControllerBase(store)
    {
        private IEnumerable<WithdrawalRequest> Own => Store.WithdrawalRequests.Where(r => r.UserId == CurrentUser?.Id);

        [HttpPost]
        public IActionResult GetWithdrawalRequests([FromBody] GetAllRecordInput input) =>
            Ok(Page(Own, input, Store));

        [HttpGet]
        public IActionResult GetWithdrawalRequest(Guid id)
        {
            var request = Store.WithdrawalRequests.FirstOrDefault(r => r.Id == id && (r.UserId == CurrentUser?.Id || User.IsInRole("Admin")));
            if (request == null)
                return NotFound("Withdrawal request");
            return Ok(Store.ToEdit(request));
        }

        [HttpPost]
        public IActionResult CreateWithdrawalRequest([FromBody] CreateOrEditWithdrawalRequestDto input)
        {
            var invalid = Validate(input);
            if (invalid != null)
                return invalid;

            var request = new WithdrawalRequest { UserId = CurrentUser.Id, Details = input };
            Store.WithdrawalRequests.Add(request);
            return Ok(new ResponseDto { Id = request.Id });
        }

        [HttpPut]
        public IActionResult UpdateWithdrawalRequest([FromBody] CreateOrEditWithdrawalRequestDto input)
        {
            var request = Own.FirstOrDefault(r => r.Id == input.Id);
            if (request == null)
                return NotFound("Withdrawal request");
            var invalid = Validate(input);
            if (invalid != null)
                return invalid;

            request.Details = input;
            return Ok("Withdrawal request updated successfully.");
        }

        [HttpDelete]
        public IActionResult DeleteWithdrawalRequest(Guid id)
        {
            var request = Own.FirstOrDefault(r => r.Id == id);
            if (request == null)
                return NotFound("Withdrawal request");
            Store.WithdrawalRequests.Remove(request);
            return Ok("Withdrawal request deleted successfully.");
        }

        private ObjectResult Validate(CreateOrEditWithdrawalRequestDto input) => Invalid(
            ("TradeAccountId", "Choose one of your trade accounts.", !Store.TradeAccounts.Any(a => a.Id == input.TradeAccountId && a.UserId == CurrentUser?.Id)),
            ("RequestAmount", "Requested amount must be greater than 0.", input.RequestAmount <= 0));

        /// <summary>
        /// The requests on the account the input names (all when it names none), newest first
        /// unless a column is sorted, searched by account and status.
        /// </summary>
        internal static PagedList<WithdrawalRequestDto> Page(IEnumerable<WithdrawalRequest> requests, GetAllRecordInput input, Store store) =>
            SortedPage.Of(requests.Where(r => string.IsNullOrEmpty(input.TradeAccountId) || r.TradeAccountId.ToString() == input.TradeAccountId)
                    .OrderByDescending(r => r.DateRequested).Select(store.ToDto),
                input.SearchText, r => [r.TradeAccountName, r.Status], input.SortBy, input.PageNumber, input.RowsPerPage);
    }
}
