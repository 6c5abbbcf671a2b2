/*
 * Wraps the backend plan-stage endpoints as typed async calls that forward a route and an optional
 * body to IHttpService. Single stages are read, created, edited and deleted by id or DTO, and the
 * stages of one plan are listed by its planId. Reordering sends the whole list in one request, and
 * the broker server lookup feeds dropdowns. No state is kept between calls.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    public class PlanStageClient : IPlanStageClient
    {
        private readonly IHttpService _httpService;

        public PlanStageClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<ApiResponseWrapper<CreateOrEditPlanStageDto>> GetPlanStage(string id)
        {
            return await _httpService.Get<CreateOrEditPlanStageDto>($"PlanStages/GetPlanStage?Id={id}");
        }

        public async Task<ApiResponseWrapper<List<CreateOrEditPlanStageDto>>> GetPlanStages(string planId)
        {
            // Returns a plain list of all stages for the given plan rather than a paged result.
            return await _httpService.Get<List<CreateOrEditPlanStageDto>>($"PlanStages/GetPlanStages?planId={planId}");
        }

        public async Task<ApiResponseWrapper<ResponseDto>> CreatePlanStage(CreateOrEditPlanStageDto input)
        {
            return await _httpService.Post<CreateOrEditPlanStageDto, ResponseDto>("PlanStages/CreatePlanStage", input);
        }

        public async Task<ApiResponseWrapper<string>> UpdatePlanStage(CreateOrEditPlanStageDto input)
        {
            return await _httpService.Put<CreateOrEditPlanStageDto, string>("PlanStages/UpdatePlanStage", input);
        }

        public async Task<ApiResponseWrapper<string>> DeletePlanStage(string id)
        {
            return await _httpService.Delete<string>($"PlanStages/DeletePlanStage?id={id}");
        }

        public async Task<ApiResponseWrapper<List<DropDownDTO>>> GetBrokerServers()
        {
            // Takes no input and returns dropdown entries for choosing a broker server.
            return await _httpService.Get<List<DropDownDTO>>($"PlanStages/GetBrokerServers");
        }

        public async Task<ApiResponseWrapper<string>> UpdateOrder(List<CreateOrEditPlanStageDto> request)
        {
            // Sends all the supplied stages as one PUT body, so the server receives every new
            // position in a single request instead of one call per stage.
            return await _httpService.Put<List<CreateOrEditPlanStageDto>, string>("PlanStages/UpdateOrder", request);
        }
    }
}
