/*
 * The paging, sorting and filter input of the backend's list queries.
 */
namespace FenvoRa.Application.Shared.Common
{
    public class GetAllRecordInput
    {
        public string SearchText { get; set; }
        public int PageNumber { get; set; }
        public int RowsPerPage { get; set; }

        /// <summary>
        /// "{column} {ascending|descending}", or empty for the list's own order.
        /// </summary>
        public string SortBy { get; set; }

        /// <summary>
        /// The terminal type (MT4, MT5) for plan lists.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The status to list; 0 lists all.
        /// </summary>
        public int Status { get; set; }
        public string UserId { get; set; }
        public string TradeAccountId { get; set; }
    }
}
