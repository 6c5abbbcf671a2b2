/*
 * Picks one image for a KYC upload: a button opening the browser's file picker (limited to the
 * allowed extensions), then checks of the extension and size, each refused with its message. With
 * ShowRenameFileDialog the user may rename the file in BpFileUploadDialog first. The chosen file is
 * handed on as a StreamContent carrying a "FileName" header, after its preview (a data URL) has
 * been handed to OnImageSrcChanged; Remove hands the same content to OnFileUnSelected and clears
 * the preview.
 */
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.FileUpload;

public class KycFileUpload : ComponentBase
{
    [Parameter] public string ButtonId { get; set; }
    [Parameter] public string UploadFileButtonIcon { get; set; }
    [Parameter] public string UploadFileButtonName { get; set; }

    /// <summary>
    /// Comma-separated, e.g. ".jpg,.png"; empty allows any.
    /// </summary>
    [Parameter] public string AllowedExtensions { get; set; }

    /// <summary>
    /// In bytes.
    /// </summary>
    [Parameter] public long AllowedFileSize { get; set; }
    [Parameter] public bool ShowRenameFileDialog { get; set; }
    [Parameter] public EventCallback<StreamContent> OnFileSelected { get; set; }
    [Parameter] public EventCallback<StreamContent> OnFileUnSelected { get; set; }
    [Parameter] public EventCallback<string> OnImageSrcChanged { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IDialogService DialogService { get; set; }

    private StreamContent SelectedFile { get; set; }
    private string SelectedFileName { get; set; }

    /// <summary>
    /// Whether the user was offered to rename the file before it was sent.
    /// </summary>
    public bool GetFileRenameAllowed() => ShowRenameFileDialog;

    private async Task FileChanged(InputFileChangeEventArgs e)
    {
        var file = e.File;
        var allowed = (AllowedExtensions ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (allowed.Length > 0 && !allowed.Contains(Path.GetExtension(file.Name), StringComparer.OrdinalIgnoreCase))
        {
            Snackbar.Add(Resource.The_selected_file_extension_is_not_allowed, Severity.Error);
            return;
        }
        if (file.Size > AllowedFileSize)
        {
            Snackbar.Add(Resource.The_selected_file_exceeds_the_allowed_maximum_size_limit, Severity.Error);
            return;
        }

        var fileName = file.Name;
        if (ShowRenameFileDialog)
        {
            var parameters = new DialogParameters<BpFileUploadDialog> { { x => x.FileName, fileName } };
            var result = await (await DialogService.ShowAsync<BpFileUploadDialog>(Resource.File_Rename, parameters)).Result;
            if (result.Canceled)
                return;
            fileName = result.Data as string;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                Snackbar.Add(Resource.Invalid_file_name, Severity.Error);
                return;
            }
        }

        using var buffer = new MemoryStream();
        await using (var stream = file.OpenReadStream(AllowedFileSize))
            await stream.CopyToAsync(buffer);
        var bytes = buffer.ToArray();

        SelectedFile = new StreamContent(new MemoryStream(bytes));
        SelectedFile.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType);
        SelectedFile.Headers.Add("FileName", fileName);
        SelectedFileName = fileName;

        await OnImageSrcChanged.InvokeAsync($"data:{SelectedFile.Headers.ContentType.MediaType};base64,{Convert.ToBase64String(bytes)}");
        await OnFileSelected.InvokeAsync(SelectedFile);
    }

    private async Task Remove()
    {
        var file = SelectedFile;
        SelectedFile = null;
        SelectedFileName = null;
        await OnImageSrcChanged.InvokeAsync(null);
        await OnFileUnSelected.InvokeAsync(file);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<InputFile>(0);
        builder.AddAttribute(1, "id", ButtonId);
        builder.AddAttribute(2, "accept", AllowedExtensions);
        builder.AddAttribute(3, "hidden", true);
        builder.AddComponentParameter(4, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, FileChanged));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(5);
        builder.AddComponentParameter(6, "HtmlTag", "label");
        builder.AddAttribute(7, "for", ButtonId);
        builder.AddComponentParameter(8, "Variant", Variant.Filled);
        builder.AddComponentParameter(9, "Color", Color.Primary);
        builder.AddComponentParameter(10, "StartIcon", UploadFileButtonIcon);
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, UploadFileButtonName)));
        builder.CloseComponent();

        if (SelectedFile != null)
        {
            builder.OpenComponent<MudChip<string>>(13);
            builder.AddComponentParameter(14, "Text", SelectedFileName);
            builder.AddComponentParameter(15, "OnClose", EventCallback.Factory.Create<MudChip<string>>(this, Remove));
            builder.AddComponentParameter(16, "CloseIcon", Icons.Material.Filled.Close);
            builder.AddAttribute(17, "title", Resource.Remove);
            builder.CloseComponent();
        }
    }
}
