/*
 * Declares the plan stage calls: one stage by id, all stages of a plan by planId, create, update,
 * delete, and broker servers as drop-down items. UpdateOrder takes the whole list of stages at
 * once rather than a single stage.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IPlanStageClient
    {
        Task<ApiResponseWrapper<CreateOrEditPlanStageDto>> GetPlanStage(string id);

        Task<ApiResponseWrapper<List<CreateOrEditPlanStageDto>>> GetPlanStages(string planId);

        Task<ApiResponseWrapper<ResponseDto>> CreatePlanStage(CreateOrEditPlanStageDto input);

        Task<ApiResponseWrapper<string>> UpdatePlanStage(CreateOrEditPlanStageDto input);

        Task<ApiResponseWrapper<string>> DeletePlanStage(string id);

        Task<ApiResponseWrapper<List<DropDownDTO>>> GetBrokerServers();

        Task<ApiResponseWrapper<string>> UpdateOrder(List<CreateOrEditPlanStageDto> request);
    }
}
