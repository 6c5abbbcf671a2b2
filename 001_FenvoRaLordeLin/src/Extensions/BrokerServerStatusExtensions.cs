/*
 * The chip colour of a broker server's status: green once linked, amber while linking.
 */
using FenvoRa.Domain.Shared.Enums;

namespace FenvoRa.LordeLin.Extensions;

public static class BrokerServerStatusExtensions
{
    public static Color ToColor(this BrokerServerStatus status) => status switch
    {
        BrokerServerStatus.Connected => Color.Success,
        _ => Color.Warning
    };
}
