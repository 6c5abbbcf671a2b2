/*
 * Wraps a single payload of any type in a settable property.
 */
namespace FenvoRa.LordeLin.Models
{
    public class SuccessResult<T>
    {
        public T Payload { get; set; }
    }
}
