/*
 * One page of a list the admin hub answers with, and the number of rows in the whole list.
 */
namespace FenvoRa.Application.Shared
{
    public class PagedResultDto<T>
    {
        public IEnumerable<T> Items { get; set; } = [];
        public int TotalRows { get; set; }
    }
}
