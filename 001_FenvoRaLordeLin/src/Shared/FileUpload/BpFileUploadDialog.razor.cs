/*
 * Holds the edited FileName and the dialog's two exits, which the render tree wires to its Submit
 * and Cancel buttons.
 */
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.FileUpload;

public partial class BpFileUploadDialog : ComponentBase
{
    [Parameter]
    public string FileName { get; set; }
    
    [Inject]
    private ISnackbar Snackbar { get; set; }
    
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    private void RenameFile()
    {
        // FileName comes back unchanged if never edited, because the text field's ValueChanged
        // callback is what writes edits into it.
        MudDialog.Close(DialogResult.Ok(FileName));
    }

    private void Cancel()
    {
        Snackbar.Add(Resource.File_upload_has_been_cancelled, Severity.Success);
        MudDialog.Cancel();
    }
}
