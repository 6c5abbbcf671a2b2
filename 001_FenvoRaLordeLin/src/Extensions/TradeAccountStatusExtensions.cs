/*
 * The chip colour of a trade account's status: green while active, red once violated.
 */
using static FenvoRa.LordeLin.Models.Enums;

namespace FenvoRa.LordeLin.Extensions;

public static class TradeAccountStatusExtensions
{
    public static Color ToColor(this TradeAccountStatus status) => status switch
    {
        TradeAccountStatus.Active => Color.Success,
        _ => Color.Error
    };
}
