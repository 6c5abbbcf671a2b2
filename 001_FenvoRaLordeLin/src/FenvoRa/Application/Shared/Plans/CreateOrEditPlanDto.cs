/*
 * A plan's own fields, sent to create or update it and read back to edit it.
 */
namespace FenvoRa.Application.Shared.Plans
{
    public class CreateOrEditPlanDto
    {
        public Guid Id { get; set; }
        public string PlanName { get; set; }
        public string SKU { get; set; }
        public string ProgramName { get; set; }
    }
}
