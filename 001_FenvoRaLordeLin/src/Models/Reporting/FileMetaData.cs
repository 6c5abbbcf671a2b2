/*
 * Describes a stored file by content type, name and location, with a default flag.
 */
namespace FenvoRa.LordeLin.Models.Reporting
{
    public class FileMetaData
    {
        public string ContentType { get; set; }

        public string FileName { get; set; }

        public string FileUri { get; set; }

        public bool IsDefault { get; set; }
    }
}
