/*
 * The users list the admin picks a trade account's owner from.
 */
using FenvoRa.Api.Data;
using FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class UsersController(Store store) : ApiControllerBase(store)
    {
        [HttpPost]
        public IActionResult GetUsers([FromBody] GetUsersQuery query)
        {
            var rows = Store.Users.Select(u => new UserItem
            {
                Id = u.Id.ToString(),
                Surname = u.Surname,
                FullName = u.FullName,
                JobTitle = u.JobTitle,
                UserName = u.UserName,
                CreatedOn = u.CreatedOn
            });
            return Ok(new GetUsersResponse
            {
                Users = SortedPage.Of(rows, query.SearchText, u => [u.FullName, u.UserName, u.JobTitle], query.SortBy, query.PageNumber, query.RowsPerPage)
            });
        }
    }
}
