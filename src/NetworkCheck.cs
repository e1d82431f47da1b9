/*
 * Reports whether the Connectivity plugin sees a network connection.
 */
using Plugin.Connectivity;

namespace RalneLio
{
    public class NetworkCheck
    {
        public static bool IsInternet()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
