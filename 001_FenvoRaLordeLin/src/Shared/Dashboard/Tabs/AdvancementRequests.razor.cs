/*
 * Feeds a server-paged MudTable of advancement requests from the cascaded admin SignalR hub. The
 * table calls ServerAdvancementReload with its page state, and the filter setter stores the text
 * and asks the table to reload. The approve and disapprove handlers call hub methods, show the
 * returned text and then reload the table. _isLoading is set when filtering starts and cleared
 * after a successful load.
 */
using System;
using System.Threading.Tasks;
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Performance;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using FenvoRa.AppResources;
using Microsoft.AspNetCore.SignalR.Client;

namespace FenvoRa.LordeLin.Shared.Dashboard.Tabs;


public partial class AdvancementRequests
{

    [CascadingParameter] 
    private HubConnection adminHub { get; set; }

   private async Task<TableData<AdvancementRequestDto>> ServerAdvancementReload(TableState state, CancellationToken cancellationToken)
   {
       // Page is zero-based, so page 2 with 10 rows per page skips 20 rows, and the hub is also
       // sent the one-based page number, 3.
       var skip = state.Page * state.PageSize;
       try
       {
           var advancementResult = await adminHub.InvokeAsync<PagedResultDto<AdvancementRequestDto>>(
               "GetAdvRequests",
               skip,
               state.PageSize,
               state.Page + 1,
               state.PageSize,
               true,   
               FilterString,
               state.SortLabel);
           var data = advancementResult.Items;
           _isLoading = false;
           return new TableData<AdvancementRequestDto>()  
           {
               TotalItems = advancementResult.TotalRows,
               Items = data
           };
       }
       catch (Exception exception)
       {
           // On any hub failure the message is shown and an empty result is returned, so the table
           // shows no rows.
           Snackbar.Add(exception.Message, Severity.Error);
           return new TableData<AdvancementRequestDto>();
       }
   }


   private string _filterString;

   private string FilterString
   {
       get => _filterString;
       set
       {
           _isLoading = true;
           _filterString = value;
               AdvancementTable.ReloadServerData();
       }
   }

   private void FilterAdvancementRequests(string text)
   {
       FilterString = text;
   }
   public MudTable<AdvancementRequestDto> AdvancementTable { get; set; }

   /// <summary>
   /// Approve Advancement
   /// </summary>
   private async Task OnClickApprove(Guid advancementRequestId)
   {
       // The hub replies with a message that is shown to the user, and the reload then fetches the
       // updated list.
       var result = await adminHub.InvokeAsync<string>("ApproveAdvancement", advancementRequestId);
       Snackbar.Add(result);
       await AdvancementTable.ReloadServerData();
   }


   /// <summary>
   /// Disapprove Advancement
   /// </summary>
   private async Task OnClickDisapprove(Guid advancementRequestId)
   {
       // A fixed reason text is sent along with the request id.
       var result = await adminHub.InvokeAsync<string>("DisapproveAdvancement", advancementRequestId,"Disapproved");
       Snackbar.Add(result);
       await AdvancementTable.ReloadServerData();
   }
    

   [Inject]
   private ISnackbar Snackbar { get; set; }

   private bool _isLoading = true;  
}
