/*
 * One row of the admin dashboard's advancement requests: an account that reached its stage's
 * profit target, waiting to be moved to the plan's next stage.
 */
namespace FenvoRa.Application.Shared.Performance
{
    public class AdvancementRequestDto
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public long AccountNumber { get; set; }
        public string ProgramName { get; set; }
        public string PlanName { get; set; }
        public string CurrentStage { get; set; }
        public DateTime DateOfRequest { get; set; }
    }
}
