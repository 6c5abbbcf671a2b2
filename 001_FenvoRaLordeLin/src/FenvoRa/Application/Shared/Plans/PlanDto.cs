/*
 * One row of a plan list.
 */
namespace FenvoRa.Application.Shared.Plans
{
    public class PlanDto
    {
        public Guid Id { get; set; }
        public string PlanName { get; set; }
        public string SKU { get; set; }
        public string ProgramName { get; set; }

        /// <summary>
        /// The initial balance of the plan's first stage.
        /// </summary>
        public double InitialBalance { get; set; }
    }
}
