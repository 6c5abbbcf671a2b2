/*
 * Code-behind for a read-only report dialog whose markup shows ReportForEdit's fields and status,
 * downloads the file through JavaScript interop and closes with an Ok result.
 */
using FenvoRa.LordeLin.Features.Reports.GetReportForEdit;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Reporting;

public partial class ViewReportDialog
{
    [Inject] private IJSRuntime Js { get; set; }

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

    [Parameter] public ReportForEdit ReportForEdit { get; set; } = new();

    private async Task DownloadReport(string reportFileName, string reportFileUri)
    {
        // Calls a browser-side triggerFileDownload function with the name and URI, so the host
        // page must define that function.
        await Js.InvokeVoidAsync("triggerFileDownload", reportFileName, reportFileUri);
    }

    private void Close()
    {
        MudDialog.Close(DialogResult.Ok(true));
    }
}
