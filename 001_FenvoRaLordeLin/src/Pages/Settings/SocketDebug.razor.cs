/*
 * A Blazor page at /socketdebug shows a form with a dropdown for the update type, an account
 * number field, a log panel and a start/stop button. Pressing the button to start subscribes
 * through the dashboard's SignalR hub connection and registers a handler for incoming trade socket
 * notifications. Each accepted message, and each Submit click, goes through OutputLogAndScroll,
 * which appends to the shared logs list, re-renders and scrolls the panel. Pressing the button
 * again, or disposing the page, removes the handler registration. The streaming flag decides which
 * branch ToggleStream takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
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
    private IDashboardHub dashboardHub { get; set; }

    [Inject]
    private IJSRuntime JSRuntime { get; set; }
    
    /// <summary>
    /// True between a start press and the next stop press; ToggleStream reads it to pick its
    /// branch.
    /// </summary>
    private bool streaming;
    private MudPaper terminalPaper;
    /// <summary>
    /// Registration returned by hub.On; disposing it detaches the notification handler from the
    /// connection.
    /// </summary>
    private IDisposable socketEventHandler;
    protected class LogEntry
    {
        public DateTime Timestamp { get; set; }
        public string Message { get; set; }
    }
    
    /// <summary>
    /// Every entry ever added stays here, and the whole list is rendered on each re-render.
    /// </summary>
    private List<LogEntry> logs = new List<LogEntry>();
    private string buttonText = "Start Stream";
    /// <summary>
    /// Starts on the first dropdown option's value, so it matches what the select shows before any
    /// change.
    /// </summary>
    private string selectedUpdateType = "OnDealUpdate";
    /// <summary>
    /// An empty string is sent to the hub as "0" when subscribing.
    /// </summary>
    private string accountNumber = "";


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Hides the page's vertical scrollbar, so the log panel, capped at 70vh, does its own
        // scrolling.
        builder.AddMarkupContent(0, "<style>\n    body {\n        overflow-y: hidden;\n        margin: 0;\n        padding: 0;\n    }\n\n    .terminal-container {\n        height: 100vh;\n    }\n\n    .input-section {\n        display: flex;\n        flex-direction: column;\n        margin-bottom: 10px;\n    }\n\n    .input-section label {\n        margin-bottom: 5px;\n    }\n\n    .input-section select, .input-section input {\n        margin-bottom: 10px;\n        padding: 5px;\n    }\n\n    .terminal-style {\n        height: 70vh;\n        max-height: calc(100vh - 50px);\n        overflow-y: auto;\n    }\n</style>\n\n");
        builder.OpenComponent<MudContainer>(1);
        builder.AddComponentParameter(2, "Class", "terminal-container");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)((container) => {
            container.OpenElement(4, "div");
            container.AddAttribute(5, "class", "input-section");
            container.AddMarkupContent(6, "<label for=\"updateType\">Select Update Type:</label>\n        ");
            container.OpenElement(7, "select");
            container.AddAttribute(8, "id", "updateType");
            container.AddAttribute(9, "value", BindConverter.FormatValue(selectedUpdateType, null));
            // The binder writes the chosen option's value back into selectedUpdateType on change,
            // and the field is read again at the next render.
            container.AddAttribute<ChangeEventArgs>(10, "onchange", EventCallback.Factory.CreateBinder(this, value => selectedUpdateType = value, selectedUpdateType, null));
            container.SetUpdatesAttributeName("value");
            container.OpenElement(11, "option");
            container.AddAttribute(12, "value", "OnDealUpdate");
            container.AddContent(13, "DealUpdate");
            container.CloseElement();
            container.AddMarkupContent(14, "\n            ");
            container.OpenElement(15, "option");
            container.AddAttribute(16, "value", "OnPositionUpdate");
            container.AddContent(17, "PositionUpdate");
            container.CloseElement();
            container.AddMarkupContent(18, "\n            ");
            container.OpenElement(19, "option");
            container.AddAttribute(20, "value", "OnProfitUpdate");
            container.AddContent(21, "Profit Update");
            container.CloseElement();
            container.CloseElement();
            container.AddMarkupContent(22, "\n\n        ");
            container.AddMarkupContent(23, "<label for=\"accountNumber\">Account Number:</label>\n        ");
            container.OpenElement(24, "input");
            container.AddAttribute(25, "id", "accountNumber");
            container.AddAttribute(26, "type", "number");
            container.AddAttribute(27, "value", BindConverter.FormatValue(accountNumber, CultureInfo.InvariantCulture));
            // Stores the raw text of the number input, formatted and parsed with the invariant
            // culture.
            container.AddAttribute<ChangeEventArgs>(28, "onchange", EventCallback.Factory.CreateBinder(this, value => accountNumber = value, accountNumber, CultureInfo.InvariantCulture));
            container.SetUpdatesAttributeName("value");
            container.CloseElement();
            container.AddMarkupContent(29, "\n\n        ");
            container.OpenComponent<MudButton>(30);
            container.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitUpdate));
            container.AddComponentParameter(32, "Color", Color.Primary);
            container.AddComponentParameter(33, "Variant", Variant.Filled);
            container.AddAttribute(34, "ChildContent", (RenderFragment)((button) => {
                button.AddContent(35, "Submit");
            }
            ));
            container.CloseComponent();
            container.CloseElement();
            container.AddMarkupContent(36, "\n\n    ");
            container.OpenComponent<MudPaper>(37);
            container.AddComponentParameter(38, "Class", "p-4 terminal-style");
            container.AddComponentParameter(39, "Elevation", 4);
            container.AddAttribute(40, "ChildContent", (RenderFragment)((paper) => {
                // One div per entry, with the time on a 24-hour clock down to seconds, then " - "
                // and the message.
                foreach (var log in logs)
                {
                    paper.OpenElement(41, "div");
                    paper.AddContent(42, log.Timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
                    paper.AddContent(43, " - ");
                    paper.AddContent(44, log.Message);
                    paper.CloseElement();
                }
            }
            ));
            // Gives the paper the id "terminal", the same id OutputLogAndScroll passes to
            // scrollToBottom.
            container.AddAttribute(41, "id", "terminal");
            // Stores the rendered MudPaper instance in terminalPaper each time the reference is
            // captured.
            container.AddComponentReferenceCapture(45, (component) => {
                terminalPaper = (MudPaper)component;
            }
            );
            container.CloseComponent();
            container.AddMarkupContent(46, "\n\n    ");
            container.OpenComponent<MudButton>(47);
            container.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleStream));
            container.AddComponentParameter(49, "Color", Color.Primary);
            container.AddComponentParameter(50, "Variant", Variant.Filled);
            container.AddAttribute(51, "ChildContent", (RenderFragment)((button) => {
                button.AddContent(52, buttonText);
            }
            ));
            container.CloseComponent();
        }
        ));
        builder.CloseComponent();
    }
    
    private async Task ToggleStream()
    {
        if (!streaming)
        {
            var hub = await dashboardHub.HubConnection();
            // The account is sent as typed; for example an empty field sends "0", while "12345" is
            // sent as "12345".
            await hub.SendAsync("SubscribeTradeSocketEvents", selectedUpdateType, accountNumber == "" ? "0" : accountNumber);
            // Drops any earlier registration first, so only one handler is attached at a time.
            socketEventHandler?.Dispose();
            socketEventHandler = hub.On<string, string>("ReceiveTradeSocketNotification", (socketName, message) =>
            {
                // Compares against the dropdown's current value, not the one used to subscribe, so
                // changing the dropdown while streaming filters messages by the new value.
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
            // The handler is detached before the hub is told to unsubscribe, so messages arriving
            // in between are not logged.
            socketEventHandler?.Dispose();
            var hub = await dashboardHub.HubConnection();
            await hub.SendAsync("UnsubscribeTradeSocketEvents");
            buttonText = "Start Stream";
        }
    }

    /// <summary>
    /// Logs a 20-character random string built by GenerateRandomString, with the current local
    /// time.
    /// </summary>
    private async void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        Random random = new Random();
        var logEntry = new LogEntry { Timestamp = DateTime.Now, Message = GenerateRandomString(random, 20) };
        OutputLogAndScroll(logEntry);
    }
    
    /// <summary>
    /// Only writes a local log line with the current type and account; nothing is sent to the hub.
    /// </summary>
    private async void SubmitUpdate()
    {
        var logEntry = new LogEntry { Timestamp = DateTime.Now, Message = "Submitted " + selectedUpdateType + " for Account " + accountNumber };
        OutputLogAndScroll(logEntry);
    }
    
    /// <summary>
    /// Appends the entry, waits 50 ms, requests a re-render and then asks the JavaScript function
    /// scrollToBottom to scroll the element with id "terminal".
    /// </summary>
    private async Task OutputLogAndScroll(LogEntry logEntry)
    {
        logs.Add(logEntry);
        await Task.Delay(50);
        StateHasChanged();
        await JSRuntime.InvokeVoidAsync("scrollToBottom", "terminal");
    }
    
    /// <summary>
    /// Each of the length characters is picked independently from the 36 uppercase letters and
    /// digits, so a length of 20 gives 20 such characters.
    /// </summary>
    private string GenerateRandomString(Random random, int length)
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        return new string(Enumerable.Repeat(chars, length)
            .Select(s => s[random.Next(s.Length)]).ToArray());
    }

    /// <summary>
    /// Detaches the notification handler when the page goes away; no unsubscribe message is sent to
    /// the hub here.
    /// </summary>
    public void Dispose() => socketEventHandler?.Dispose();
}
