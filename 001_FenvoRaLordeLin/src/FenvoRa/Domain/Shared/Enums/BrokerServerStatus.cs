/*
 * The state of a broker server's link to its trading server.
 */
namespace FenvoRa.Domain.Shared.Enums
{
    public enum BrokerServerStatus
    {
        Connecting,
        Connected
    }
}
