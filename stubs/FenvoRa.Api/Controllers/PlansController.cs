/*
 * Plans: the admin's list (paged, sorted, searched, optionally only plans with a stage on a
 * terminal type), read, create, update and delete (with its stages); the program names of the
 * stored plans, and a program's plans, for configuring an account.
 */
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.Plans;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class PlansController(Store store) : ApiControllerBase(store)
    {
        [HttpPost]
        public IActionResult GetPlans([FromBody] GetAllRecordInput input) => Ok(new GetPlansResponse
        {
            Plans = SortedPage.Of(Store.Plans.Where(p => Store.PlanRunsOn(p, input.Type)).Select(Store.ToPlanDto), input.SearchText,
                p => [p.PlanName, p.SKU, p.ProgramName], input.SortBy, input.PageNumber, input.RowsPerPage)
        });

        [HttpPost]
        public IActionResult GetAllPlans() => Ok(new GetPlansResponse
        {
            Plans = SortedPage.Of(Store.Plans.Select(Store.ToPlanDto), null, p => [], "PlanName", 0, 0)
        });

        /// <summary>
        /// The plans of the program named by SearchText that have a stage on the terminal type.
        /// </summary>
        [HttpPost]
        public IActionResult GetPlansByTradeType([FromBody] GetAllRecordInput input) => Ok(new GetPlansResponse
        {
            Plans = SortedPage.Of(Store.Plans
                    .Where(p => string.Equals(p.ProgramName, input.SearchText?.Trim(), StringComparison.OrdinalIgnoreCase) && Store.PlanRunsOn(p, input.Type))
                    .Select(Store.ToPlanDto),
                null, p => [], input.SortBy, input.PageNumber, input.RowsPerPage)
        });

        /// <summary>
        /// The distinct program names of the plans that have a stage on the terminal type (of all
        /// plans when none is given).
        /// </summary>
        [HttpGet]
        public IActionResult GetPrograms(string tradeTerminalType) => Ok(new GetProgramNamesResponse
        {
            Programs = Store.Plans.Where(p => Store.PlanRunsOn(p, tradeTerminalType))
                .Select(p => p.ProgramName).Distinct(StringComparer.OrdinalIgnoreCase).Order().ToList()
        });

        [HttpGet]
        public IActionResult GetPlan(string id)
        {
            var plan = Store.FindPlan(id);
            return plan == null ? NotFound("Plan") : Ok(plan);
        }

        [HttpPost]
        public IActionResult CreatePlan([FromBody] CreateOrEditPlanDto input)
        {
            var invalid = Validate(input);
            if (invalid != null)
                return invalid;
            var plan = new CreateOrEditPlanDto { Id = Guid.NewGuid() };
            Copy(input, plan);
            Store.Plans.Add(plan);
            return Ok(new ResponseDto { Id = plan.Id });
        }

        [HttpPut]
        public IActionResult UpdatePlan([FromBody] CreateOrEditPlanDto input)
        {
            var plan = Store.FindPlan(input.Id.ToString());
            if (plan == null)
                return NotFound("Plan");
            var invalid = Validate(input);
            if (invalid != null)
                return invalid;
            Copy(input, plan);
            return Ok("Plan updated successfully.");
        }

        [HttpDelete]
        public IActionResult DeletePlan(string id)
        {
            var plan = Store.FindPlan(id);
            if (plan == null)
                return NotFound("Plan");
            Store.Plans.Remove(plan);
            Store.PlanStages.RemoveAll(s => s.PlanId == plan.Id);
            return Ok("Plan deleted successfully.");
        }

        private ObjectResult Validate(CreateOrEditPlanDto input) => Invalid(
            ("PlanName", "Plan name is required.", string.IsNullOrWhiteSpace(input.PlanName)),
            ("ProgramName", "Program name is required.", string.IsNullOrWhiteSpace(input.ProgramName)));

        private static void Copy(CreateOrEditPlanDto from, CreateOrEditPlanDto to)
        {
            to.PlanName = from.PlanName.Trim();
            to.SKU = from.SKU?.Trim();
            to.ProgramName = from.ProgramName.Trim();
        }
    }
}
