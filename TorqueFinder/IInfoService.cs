/*
 * Device facts supplied by each platform: app version name, screen size and safe-area insets.
 */
namespace TorqueFinder
{
    public interface IInfoService
    {
        string AppVersionName { get; }
        double DeviceScreenWidth { get; }
        double DeviceScreenHeight { get; }
        double SAFE_AREA_BOTTOM { get; }
        double SAFE_AREA_TOP { get; }
    }
}
