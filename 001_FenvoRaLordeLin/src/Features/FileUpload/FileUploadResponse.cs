/*
 * The answer to a file upload: the address the stored file is served at.
 */
namespace FenvoRa.LordeLin.Features.FileUpload
{
    public class FileUploadResponse
    {
        public string FileUri { get; set; }
    }
}
