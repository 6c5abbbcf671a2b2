/*
 * The admin's side of withdrawals: every trader's requests (paged, sorted, filtered by account),
 * every trade account for drop-downs, and approving or rejecting a request, which only a pending
 * one can be.
 */
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.Domain.Shared.Enums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class AdminController(Store store) : ApiControllerBase(store)
    {
        /// <summary>
        /// Every request whatever its status (the page shows the decided ones with their date);
        /// the admin's own id in the input does not narrow it.
        /// </summary>
        [HttpPost]
        public IActionResult GetPendingWithdrawalRequests([FromBody] GetAllRecordInput input) =>
            Ok(WithdrawalRequestsController.Page(Store.WithdrawalRequests, input, Store));

        [HttpGet]
        public IActionResult GetTradeAccountsForDropdown() => Ok(Store.TradeAccounts.Select(Store.ToDropDown).ToList());

        /// <summary>
        /// Sets the status the input names (Approved or Rejected) and the date of the decision;
        /// nothing else of the request changes.
        /// </summary>
        [HttpPut]
        public IActionResult UpdateWithdrawalStatus([FromBody] CreateOrEditWithdrawalRequestDto input)
        {
            var request = Store.WithdrawalRequests.FirstOrDefault(r => r.Id == input.Id);
            if (request == null)
                return NotFound("Withdrawal request");
            var decided = Enum.TryParse<WithdrawalRequestStatus>(input.Status, out var status) && status != WithdrawalRequestStatus.Pending;
            var invalid = Invalid(("Status", "Status must be Approved or Rejected.", !decided));
            if (invalid != null)
                return invalid;
            if (request.Status != WithdrawalRequestStatus.Pending)
                return Error(409, "Only a pending withdrawal request can be approved or rejected.", $"This request is {request.Status}.");

            request.Status = status;
            request.DateApprovedDenied = DateTime.UtcNow;
            return Ok($"Withdrawal request {status.ToString().ToLowerInvariant()}.");
        }
    }
}
