/*
 * Shows a blocking update dialog when script code reports a new version, then reloads the page. On
 * initialization it passes a DotNetObjectReference to itself and the name OnUpdateAvailable to the
 * JS function registerForUpdateAvailableNotification, which can later invoke that method. The
 * method waits until the user closes UpdateDialog before calling location.reload. Registration
 * errors are only written to the console, and Dispose releases the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Shared.Updates;

public partial class UpdateDetector : ComponentBase, IDisposable
{
    [Inject] private IDialogService Dialog { get; set; } = null!;
    [Inject] private IJSRuntime _jsRuntime { get; set; } = null!;
    private DotNetObjectReference<UpdateDetector> _objectReference;


    DialogOptions disableBackdropClick = new()
    {
        BackdropClick = false,
        CloseButton = false,
        CloseOnEscapeKey = false,
        BackgroundClass = "background-blur"
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Defines the background-blur class that both this component and OfflineDetector use as
        // the dialog BackgroundClass.
        builder.AddMarkupContent(0, "<style>\n    .background-blur  {\n        backdrop-filter: blur(10px);\n    }\n</style>");
    }

    protected override async Task OnInitializedAsync()
    {
        await RegisterForUpdateAvailableNotification();
    }

    async Task RegisterForUpdateAvailableNotification()
    {
        try
        {
            await _jsRuntime.InvokeAsync<object>("registerForUpdateAvailableNotification", _objectReference = DotNetObjectReference.Create(this), "OnUpdateAvailable");
        }
        catch (Exception e)
        {
            Console.WriteLine($"Error occurred while registering for update: {e.Message}");
        }
    }

    [JSInvokable("OnUpdateAvailable")]
    public async Task OnUpdateAvailable()
    {
        var dialog = await Dialog.ShowAsync<UpdateDialog>("Normevex Application Update", disableBackdropClick);
        await dialog.Result;

        _jsRuntime.InvokeVoidAsync("location.reload");
        StateHasChanged();
    }

    public void Dispose() => _objectReference?.Dispose();
}
