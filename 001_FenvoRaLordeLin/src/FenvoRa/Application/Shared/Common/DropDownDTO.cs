/*
 * One choice of a drop-down: the text shown and the id of the record it stands for.
 */
namespace FenvoRa.Application.Shared.Common
{
    public class DropDownDTO
    {
        public Guid GuidId { get; set; }
        public string Text { get; set; }
    }
}
