/*
 * Wraps the backend plan endpoints as typed async calls. Each method passes one relative route,
 * and for POST and PUT a body, to the injected IHttpService and returns its ApiResponseWrapper as
 * is. The class keeps no state besides that service, so its methods can be called in any order.
 * Reads use GET, list queries and creation use POST, edits use PUT and removal uses DELETE.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    public class PlanClient : IPlanClient
    {
        /// <summary>
        /// This is the only dependency and every method delegates to it, so sending, routing and
        /// wrapping are all decided by that service.
        /// </summary>
        private readonly IHttpService _httpService;

        public PlanClient(IHttpService httpService)
        {
            _httpService = httpService;
        }
        public async Task<ApiResponseWrapper<GetProgramNamesResponse>> GetPrograms(string tradeTerminalType)
        {
            // The terminal type is interpolated into the query string, so "abc" yields
            // Plans/GetPrograms?tradeTerminalType=abc.
            return await _httpService.Get<GetProgramNamesResponse>($"Plans/GetPrograms?tradeTerminalType={tradeTerminalType}");
        }

        public async Task<ApiResponseWrapper<GetPlansResponse>> GetPlansByProgram(GetAllRecordInput input)
        {
            // The request goes to the GetPlansByTradeType route and carries the same
            // GetAllRecordInput body type that GetPlans sends to its own route.
            return await _httpService.Post<GetAllRecordInput, GetPlansResponse>("Plans/GetPlansByTradeType", input);
        }

        public async Task<ApiResponseWrapper<CreateOrEditPlanDto>> GetPlan(string id)
        {
            return await _httpService.Get<CreateOrEditPlanDto>($"Plans/GetPlan?Id={id}");
        }

        public async Task<ApiResponseWrapper<GetPlansResponse>> GetPlans(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, GetPlansResponse>("Plans/GetPlans", input);
        }

        public async Task<ApiResponseWrapper<GetPlansResponse>> GetAllPlans()
        {
            // Uses the body-less Post overload, so no paging or filter input reaches the server.
            return await _httpService.Post<GetPlansResponse>($"Plans/GetAllPlans");
        }

        public async Task<ApiResponseWrapper<ResponseDto>> CreatePlan(CreateOrEditPlanDto input)
        {
            return await _httpService.Post<CreateOrEditPlanDto, ResponseDto>("Plans/CreatePlan", input);
        }

        public async Task<ApiResponseWrapper<string>> UpdatePlan(CreateOrEditPlanDto input)
        {
            return await _httpService.Put<CreateOrEditPlanDto, string>("Plans/UpdatePlan", input);
        }

        public async Task<ApiResponseWrapper<string>> UpdatePlan(SelectedPlanDto input)
        {
            // This overload targets the same UpdatePlan route as the CreateOrEditPlanDto version,
            // so only the serialized body shape differs.
            return await _httpService.Put<SelectedPlanDto, string>("Plans/UpdatePlan", input);
        }

        public async Task<ApiResponseWrapper<string>> DeletePlan(string id)
        {
            // The id travels as a query value, and the response body is read as a string.
            return await _httpService.Delete<string>($"Plans/DeletePlan?id={id}");
        }
    }
}
