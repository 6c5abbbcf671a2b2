/*
 * Identifies the single applicant to load for editing by its Id.
 */
namespace FenvoRa.LordeLin.Features.POC.Applicants.Queries.GetApplicantForEdit
{
    public class GetApplicantForEditQuery
    {
        public string Id { get; set; }
    }
}
