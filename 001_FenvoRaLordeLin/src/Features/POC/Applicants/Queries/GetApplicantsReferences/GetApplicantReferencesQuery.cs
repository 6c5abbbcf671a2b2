/*
 * Filters the references of one applicant, chosen by ApplicantId, with the shared query options.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.POC.Applicants.Queries.GetApplicantsReferences
{
    public class GetApplicantReferencesQuery : FilterableQuery
    {
        public string ApplicantId { get; set; }
    }
}
