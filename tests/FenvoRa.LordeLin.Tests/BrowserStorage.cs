/*
 * Answers the browser's localStorage calls from a dictionary, so the app's local-storage service
 * runs as it does in the browser; every other JS call goes to bunit's interop.
 */
using Microsoft.JSInterop;

namespace FenvoRa.LordeLin.Tests;

public sealed class BrowserStorage(IJSRuntime inner) : IJSRuntime
{
    public Dictionary<string, string> Items { get; } = [];

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args) =>
        InvokeAsync<TValue>(identifier, CancellationToken.None, args);

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
    {
        switch (identifier)
        {
            case "localStorage.getItem":
                return ValueTask.FromResult((TValue)(object)Items.GetValueOrDefault((string)args[0]));
            case "localStorage.setItem":
                Items[(string)args[0]] = (string)args[1];
                return ValueTask.FromResult(default(TValue));
            case "localStorage.removeItem":
                Items.Remove((string)args[0]);
                return ValueTask.FromResult(default(TValue));
            default:
                return inner.InvokeAsync<TValue>(identifier, cancellationToken, args);
        }
    }
}
