/*
 * One page of plans and the number of plans that match.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.Application.Shared.Plans
{
    public class GetPlansResponse
    {
        public PagedList<PlanDto> Plans { get; set; }
    }
}
