/*
 * The traders' withdrawal requests. Each draws an amount on one of its owner's trade accounts and
 * says where the money goes (a bank account or a crypto address); it starts pending until an admin
 * approves or rejects it.
 */
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.Domain.Shared.Enums;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public List<WithdrawalRequest> WithdrawalRequests { get; } = [];

        public WithdrawalRequestDto ToDto(WithdrawalRequest request)
        {
            var account = TradeAccounts.FirstOrDefault(a => a.Id == request.TradeAccountId);
            return new WithdrawalRequestDto
            {
                Id = request.Id, TradeAccountName = account == null ? null : ToDropDown(account).Text, RequestAmount = request.RequestAmount,
                DateRequested = request.DateRequested, Status = request.Status.ToString(), DateApprovedDenied = request.DateApprovedDenied
            };
        }

        /// <summary>
        /// The request as the trader's edit dialog loads it: the details given, with its id, date and status.
        /// </summary>
        public static CreateOrEditWithdrawalRequestDto ToEdit(WithdrawalRequest request)
        {
            request.Details.Id = request.Id;
            request.Details.DateRequested = request.DateRequested;
            request.Details.Status = request.Status.ToString();
            return request.Details;
        }
    }

    public class WithdrawalRequest
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid UserId { get; set; }
        public DateTime DateRequested { get; set; } = DateTime.UtcNow;
        public WithdrawalRequestStatus Status { get; set; } = WithdrawalRequestStatus.Pending;
        public DateTime? DateApprovedDenied { get; set; }

        /// <summary>
        /// The account, amount and payout details (a bank account or a crypto address) the trader gave.
        /// </summary>
        public CreateOrEditWithdrawalRequestDto Details { get; set; } = new();

        public Guid TradeAccountId => Details.TradeAccountId;

        public double RequestAmount => Details.RequestAmount;
    }
}
