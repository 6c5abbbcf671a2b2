/*
 * App-wide state the layouts show: the loading overlay.
 */
namespace FenvoRa.LordeLin.Contracts.Managers;

public interface IAppStateManager
{
    event EventHandler LoaderOverlayChanged;

    bool OverlayVisible { get; set; }

    bool PlayAudio { get; set; }
}
