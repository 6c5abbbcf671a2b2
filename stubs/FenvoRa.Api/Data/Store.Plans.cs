/*
 * The plans and their stages. A plan's stages are numbered 0, 1, ... in their order; a plan's
 * terminal types and initial balance are those of its stages.
 */
using FenvoRa.Application.Shared.Plans;
using FenvoRa.Application.Shared.PlanStages;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public List<CreateOrEditPlanDto> Plans { get; } = [];

        public List<CreateOrEditPlanStageDto> PlanStages { get; } = [];

        public CreateOrEditPlanDto FindPlan(string id) => Plans.FirstOrDefault(p => p.Id.ToString() == id);

        public List<CreateOrEditPlanStageDto> StagesOf(Guid planId) =>
            PlanStages.Where(s => s.PlanId == planId).OrderBy(s => s.stage).ToList();

        /// <summary>
        /// Numbers a plan's stages 0, 1, ... in their present order.
        /// </summary>
        public void RenumberStages(Guid planId)
        {
            var stages = StagesOf(planId);
            for (var i = 0; i < stages.Count; i++)
                stages[i].stage = i;
        }

        /// <summary>
        /// Whether the plan has a stage on the terminal type ("MT4", "MT5"); any plan when no type
        /// is given.
        /// </summary>
        public bool PlanRunsOn(CreateOrEditPlanDto plan, string terminalType) =>
            string.IsNullOrWhiteSpace(terminalType) ||
            StagesOf(plan.Id).Any(s => string.Equals(((FenvoRa.Domain.Shared.Enums.BrokerType)s.BrokerType).ToString(), terminalType.Trim(), StringComparison.OrdinalIgnoreCase));

        public PlanDto ToPlanDto(CreateOrEditPlanDto plan) => new()
        {
            Id = plan.Id,
            PlanName = plan.PlanName,
            SKU = plan.SKU,
            ProgramName = plan.ProgramName,
            InitialBalance = StagesOf(plan.Id).FirstOrDefault()?.InitialBalance ?? 0
        };
    }
}
