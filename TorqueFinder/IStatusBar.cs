/*
 * Platform hook that hides or shows the device's status bar.
 */
namespace TorqueFinder
{
    public interface IStatusBar
    {
        void HideStatusBar();

        void ShowStatusBar();
    }

}
