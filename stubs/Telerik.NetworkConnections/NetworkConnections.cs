// Small replacement of the Telerik.NetworkConnections library that the program uses.
using System.ComponentModel.Composition;
using System.Linq;

namespace Telerik.NetworkConnections
{
    public class NetworkConnectionFullName
    {
        public readonly string Technology, Name;

        public NetworkConnectionFullName(string technology, string name)
        {
            Technology = technology;
            Name = name;
        }
    }

    public class ProxySettings
    {
        public string HttpProxyHost, HttpsProxyHost, FtpProxyHost, SocksProxyHost, ProxyAutoConfigUrl, BypassHosts;
        public int HttpProxyPort, HttpsProxyPort, FtpProxyPort, SocksProxyPort;
        public bool UseWebProxyAutoDiscovery;
    }

    // A plug-in exports each of its connections as this type.
    public interface INetworkConnection
    {
        NetworkConnectionFullName FullName { get; }

        ProxySettings GetCurrentProxySettings();
    }

    [Export]
    public class NetworkConnectionsManager
    {
        [ImportMany]
        private INetworkConnection[] connections = null;

        public ProxySettings GetCurrentProxySettingsForConnection(NetworkConnectionFullName fullName)
        {
            var connection = connections.FirstOrDefault(c => c.FullName.Technology == fullName.Technology && c.FullName.Name == fullName.Name);
            return connection?.GetCurrentProxySettings() ?? throw new System.ArgumentException("No connection " + fullName.Name + " of " + fullName.Technology);
        }
    }
}
