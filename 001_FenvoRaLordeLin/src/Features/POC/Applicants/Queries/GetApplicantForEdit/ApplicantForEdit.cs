/*
 * Holds an applicant's editable fields, with Bmi computed from Weight and Height on every read.
 */
using System;

namespace FenvoRa.LordeLin.Features.POC.Applicants.Queries.GetApplicantForEdit
{
    public class ApplicantForEdit
    {
        public string Id { get; set; }
        public int Ssn { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public decimal? Height { get; set; }
        public decimal? Weight { get; set; }
        public decimal? Bmi
        {
            get
            {
                // A zero Height returns 0 rather than dividing by zero; a null Height or Weight
                // makes the result null.
                if (Height == 0)
                    return 0;

                const int centimetresPerMetre = 100;

                return Weight / (Height / centimetresPerMetre * (Height / centimetresPerMetre));
            }
            set
            {
                // Zero and negative values throw ArgumentOutOfRangeException; null passes the
                // check.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }
        public string ConcurrencyStamp { get; set; }
    }
}
