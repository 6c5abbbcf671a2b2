/*
 * One report as its view dialog shows it: title, file, the query it was made from, its status and
 * where the file can be downloaded.
 */
using FenvoRa.LordeLin.Enums;

namespace FenvoRa.LordeLin.Features.Reports.GetReportForEdit
{
    public class ReportForEdit
    {
        public string Title { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public string QueryString { get; set; }
        public string FileUri { get; set; }
        public ReportStatus Status { get; set; }
    }
}
