/*
 * Returns one page of applicant reference items as a paged list.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.POC.Applicants.Queries.GetApplicantsReferences
{
    public class GetApplicantReferencesResponse
    {
        public PagedList<ApplicantReferenceItem> ApplicantReferences { get; set; }
    }
}
