/*
 * Carries either a payload or an API error, plus the HTTP status and success flag; the error
 * constructor chains with a default payload and then sets the error.
 */
using System.Net;

namespace FenvoRa.LordeLin.Models
{
    public partial class ApiResponseWrapper<T>
    {
        public ApiResponseWrapper(ApiErrorResponse apiErrorResponse,
            bool isSuccessStatusCode,
            HttpStatusCode httpStatusCode) : this(default(T), isSuccessStatusCode, httpStatusCode)
        {
            ApiErrorResponse = apiErrorResponse;
        }

        public bool IsSuccessStatusCode { get; }

        public HttpStatusCode HttpStatusCode { get; set; }
        public T Payload { get; }
        public ApiErrorResponse ApiErrorResponse { get; }
    }
}
