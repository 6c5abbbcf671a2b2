/*
 * Declares the single parameterless call that fetches the dashboard's headline data.
 */
using FenvoRa.LordeLin.Features.Dashboard.Queries.GetHeadlines;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IDashboardClient
    {
        Task<ApiResponseWrapper<GetHeadlinesResponse>> GetHeadlinesData();
    }
}
