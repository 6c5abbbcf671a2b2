/*
 * One row of the report list.
 */
namespace FenvoRa.LordeLin.Features.Reports.GetReports
{
    public class ReportItem
    {
    }
}
