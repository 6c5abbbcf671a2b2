/*
 * One page of a list and the number of rows in the whole list.
 */
namespace FenvoRa.LordeLin.Models
{
    public class PagedList<T>
    {
        public List<T> Items { get; set; } = [];
        public int TotalRows { get; set; }
    }
}
