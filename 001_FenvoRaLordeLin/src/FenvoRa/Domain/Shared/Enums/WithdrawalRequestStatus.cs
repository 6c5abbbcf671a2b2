/*
 * Where a trader's withdrawal request stands: waiting for an admin, or decided.
 */
namespace FenvoRa.Domain.Shared.Enums
{
    public enum WithdrawalRequestStatus
    {
        Pending,
        Approved,
        Rejected
    }
}
