/*
 * Where a trader's KYC verification stands.
 */
namespace FenvoRa.Domain.Shared.Enums
{
    public enum KycStatus
    {
        NotStarted,
        Pending = 1,
        Approved = 2,
        Rejected = 3,
        Canceled = 4
    }
}
