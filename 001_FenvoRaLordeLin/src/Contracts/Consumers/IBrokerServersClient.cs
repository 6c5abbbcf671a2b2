/*
 * Declares the broker server calls: one server for editing, a list by query, create with its own
 * typed answer, update, and delete by string id. Every answer arrives in an ApiResponseWrapper, so
 * callers check for success before using the payload.
 */
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.CreateBrokerServer;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.UpdateBrokerServer;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServerForEdit;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServers;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IBrokerServersClient
    {
        Task<ApiResponseWrapper<GetBrokerServerForEditResponse>> GetBrokerServer(GetBrokerServerForEditQuery request);

        Task<ApiResponseWrapper<GetBrokerServersResponse>> GetBrokerServers(GetBrokerServersQuery request);

        Task<ApiResponseWrapper<CreateBrokerServerResponse>> CreateBrokerServer(CreateBrokerServerCommand request);

        Task<ApiResponseWrapper<string>> UpdateBrokerServer(UpdateBrokerServerCommand request);

        Task<ApiResponseWrapper<string>> DeleteBrokerServer(string id);
    }
}
