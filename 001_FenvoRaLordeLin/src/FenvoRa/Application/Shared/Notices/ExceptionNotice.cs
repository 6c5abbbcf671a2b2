/*
 * An error the dashboard hub reports to the client.
 */
namespace FenvoRa.Application.Shared.Notices
{
    public class ExceptionNotice
    {
        public string ExceptionName { get; set; }
        public string ExceptionMessage { get; set; }
    }
}
