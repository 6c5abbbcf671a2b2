/*
 * Wraps the backend's BrokerServers endpoints as typed calls. Each method hands a relative route
 * and its request to the injected IHttpService and returns the ApiResponseWrapper unchanged. Reads
 * and creates go out as POST with the query or command as the body, updates go out as PUT, and
 * deletes go out as DELETE. The class holds no state besides the service, so its methods can be
 * called in any order.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.CreateBrokerServer;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.UpdateBrokerServer;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServerForEdit;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServers;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers;

public class BrokerServersClient : IBrokerServersClient
{
    /// <summary>
    /// Set once by the constructor and shared by every method; each call also passes
    /// HttpClientType.DefaultClient as the client name.
    /// </summary>
    private readonly IHttpService _httpService;

    public BrokerServersClient(IHttpService httpService)
    {
        _httpService = httpService;
    }

    public async Task<ApiResponseWrapper<GetBrokerServerForEditResponse>> GetBrokerServer(GetBrokerServerForEditQuery request)
    {
        return await _httpService.Post<GetBrokerServerForEditQuery, GetBrokerServerForEditResponse>("BrokerServers/GetBrokerServer", request,HttpClientType.DefaultClient);
    }

    public async Task<ApiResponseWrapper<GetBrokerServersResponse>> GetBrokerServers(GetBrokerServersQuery request)
    {
        return await _httpService.Post<GetBrokerServersQuery, GetBrokerServersResponse>("BrokerServers/GetBrokerServers", request,HttpClientType.DefaultClient);
    }     

    public async Task<ApiResponseWrapper<CreateBrokerServerResponse>> CreateBrokerServer(CreateBrokerServerCommand request)
    {
        return await _httpService.Post<CreateBrokerServerCommand, CreateBrokerServerResponse>("BrokerServers/CreateBrokerServer", request,HttpClientType.DefaultClient);
    }

    public async Task<ApiResponseWrapper<string>> UpdateBrokerServer(UpdateBrokerServerCommand request)
    {
        return await _httpService.Put<UpdateBrokerServerCommand, string>("BrokerServers/UpdateBrokerServer", request,HttpClientType.DefaultClient);
    }

    public async Task<ApiResponseWrapper<string>> DeleteBrokerServer(string id)
    {
        // Only the id is sent, as a query-string value; the request carries no body.
        return await _httpService.Delete<string>($"BrokerServers/DeleteBrokerServer?id={id}",HttpClientType.DefaultClient);
    }
}
