/*
 * Which of the admin dashboard's account lists to load: the accounts in good standing or the
 * violated ones.
 */
namespace FenvoRa.Domain.Shared.Enums
{
    public enum PerformanceState
    {
        Active,
        Violated
    }
}
