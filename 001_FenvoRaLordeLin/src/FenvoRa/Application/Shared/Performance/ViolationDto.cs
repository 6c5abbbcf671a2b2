/*
 * A rule violation recorded against a trade account: the reason given and whether it is a hard one.
 */
namespace FenvoRa.Application.Shared.Performance
{
    public class ViolationDto
    {
        public string Description { get; set; }
        public bool IsHard { get; set; }
    }
}
