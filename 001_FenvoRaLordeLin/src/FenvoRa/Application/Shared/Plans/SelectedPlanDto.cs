/*
 * The body of the plan consumer's second UpdatePlan overload; nothing sends it.
 */
namespace FenvoRa.Application.Shared.Plans
{
    public class SelectedPlanDto
    {
    }
}
