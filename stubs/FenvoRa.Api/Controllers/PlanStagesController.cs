/*
 * A plan's stages: list in order, read, create (placed last), update, delete, reorder; and the
 * broker servers a stage can open its accounts on.
 */
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.PlanStages;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class PlanStagesController(Store store) : ApiControllerBase(store)
    {
        [HttpGet]
        public IActionResult GetPlanStages(string planId)
        {
            var plan = Store.FindPlan(planId);
            return plan == null ? NotFound("Plan") : Ok(Store.StagesOf(plan.Id));
        }

        [HttpGet]
        public IActionResult GetPlanStage(string id)
        {
            var stage = FindStage(id);
            return stage == null ? NotFound("Plan stage") : Ok(stage);
        }

        [HttpGet]
        public IActionResult GetBrokerServers() =>
            Ok(Store.BrokerServers.OrderBy(b => b.Title).Select(b => new DropDownDTO { GuidId = b.Id, Text = b.Title }).ToList());

        [HttpPost]
        public IActionResult CreatePlanStage([FromBody] CreateOrEditPlanStageDto input)
        {
            var plan = Store.FindPlan(input.PlanId.ToString());
            if (plan == null)
                return NotFound("Plan");
            var invalid = Validate(input);
            if (invalid != null)
                return invalid;

            input.Id = Guid.NewGuid();
            input.StageName = input.StageName.Trim();
            input.Selector = null;
            input.stage = Store.StagesOf(plan.Id).Count;
            Store.PlanStages.Add(input);
            return Ok(new ResponseDto { Id = input.Id });
        }

        /// <summary>
        /// Replaces the stage's fields; its plan and place stay.
        /// </summary>
        [HttpPut]
        public IActionResult UpdatePlanStage([FromBody] CreateOrEditPlanStageDto input)
        {
            var stage = FindStage(input.Id.ToString());
            if (stage == null)
                return NotFound("Plan stage");
            var invalid = Validate(input);
            if (invalid != null)
                return invalid;

            input.PlanId = stage.PlanId;
            input.stage = stage.stage;
            input.StageName = input.StageName.Trim();
            input.Selector = null;
            Store.PlanStages[Store.PlanStages.IndexOf(stage)] = input;
            return Ok("Plan stage updated successfully.");
        }

        [HttpDelete]
        public IActionResult DeletePlanStage(string id)
        {
            var stage = FindStage(id);
            if (stage == null)
                return NotFound("Plan stage");
            Store.PlanStages.Remove(stage);
            Store.RenumberStages(stage.PlanId);
            return Ok("Plan stage deleted successfully.");
        }

        /// <summary>
        /// Puts the listed stages in the order of their stage numbers; each plan is then numbered
        /// 0, 1, ... again.
        /// </summary>
        [HttpPut]
        public IActionResult UpdateOrder([FromBody] List<CreateOrEditPlanStageDto> order)
        {
            var stages = order.Select(o => (Order: o, Stage: FindStage(o.Id.ToString()))).ToList();
            if (stages.Any(s => s.Stage == null))
                return NotFound("Plan stage");
            foreach (var (item, stage) in stages)
                stage.stage = item.stage;
            foreach (var planId in stages.Select(s => s.Stage.PlanId).Distinct())
                Store.RenumberStages(planId);
            return Ok("Stage order updated successfully.");
        }

        private CreateOrEditPlanStageDto FindStage(string id) => Store.PlanStages.FirstOrDefault(s => s.Id.ToString() == id);

        private ObjectResult Validate(CreateOrEditPlanStageDto input) => Invalid(
            ("StageName", "Stage name is required.", string.IsNullOrWhiteSpace(input.StageName)),
            ("BrokerType", "Broker type must be MT4 or MT5.", input.BrokerType is not (1 or 2)),
            ("DefaultBrokerId", "Default broker was not found.",
                input.DefaultBrokerId != null && Store.FindBrokerServer(input.DefaultBrokerId.ToString()) == null));
    }
}
