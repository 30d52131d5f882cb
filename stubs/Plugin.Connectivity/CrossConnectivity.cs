// Stand-in for Plugin.Connectivity: IsRemoteReachable opens a TCP connection to the URI's host and port within the timeout.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Only IsRemoteReachable is here; the plugin's IConnectivity also has IsConnected and the
    /// ConnectivityChanged event.
    /// </summary>
    public interface IConnectivity
    {
        Task<bool> IsRemoteReachable(Uri uri, TimeSpan timeout);
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new TcpConnectivity();

        private class TcpConnectivity : IConnectivity
        {
            public async Task<bool> IsRemoteReachable(Uri uri, TimeSpan timeout)
            {
                using (var client = new TcpClient())
                {
                    try
                    {
                        var connect = client.ConnectAsync(uri.Host, uri.Port);
                        if (await Task.WhenAny(connect, Task.Delay(timeout)) != connect)
                            return false;
                        await connect;
                        return client.Connected;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
        }
    }
}
