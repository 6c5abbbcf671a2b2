/*
 * Sends the consumers' requests to the backend through a named HttpClient and wraps each answer in
 * an ApiResponseWrapper: the payload on success, the server's ApiErrorResponse on failure.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Services;

public interface IHttpService
{
    Task<ApiResponseWrapper<TResponse>> Get<TResponse>(string url, string clientName = HttpClientType.DefaultClient);

    Task<ApiResponseWrapper<TResponse>> Post<TRequest, TResponse>(string url, TRequest request, string clientName = HttpClientType.DefaultClient);

    Task<ApiResponseWrapper<TResponse>> Post<TResponse>(string url, string clientName = HttpClientType.DefaultClient);

    Task<ApiResponseWrapper<TResponse>> PostFormData<TRequest, TResponse>(string url, TRequest request, string clientName = HttpClientType.DefaultClient, CancellationToken cancellationToken = default) where TRequest : HttpContent;

    Task<ApiResponseWrapper<TResponse>> Put<TRequest, TResponse>(string url, TRequest request, string clientName = HttpClientType.DefaultClient);

    Task<ApiResponseWrapper<TResponse>> Delete<TResponse>(string url, string clientName = HttpClientType.DefaultClient);
}
