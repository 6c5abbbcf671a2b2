/*
 * Applicant list query with no fields beyond the shared filtering ones.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.POC.Applicants.Queries.GetApplicants
{
    public class GetApplicantsQuery : FilterableQuery
    {
    }
}
