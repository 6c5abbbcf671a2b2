/*
 * Sends each request through the named HttpClient with the stored access token as bearer and
 * wraps the answer: a success carries the payload read from the body, a failure the
 * ApiErrorResponse the server sent (or one made from the status when the body holds none).
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Services;

public class HttpService : IHttpService
{
    #region Fields

    /// <summary>
    /// The web defaults read and write camelCase names and match property names without regard to
    /// case. One static instance serves request bodies, payloads and error bodies alike.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly IAccessTokenProvider _accessTokenProvider;

    public HttpService(IHttpClientFactory httpClientFactory, IAccessTokenProvider accessTokenProvider)
    {
        _httpClientFactory = httpClientFactory;
        _accessTokenProvider = accessTokenProvider;
    }

    #endregion

    #region IHttpService Members

    /// <summary>
    /// Each helper builds a new HttpRequestMessage, because a message can be sent only once.
    /// </summary>
    public Task<ApiResponseWrapper<TResponse>> Get<TResponse>(string url, string clientName = HttpClientType.DefaultClient) =>
        Send<TResponse>(new HttpRequestMessage(HttpMethod.Get, url), clientName);

    public Task<ApiResponseWrapper<TResponse>> Post<TRequest, TResponse>(string url, TRequest request, string clientName = HttpClientType.DefaultClient) =>
        Send<TResponse>(new HttpRequestMessage(HttpMethod.Post, url) { Content = JsonContent.Create(request, options: JsonOptions) }, clientName);

    public Task<ApiResponseWrapper<TResponse>> Post<TResponse>(string url, string clientName = HttpClientType.DefaultClient) =>
        Send<TResponse>(new HttpRequestMessage(HttpMethod.Post, url), clientName);

    /// <summary>
    /// The caller's HttpContent, such as multipart form data, is sent as is. This is the only
    /// helper that passes a cancellation token through.
    /// </summary>
    public Task<ApiResponseWrapper<TResponse>> PostFormData<TRequest, TResponse>(string url, TRequest request, string clientName = HttpClientType.DefaultClient, CancellationToken cancellationToken = default) where TRequest : HttpContent =>
        Send<TResponse>(new HttpRequestMessage(HttpMethod.Post, url) { Content = request }, clientName, cancellationToken);

    public Task<ApiResponseWrapper<TResponse>> Put<TRequest, TResponse>(string url, TRequest request, string clientName = HttpClientType.DefaultClient) =>
        Send<TResponse>(new HttpRequestMessage(HttpMethod.Put, url) { Content = JsonContent.Create(request, options: JsonOptions) }, clientName);

    public Task<ApiResponseWrapper<TResponse>> Delete<TResponse>(string url, string clientName = HttpClientType.DefaultClient) =>
        Send<TResponse>(new HttpRequestMessage(HttpMethod.Delete, url), clientName);

    #endregion

    #region Methods

    private async Task<ApiResponseWrapper<TResponse>> Send<TResponse>(HttpRequestMessage request, string clientName, CancellationToken cancellationToken = default)
    {
        // The token is read fresh for every request. A missing or blank token means the request
        // goes out with no Authorization header.
        var accessToken = await _accessTokenProvider.TryGetAccessToken();
        if (!string.IsNullOrWhiteSpace(accessToken))
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

        // A non-success status does not throw. It is turned into a failure wrapper below. Network
        // errors from SendAsync still reach the caller.
        var response = await _httpClientFactory.CreateClient(clientName).SendAsync(request, cancellationToken);
        var body = await response.Content.ReadAsStringAsync(cancellationToken);
        // This matches any media type containing "json", for example both "application/json" and
        // "application/problem+json". It is false when there is no Content-Type header.
        var isJson = response.Content.Headers.ContentType?.MediaType?.Contains("json") == true;

        if (response.IsSuccessStatusCode)
        {
            // An empty success body, as with a 204, yields default(TResponse): null for a
            // reference type, 0 for an int.
            if (string.IsNullOrEmpty(body))
                return new ApiResponseWrapper<TResponse>(default(TResponse), true, response.StatusCode);
            // Plain text goes back raw when a string is wanted. A JSON string body still goes
            // through the deserializer, so a body of "\"ok\"" becomes ok without the quotes.
            if (typeof(TResponse) == typeof(string) && !isJson)
                return new ApiResponseWrapper<TResponse>((TResponse)(object)body, true, response.StatusCode);
            // A malformed success body throws JsonException to the caller, unlike the error path
            // below.
            return new ApiResponseWrapper<TResponse>(JsonSerializer.Deserialize<TResponse>(body, JsonOptions), true, response.StatusCode);
        }

        ApiErrorResponse error = null;
        if (isJson && !string.IsNullOrEmpty(body))
        {
            // An unreadable error body is swallowed, so the fallback below takes over.
            try { error = JsonSerializer.Deserialize<ApiErrorResponse>(body, JsonOptions); }
            catch (JsonException) { }
        }
        // The fallback is also used when the JSON body is the literal null. The raw body becomes
        // the message only when it isn't JSON: a 502 with an HTML page keeps that HTML as
        // ErrorMessage.
        error ??= new ApiErrorResponse { Title = response.ReasonPhrase, ErrorMessage = isJson ? null : body };
        // Status 0 means the body did not set one, so it is filled in from the response: a 404
        // gives 404.
        if (error.Status == 0)
            error.Status = (int)response.StatusCode;
        return new ApiResponseWrapper<TResponse>(error, false, response.StatusCode);
    }

    #endregion
}
