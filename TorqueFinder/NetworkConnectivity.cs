/*
 * Platform hook that reports whether the device currently has a network connection.
 */
namespace TorqueFinder
{
    public interface NetworkConnectivity
    {
        bool HasNetworkConnection();
       
    }
}
