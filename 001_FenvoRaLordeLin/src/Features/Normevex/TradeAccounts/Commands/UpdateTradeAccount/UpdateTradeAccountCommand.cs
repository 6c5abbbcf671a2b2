/*
 * The fields of a trade account that can change: its user, broker server and number. The
 * concurrency stamp is the one read with the account.
 */
namespace FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.UpdateTradeAccount
{
    public class UpdateTradeAccountCommand
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public string BrokerId { get; set; }
        public long Number { get; set; }
        public string ConcurrencyStamp { get; set; }
    }
}
