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

        public static CreateOrEditWithdrawalRequestDto ToEdit(WithdrawalRequest request) => new()
        {
            Id = request.Id, TradeAccountId = request.TradeAccountId, RequestAmount = request.RequestAmount,
            DateRequested = request.DateRequested, Status = request.Status.ToString(),
            BankName = request.BankName, BankAddress = request.BankAddress, BankAccountName = request.BankAccountName,
            BankCity = request.BankCity, BankCountry = request.BankCountry, BankAccountNumber = request.BankAccountNumber,
            BankRoutingNumber = request.BankRoutingNumber, BankSwiftCode = request.BankSwiftCode, BankIban = request.BankIban,
            CryptoType = request.CryptoType, CryptoAddress = request.CryptoAddress
        };

        /// <summary>
        /// Takes the account, amount and payout details a trader gave; the status stays as it is.
        /// </summary>
        public static void Fill(WithdrawalRequest request, CreateOrEditWithdrawalRequestDto input)
        {
            request.TradeAccountId = input.TradeAccountId;
            request.RequestAmount = input.RequestAmount;
            request.BankName = input.BankName;
            request.BankAddress = input.BankAddress;
            request.BankAccountName = input.BankAccountName;
            request.BankCity = input.BankCity;
            request.BankCountry = input.BankCountry;
            request.BankAccountNumber = input.BankAccountNumber;
            request.BankRoutingNumber = input.BankRoutingNumber;
            request.BankSwiftCode = input.BankSwiftCode;
            request.BankIban = input.BankIban;
            request.CryptoType = input.CryptoType;
            request.CryptoAddress = input.CryptoAddress;
        }
    }

    public class WithdrawalRequest
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid UserId { get; set; }
        public Guid TradeAccountId { get; set; }
        public double RequestAmount { get; set; }
        public DateTime DateRequested { get; set; } = DateTime.UtcNow;
        public WithdrawalRequestStatus Status { get; set; } = WithdrawalRequestStatus.Pending;
        public DateTime? DateApprovedDenied { get; set; }
        public string BankName { get; set; }
        public string BankAddress { get; set; }
        public string BankAccountName { get; set; }
        public string BankCity { get; set; }
        public string BankCountry { get; set; }
        public string BankAccountNumber { get; set; }
        public string BankRoutingNumber { get; set; }
        public string BankSwiftCode { get; set; }
        public string BankIban { get; set; }
        public string CryptoType { get; set; }
        public string CryptoAddress { get; set; }
    }
}
