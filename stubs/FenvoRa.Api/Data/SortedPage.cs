/*
 * Answers a list query over in-memory rows: keeps the rows whose searched texts hold the search
 * text, sorts them by the named column ("Title Ascending", "Title desc"), and cuts out the asked
 * page (PageNumber from 1; no rows per page means every row).
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.Api.Data
{
    public static class SortedPage
    {
        public static PagedList<T> Of<T>(IEnumerable<T> rows, string searchText, Func<T, IEnumerable<string>> searched,
            string sortBy, int pageNumber, int rowsPerPage)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
                rows = rows.Where(row => searched(row).Any(text => text?.Contains(searchText.Trim(), StringComparison.OrdinalIgnoreCase) == true));

            var sort = (sortBy ?? string.Empty).Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var column = sort.Length > 0 ? typeof(T).GetProperty(sort[0], System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance) : null;
            if (column != null)
            {
                var descending = sort.Length > 1 && sort[1].StartsWith("desc", StringComparison.OrdinalIgnoreCase);
                Func<T, object> key = row => column.GetValue(row) is string text ? text.ToLowerInvariant() : column.GetValue(row);
                rows = descending ? rows.OrderByDescending(key) : rows.OrderBy(key);
            }

            var all = rows.ToList();
            var page = rowsPerPage <= 0 ? all : all.Skip((Math.Max(pageNumber, 1) - 1) * rowsPerPage).Take(rowsPerPage).ToList();
            return new PagedList<T> { Items = page, TotalRows = all.Count };
        }
    }
}
