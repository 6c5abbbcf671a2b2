/*
 * Base of the stand-in's controllers: routes are api/{Controller}/{Action}, the store is locked
 * around each action, and failures answer in the ApiErrorResponse shape the client reads.
 */
using FenvoRa.Api.Data;
using FenvoRa.LordeLin.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace FenvoRa.Api.Controllers
{
    [Route("api/[controller]/[action]")]
    public abstract class ApiControllerBase(Store store) : Controller
    {
        protected Store Store { get; } = store;

        /// <summary>
        /// The signed-in user, or null.
        /// </summary>
        protected User CurrentUser => Store.FindUser(User.FindFirst("Sub")?.Value ?? string.Empty);

        public override void OnActionExecuting(ActionExecutingContext context) => Store.Gate.Wait();

        public override void OnActionExecuted(ActionExecutedContext context) => Store.Gate.Release();

        protected ObjectResult Error(int status, string title, string errorMessage = null) =>
            StatusCode(status, new ApiErrorResponse { Status = status, Title = title, ErrorMessage = errorMessage });

        /// <summary>
        /// A 400 listing each broken rule as (property, reason); null when none is broken.
        /// </summary>
        protected ObjectResult Invalid(params (string Name, string Reason, bool Broken)[] rules)
        {
            var broken = rules.Where(r => r.Broken).Select(r => new ValidationError { Name = r.Name, Reason = r.Reason }).ToList();
            return broken.Count == 0 ? null : StatusCode(400, new ApiErrorResponse
            {
                Status = 400,
                Title = "One or more validation errors occurred.",
                ValidationErrors = broken
            });
        }

        protected ObjectResult NotFound(string what) => Error(404, $"{what} was not found.");
    }
}
