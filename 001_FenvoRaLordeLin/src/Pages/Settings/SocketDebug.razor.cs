using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using System.Threading.Tasks;
using FenvoRa.LordeLin.Contracts.Services;
using Microsoft.JSInterop;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Settings;

[Route("/socketdebug")]
public class SocketDebug : ComponentBase, IDisposable
{
    [Inject]
    private IDashboardHub hubConnection { get; set; }

    [Inject]
    private IJSRuntime JSRuntime { get; set; }
    
    private bool streaming;
    private MudPaper terminalPaper;
    private IDisposable socketEventHandler;
    protected class LogEntry
    {
        public DateTime Timestamp { get; set; }
        public string Message { get; set; }
    }
    
    private List<LogEntry> logs = new List<LogEntry>();
    private string buttonText = "Start Stream";
    private string selectedUpdateType = "OnDealUpdate";
    private string accountNumber = "";


    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.AddMarkupContent(0, "<style>\n    body {\n        overflow-y: hidden;\n        margin: 0;\n        padding: 0;\n    }\n\n    .terminal-container {\n        height: 100vh;\n    }\n\n    .input-section {\n        display: flex;\n        flex-direction: column;\n        margin-bottom: 10px;\n    }\n\n    .input-section label {\n        margin-bottom: 5px;\n    }\n\n    .input-section select, .input-section input {\n        margin-bottom: 10px;\n        padding: 5px;\n    }\n\n    .terminal-style {\n        height: 70vh;\n        max-height: calc(100vh - 50px);\n        overflow-y: auto;\n    }\n</style>\n\n");
        __builder.OpenComponent<global::MudBlazor.MudContainer>(1);
        __builder.AddComponentParameter(2, "Class", "terminal-container");
        __builder.AddAttribute(3, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenElement(4, "div");
            __builder2.AddAttribute(5, "class", "input-section");
            __builder2.AddMarkupContent(6, "<label for=\"updateType\">Select Update Type:</label>\n        ");
            __builder2.OpenElement(7, "select");
            __builder2.AddAttribute(8, "id", "updateType");
            __builder2.AddAttribute(9, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(selectedUpdateType, (System.Globalization.CultureInfo)null));
            __builder2.AddAttribute<Microsoft.AspNetCore.Components.ChangeEventArgs>(10, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => selectedUpdateType = __value, selectedUpdateType, (System.Globalization.CultureInfo)null));
            __builder2.SetUpdatesAttributeName("value");
            __builder2.OpenElement(11, "option");
            __builder2.AddAttribute(12, "value", "OnDealUpdate");
            __builder2.AddContent(13, "DealUpdate");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(14, "\n            ");
            __builder2.OpenElement(15, "option");
            __builder2.AddAttribute(16, "value", "OnPositionUpdate");
            __builder2.AddContent(17, "PositionUpdate");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(18, "\n            ");
            __builder2.OpenElement(19, "option");
            __builder2.AddAttribute(20, "value", "OnProfitUpdate");
            __builder2.AddContent(21, "Profit Update");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(22, "\n\n        ");
            __builder2.AddMarkupContent(23, "<label for=\"accountNumber\">Account Number:</label>\n        ");
            __builder2.OpenElement(24, "input");
            __builder2.AddAttribute(25, "id", "accountNumber");
            __builder2.AddAttribute(26, "type", "number");
            __builder2.AddAttribute(27, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(accountNumber, System.Globalization.CultureInfo.InvariantCulture));
            __builder2.AddAttribute<Microsoft.AspNetCore.Components.ChangeEventArgs>(28, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => accountNumber = __value, accountNumber, System.Globalization.CultureInfo.InvariantCulture));
            __builder2.SetUpdatesAttributeName("value");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(29, "\n\n        ");
            __builder2.OpenComponent<global::MudBlazor.MudButton>(30);
            __builder2.AddComponentParameter(31, "OnClick", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new global::System.Action(SubmitUpdate)))));
            __builder2.AddComponentParameter(32, "Color", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary)));
            __builder2.AddComponentParameter(33, "Variant", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled)));
            __builder2.AddAttribute(34, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(35, "Submit");
            }
            ));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(36, "\n\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudPaper>(37);
            __builder2.AddComponentParameter(38, "Class", "p-4 terminal-style");
            __builder2.AddComponentParameter(39, "Elevation", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4)));
            __builder2.AddAttribute(40, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                foreach (var log in logs)
                {
                    __builder3.OpenElement(41, "div");
                    __builder3.AddContent(42, log.Timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
                    __builder3.AddContent(43, " - ");
                    __builder3.AddContent(44, log.Message);
                    __builder3.CloseElement();
                }
            }
            ));
            __builder2.AddAttribute(41, "id", "terminal");
            __builder2.AddComponentReferenceCapture(45, (__value) => {
                terminalPaper = (global::MudBlazor.MudPaper)__value;
            }
            );
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(46, "\n\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudButton>(47);
            __builder2.AddComponentParameter(48, "OnClick", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new global::System.Func<Task>(ToggleDemo)))));
            __builder2.AddComponentParameter(49, "Color", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary)));
            __builder2.AddComponentParameter(50, "Variant", (global::System.Object)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled)));
            __builder2.AddAttribute(51, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(52, buttonText);
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
    
    private async Task ToggleDemo()
    {
        if (!streaming)
        {
            var hub = await hubConnection.HubConnection();
            await hub.SendAsync("SubscribeTradeSocketEvents", selectedUpdateType, accountNumber == "" ? "0" : accountNumber);
            socketEventHandler?.Dispose();
            socketEventHandler = hub.On<string, string>("ReceiveTradeSocketNotification", (socketName, message) =>
            {
                if (socketName != selectedUpdateType)
                {
                    return;
                }
                
                var logEntry = new LogEntry { Timestamp = DateTime.Now, Message = message };
                OutputLogAndScroll(logEntry);    
            });
            streaming = true;
            buttonText = "Stop Stream";
        }
        else
        {
            streaming = false;
            socketEventHandler?.Dispose();
            var hub = await hubConnection.HubConnection();
            await hub.SendAsync("UnsubscribeTradeSocketEvents");
            buttonText = "Start Stream";
        }
    }

    private async void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        Random random = new Random();
        var logEntry = new LogEntry { Timestamp = DateTime.Now, Message = GenerateRandomString(random, 20) };
        OutputLogAndScroll(logEntry);
    }
    
    private async void SubmitUpdate()
    {
        var logEntry = new LogEntry { Timestamp = DateTime.Now, Message = "Submitted " + selectedUpdateType + " for Account " + accountNumber };
        OutputLogAndScroll(logEntry);
    }
    
    private async Task OutputLogAndScroll(LogEntry logEntry)
    {
        logs.Add(logEntry);
        await Task.Delay(50);
        StateHasChanged();
        await JSRuntime.InvokeVoidAsync("scrollToBottom", "terminal");
    }
    
    private string GenerateRandomString(Random random, int length)
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        return new string(Enumerable.Repeat(chars, length)
            .Select(s => s[random.Next(s.Length)]).ToArray());
    }

    public void Dispose() => socketEventHandler?.Dispose();
}
