/*
 * Sends a multipart form, built by the caller, to the backend's fileUpload/uploadFile route
 * through IHttpService.PostFormData and returns the typed upload result.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.FileUpload;
using FenvoRa.LordeLin.Models;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Consumers;

public class FileUploadClient : IFileUploadClient
{
    private readonly IHttpService _httpService;

    public FileUploadClient(IHttpService httpService)
    {
        _httpService = httpService;
    }

    /// <summary>
    ///     Uploads a file to the remote server.
    /// </summary>
    public async Task<ApiResponseWrapper<FileUploadResponse>> UploadFile(MultipartFormDataContent request)
    {
        // Passes CancellationToken.None, so a caller of this method cannot cancel the upload
        // through a token.
        return await _httpService.PostFormData<MultipartFormDataContent, FileUploadResponse>("fileUpload/uploadFile", request, HttpClientType.DefaultClient,CancellationToken.None);
    }
}
