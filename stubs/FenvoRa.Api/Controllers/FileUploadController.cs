/*
 * File uploads: a signed-in user posts a file (multipart "File"); it is kept in memory and served
 * back, to anyone holding its address, at the FileUri the upload answers with.
 */
using FenvoRa.Api.Data;
using FenvoRa.LordeLin.Features.FileUpload;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize]
    public class FileUploadController(Store store) : ApiControllerBase(store)
    {
        [HttpPost]
        public async Task<IActionResult> UploadFile(IFormFile file)
        {
            var invalid = Invalid(("File", "File is empty", file == null || file.Length == 0));
            if (invalid != null)
                return invalid;

            using var content = new MemoryStream();
            await file.CopyToAsync(content);
            var stored = new StoredFile
            {
                FileName = Path.GetFileName(file.FileName),
                ContentType = string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType,
                Content = content.ToArray()
            };
            Store.Files.Add(stored);
            return Ok(new FileUploadResponse { FileUri = Url.Action(nameof(GetFile), null, new { id = stored.Id }, Request.Scheme) });
        }

        [HttpGet]
        [AllowAnonymous]
        public IActionResult GetFile(Guid id)
        {
            var stored = Store.Files.FirstOrDefault(f => f.Id == id);
            if (stored == null)
                return NotFound("File");
            return File(stored.Content, stored.ContentType);
        }
    }
}
