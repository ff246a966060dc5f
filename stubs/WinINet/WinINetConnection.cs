// Stand-in for WinINet, Windows' Internet settings: a plug-in that reads the registry.
using System.ComponentModel.Composition;
using Microsoft.Win32;
using Telerik.NetworkConnections;

namespace WinINet
{
    [Export(typeof(INetworkConnection))]
    public class WinINetConnection : INetworkConnection
    {
        public NetworkConnectionFullName FullName { get; } = new NetworkConnectionFullName("WinINet", "DefaultLAN");

        public ProxySettings GetCurrentProxySettings()
        {
            var settings = new ProxySettings();
            var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings");
            settings.ProxyAutoConfigUrl = key?.GetValue("AutoConfigURL") as string;
            settings.UseWebProxyAutoDiscovery = (key?.GetValue("AutoDetect") as int? ?? 0) != 0;
            if ((key?.GetValue("ProxyEnable") as int? ?? 0) == 0)
            {
                return settings;
            }

            settings.BypassHosts = key.GetValue("ProxyOverride") as string;
            var server = key.GetValue("ProxyServer") as string ?? "";
            foreach (var entry in (server.Contains("=") ? server : "http=" + server + ";https=" + server + ";ftp=" + server).Split(';'))
            {
                var parts = entry.Split('=');
                var address = (parts[parts.Length - 1] + ":").Split(':');
                int.TryParse(address[1], out int port);
                switch (parts[0])
                {
                    case "http": settings.HttpProxyHost = address[0]; settings.HttpProxyPort = port; break;
                    case "https": settings.HttpsProxyHost = address[0]; settings.HttpsProxyPort = port; break;
                    case "ftp": settings.FtpProxyHost = address[0]; settings.FtpProxyPort = port; break;
                    case "socks": settings.SocksProxyHost = address[0]; settings.SocksProxyPort = port; break;
                }
            }

            return settings;
        }
    }
}
