/*
 * One row of the applicant list.
 */
namespace FenvoRa.LordeLin.Features.POC.Applicants.Queries.GetApplicants
{
    public class ApplicantItem
    {
    }
}
