/*
 * One row of an applicant's reference list.
 */
namespace FenvoRa.LordeLin.Features.POC.Applicants.Queries.GetApplicantsReferences
{
    public class ApplicantReferenceItem
    {
    }
}
