/*
 * Report list query that adds an optional status, which is null when none is chosen.
 */
using FenvoRa.LordeLin.Enums;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Reports.GetReports
{
    public class GetReportsQuery : FilterableQuery
    {
        public ReportStatus? SelectedReportStatus { get; set; }
    }
}
