/*
 * The payload half of ApiResponseWrapper: a successful answer carries its payload.
 */
using System.Net;

namespace FenvoRa.LordeLin.Models
{
    public partial class ApiResponseWrapper<T>
    {
        public ApiResponseWrapper(T payload,
            bool isSuccessStatusCode,
            HttpStatusCode httpStatusCode)
        {
            Payload = payload;
            IsSuccessStatusCode = isSuccessStatusCode;
            HttpStatusCode = httpStatusCode;
        }
    }
}
