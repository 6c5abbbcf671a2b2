/*
 * Where a requested report stands.
 */
namespace FenvoRa.LordeLin.Enums
{
    public enum ReportStatus
    {
        Pending,
        InProgress,
        Completed,
        Failed
    }
}
