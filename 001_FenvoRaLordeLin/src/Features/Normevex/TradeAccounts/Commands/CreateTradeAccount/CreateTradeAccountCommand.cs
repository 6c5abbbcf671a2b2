/*
 * A new trade account for a user on a broker server, in a plan's stage: a new account (with an
 * optional initial balance; 0 means the stage's) or an existing one with its number.
 */
namespace FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.CreateTradeAccount
{
    public class CreateTradeAccountCommand
    {
        public bool CreateNew { get; set; }
        public Guid UserId { get; set; }
        public Guid BrokerId { get; set; }
        public Guid PlanId { get; set; }
        public Guid PlanStageId { get; set; }
        public string Title { get; set; }
        public decimal InitialBalance { get; set; }
        public long Number { get; set; }
    }
}
