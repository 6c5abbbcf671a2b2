/*
 * A withdrawal request to create, edit or decide: the account and amount, and where the money goes,
 * either a bank account or a crypto address.
 */
namespace FenvoRa.Application.Shared.WithdrawalRequests
{
    public class CreateOrEditWithdrawalRequestDto
    {
        /// <summary>
        /// The request an edit or a decision is for; empty for a new one.
        /// </summary>
        public Guid Id { get; set; }
        public Guid TradeAccountId { get; set; }
        public double RequestAmount { get; set; }
        public DateTime DateRequested { get; set; }

        /// <summary>
        /// A WithdrawalRequestStatus name.
        /// </summary>
        public string Status { get; set; }

        public string BankName { get; set; }
        public string BankAddress { get; set; }
        public string BankAccountName { get; set; }
        public string BankCity { get; set; }
        public string BankCountry { get; set; }
        public string BankAccountNumber { get; set; }
        public string BankRoutingNumber { get; set; }
        public string BankSwiftCode { get; set; }
        public string BankIban { get; set; }

        /// <summary>
        /// The coin (trx, usdt, usdp, btc, ltc, matic); empty for a bank transfer.
        /// </summary>
        public string CryptoType { get; set; }
        public string CryptoAddress { get; set; }
    }
}
