/*
 * The program names the stored plans carry.
 */
namespace FenvoRa.Application.Shared.Plans
{
    public class GetProgramNamesResponse
    {
        public List<string> Programs { get; set; }
    }
}
