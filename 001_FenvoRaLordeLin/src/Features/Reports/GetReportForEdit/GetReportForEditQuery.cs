/*
 * Identifies the single report to load for editing by its Id.
 */
namespace FenvoRa.LordeLin.Features.Reports.GetReportForEdit
{
    public class GetReportForEditQuery
    {
        public string Id { get; set; }
    }
}
