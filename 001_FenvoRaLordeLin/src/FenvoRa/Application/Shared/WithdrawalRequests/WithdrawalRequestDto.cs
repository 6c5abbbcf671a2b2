/*
 * One withdrawal request as the lists show it: the account it draws on, the amount, when it was
 * asked for and when an admin decided it.
 */
namespace FenvoRa.Application.Shared.WithdrawalRequests
{
    public class WithdrawalRequestDto
    {
        public Guid Id { get; set; }
        public string TradeAccountName { get; set; }
        public double RequestAmount { get; set; }
        public DateTime DateRequested { get; set; }

        /// <summary>
        /// A WithdrawalRequestStatus name.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// When the request was approved or rejected; null while it is pending.
        /// </summary>
        public DateTime? DateApprovedDenied { get; set; }
    }
}
