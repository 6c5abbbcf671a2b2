/*
 * Fetches the dashboard headline figures with a single bodiless POST to Dashboard/GetHeadlinesData
 * and returns the typed wrapper that IHttpService gives back.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Dashboard.Queries.GetHeadlines;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers;

public class DashboardClient : IDashboardClient
{
    private readonly IHttpService _httpService;

    public DashboardClient(IHttpService httpService)
    {
        _httpService = httpService;
    }

    public async Task<ApiResponseWrapper<GetHeadlinesResponse>> GetHeadlinesData()
    {
        return await _httpService.Post<GetHeadlinesResponse>("Dashboard/GetHeadlinesData", HttpClientType.DefaultClient);
    }

}
