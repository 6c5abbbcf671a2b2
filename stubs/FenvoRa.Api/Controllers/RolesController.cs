/*
 * The role list (admin), searched by name, sorted by the column the table asks for
 * ("Name Ascending" style) and paged.
 */
using FenvoRa.Api.Data;
using FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles;
using FenvoRa.LordeLin.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class RolesController(Store store) : ApiControllerBase(store)
    {
        [HttpPost]
        public IActionResult GetRoles([FromBody] GetRolesQuery query)
        {
            var roles = Store.RoleItems().Where(r => string.IsNullOrWhiteSpace(query.SearchText) ||
                                                     r.Name.Contains(query.SearchText, StringComparison.OrdinalIgnoreCase));

            var sort = (query.SortBy ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Func<RoleItem, object> key = sort.FirstOrDefault() switch
            {
                "IsStatic" => r => r.IsStatic,
                "IsDefault" => r => r.IsDefault,
                "CreatedOn" => r => r.CreatedOn,
                _ => r => r.Name
            };
            var descending = sort.Length > 1 && sort[1].StartsWith("desc", StringComparison.OrdinalIgnoreCase);
            var sorted = (descending ? roles.OrderByDescending(key) : roles.OrderBy(key)).ToList();

            var rows = query.RowsPerPage > 0 ? query.RowsPerPage : sorted.Count;
            var page = Math.Max(query.PageNumber, 1);
            return Ok(new GetRolesResponse
            {
                Roles = new PagedList<RoleItem>
                {
                    Items = sorted.Skip((page - 1) * rows).Take(rows).ToList(),
                    TotalRows = sorted.Count
                }
            });
        }
    }
}
