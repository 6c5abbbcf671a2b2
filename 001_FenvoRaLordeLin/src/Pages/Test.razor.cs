/*
 * Sends a template string and sample data to a server hub method and shows the text the server
 * returns.
 */
using System.Threading.Tasks;
using FenvoRa.LordeLin.Contracts.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.SignalR.Client;

namespace FenvoRa.LordeLin.Pages;

[Route("/test")]
public class Test : ComponentBase
{
    [Inject] private IDashboardHub dashboardHub { get; set; }
    private string parsedText = "";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, parsedText);
    }

    protected override async Task OnInitializedAsync()
    {
        
        // The connection comes from the dashboard hub service, and the page renders an empty
        // string until the call returns.
        var hubConnection = await dashboardHub.HubConnection();
        var dataToParse = new {
                                  FirstName = "John",
                                  LastName = "Doe",
                                  Age = 42
                              };
        var template = "Hello {{FirstName}} {{LastName}}. You are {{Age}} years old.";
                              
        // The server method is invoked by name, so its name and argument order must match the
        // server hub. An exception here ends initialization.
        parsedText = await hubConnection.InvokeAsync<string>("ParserFluentExample", template, dataToParse);
        this.InvokeAsync(StateHasChanged);

    }
}
