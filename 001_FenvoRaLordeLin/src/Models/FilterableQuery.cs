/*
 * The search, paging and sorting fields the list queries share.
 */
namespace FenvoRa.LordeLin.Models
{
    public class FilterableQuery
    {
        public string SearchText { get; set; }
        public int PageNumber { get; set; }
        public int RowsPerPage { get; set; }
        public string SortBy { get; set; }
    }
}
