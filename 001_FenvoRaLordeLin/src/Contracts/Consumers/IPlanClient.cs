/*
 * Declares the plan calls: program names by trade terminal type, plans by program or by page, all
 * plans, one plan by id, create, two updates and delete. UpdatePlan is overloaded, so which one
 * runs depends on whether a CreateOrEditPlanDto or a SelectedPlanDto is passed.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IPlanClient
    {
        Task<ApiResponseWrapper<GetProgramNamesResponse>> GetPrograms(string tradeTerminalType);

        Task<ApiResponseWrapper<GetPlansResponse>> GetPlansByProgram(GetAllRecordInput input);

        Task<ApiResponseWrapper<CreateOrEditPlanDto>> GetPlan(string id);

        Task<ApiResponseWrapper<GetPlansResponse>> GetPlans(GetAllRecordInput input);

        Task<ApiResponseWrapper<GetPlansResponse>> GetAllPlans();

        Task<ApiResponseWrapper<ResponseDto>> CreatePlan(CreateOrEditPlanDto input);

        Task<ApiResponseWrapper<string>> UpdatePlan(CreateOrEditPlanDto input);

        Task<ApiResponseWrapper<string>> UpdatePlan(SelectedPlanDto input);

        Task<ApiResponseWrapper<string>> DeletePlan(string id);
    }
}
