/*
 * The error body the backend sends with a failed request.
 */
namespace FenvoRa.LordeLin.Models
{
    public class ApiErrorResponse
    {
        public int Status { get; set; }
        public string Title { get; set; }
        public string ErrorMessage { get; set; }
        public string InnerException { get; set; }
        public IEnumerable<ValidationError> ValidationErrors { get; set; }
    }

    /// <summary>
    /// One failed rule: Name is the property of the sent model it concerns.
    /// </summary>
    public class ValidationError
    {
        public string Name { get; set; }
        public string Reason { get; set; }
    }
}
