/*
 * The backend's file upload endpoint.
 */
using FenvoRa.LordeLin.Features.FileUpload;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IFileUploadClient
    {
        /// <summary>
        /// Takes a multipart body built by the caller and returns a FileUploadResponse wrapped in
        /// an ApiResponseWrapper.
        /// </summary>
        Task<ApiResponseWrapper<FileUploadResponse>> UploadFile(MultipartFormDataContent request);
    }
}
