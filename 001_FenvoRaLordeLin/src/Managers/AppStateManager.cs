/*
 * App-wide state: setting OverlayVisible tells the layouts to show or hide the loading overlay.
 */
using FenvoRa.LordeLin.Contracts.Managers;

namespace FenvoRa.LordeLin.Managers;

public class AppStateManager : IAppStateManager
{
    private bool _overlayVisible;

    public event EventHandler LoaderOverlayChanged;

    public bool OverlayVisible
    {
        get => _overlayVisible;
        set
        {
            _overlayVisible = value;
            LoaderOverlayChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public bool PlayAudio { get; set; }
}
