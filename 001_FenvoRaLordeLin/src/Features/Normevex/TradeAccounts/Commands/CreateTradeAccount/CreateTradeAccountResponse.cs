/*
 * The message shown once a trade account is made.
 */
namespace FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.CreateTradeAccount
{
    public class CreateTradeAccountResponse
    {
        public string SuccessMessage { get; set; }
    }
}
