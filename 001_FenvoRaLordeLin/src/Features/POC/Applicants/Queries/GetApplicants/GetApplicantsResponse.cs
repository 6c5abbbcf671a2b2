/*
 * Returns one page of applicant items as a paged list.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.POC.Applicants.Queries.GetApplicants
{
    public class GetApplicantsResponse
    {
        public PagedList<ApplicantItem> Applicants { get; set; }
    }
}
