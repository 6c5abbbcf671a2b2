/*
 * The dashboard's headline figures.
 */
namespace FenvoRa.LordeLin.Features.Dashboard.Queries.GetHeadlines
{
    public class GetHeadlinesResponse
    {
    }
}
