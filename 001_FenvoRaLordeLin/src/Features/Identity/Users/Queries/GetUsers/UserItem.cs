/*
 * One row of the users list.
 */
namespace FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers
{
    public class UserItem
    {
        /// <summary>
        /// A string id, whereas TradeAccountItemDto holds user ids as Guids.
        /// </summary>
        public string Id { get; set; }
        public string Surname { get; set; }
        /// <summary>
        /// FullName arrives whole; the row has no separate given-name field, only Surname.
        /// </summary>
        public string FullName { get; set; }
        public string JobTitle { get; set; }
        public string UserName { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
