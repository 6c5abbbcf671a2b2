/*
 * Pages, sorts and searches a stored list as the client's list queries ask: the search text is
 * looked for in the given fields, SortBy is "{property} {direction}" (direction "Ascending",
 * "Descending", "asc" or "desc"), pages are numbered from 1.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.Api.Data
{
    public static class Paging
    {
        public static PagedList<T> Page<T>(IEnumerable<T> rows, string searchText, Func<T, string[]> searchIn,
            string sortBy, int pageNumber, int rowsPerPage)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
                rows = rows.Where(row => searchIn(row).Any(field => field?.Contains(searchText.Trim(), StringComparison.OrdinalIgnoreCase) == true));

            var sort = (sortBy ?? string.Empty).Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var property = sort.Length > 0
                ? typeof(T).GetProperties().FirstOrDefault(p => string.Equals(p.Name, sort[0], StringComparison.OrdinalIgnoreCase))
                : null;
            if (property != null)
            {
                var descending = sort.Length > 1 && sort[1].StartsWith("desc", StringComparison.OrdinalIgnoreCase);
                rows = descending ? rows.OrderByDescending(row => property.GetValue(row)) : rows.OrderBy(row => property.GetValue(row));
            }

            var list = rows.ToList();
            var size = rowsPerPage > 0 ? rowsPerPage : list.Count;
            return new PagedList<T>
            {
                TotalRows = list.Count,
                Items = list.Skip(Math.Max(pageNumber - 1, 0) * size).Take(size).ToList()
            };
        }
    }
}
