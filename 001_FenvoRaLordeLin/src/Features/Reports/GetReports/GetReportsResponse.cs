/*
 * Returns one page of report items as a paged list.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Reports.GetReports
{
    public class GetReportsResponse
    {
        public PagedList<ReportItem> Reports { get; set; }
    }
}
