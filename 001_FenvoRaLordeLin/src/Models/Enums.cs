/*
 * Enumerations the pages show: where a trade account stands.
 */
namespace FenvoRa.LordeLin.Models
{
    public static class Enums
    {
        public enum TradeAccountStatus
        {
            Active,
            Violated
        }
    }
}
