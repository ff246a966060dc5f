/*
 * Obtains a NetworkConnectionsManager through MEF composition and prints the current proxy
 * settings of one named connection to the console. Main composes the manager's own assembly with
 * any assemblies in a Plugins\NetworkConnections folder, gets the manager from the container and
 * formats the returned settings with ProxySettingsToString. Any exception is printed instead.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Reflection;
using System.Text;
using Telerik.NetworkConnections;

namespace SampleNetworkConnectionsV1_1_0App
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // The path is resolved from the executing assembly's location rather than the
                // working directory, so starting the program from another folder still finds the
                // plugins.
                var searchPlugInsIn = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Plugins", "NetworkConnections");

                // The using blocks dispose all three catalogs once the settings have been printed.
                using (var nccCatalog = new AssemblyCatalog(typeof(NetworkConnectionsManager).Assembly))
                using (var masCatalog = new DirectoryCatalog(searchPlugInsIn))
                using (var aggregateCatalog = new AggregateCatalog(nccCatalog, masCatalog))
                {
                    var importsAndExports = new CompositionContainer(aggregateCatalog);
                    var manager = importsAndExports.GetExportedValue<NetworkConnectionsManager>();

                    var proxySettings = manager.GetCurrentProxySettingsForConnection(new NetworkConnectionFullName("WinINet", "DefaultLAN"));
                    Console.WriteLine("Your current proxy settings are:\n" + ProxySettingsToString(proxySettings));
                }

                Console.WriteLine("Completed successfully. Press any key to quit...");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            // This runs after both success and failure, so the console stays open; false shows the
            // pressed key.
            Console.ReadKey(false);
        }

        /// <summary>
        /// Adds one tab-separated line for each protocol whose host is not blank, then the script
        /// URL and bypass list if set. A port is printed only with its host, so HttpProxyHost
        /// "proxy" with port 8080 gives "HTTP=\tproxy:8080\n".
        /// </summary>
        static string ProxySettingsToString(ProxySettings proxySettings)
        {
            StringBuilder proxySettingsAsString = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(proxySettings.HttpProxyHost))
            {
                proxySettingsAsString.AppendFormat("HTTP=\t{0}:{1}\n", proxySettings.HttpProxyHost, proxySettings.HttpProxyPort);
            }

            if (!string.IsNullOrWhiteSpace(proxySettings.HttpsProxyHost))
            {
                proxySettingsAsString.AppendFormat("HTTPS=\t{0}:{1}\n", proxySettings.HttpsProxyHost, proxySettings.HttpsProxyPort);
            }

            if (!string.IsNullOrWhiteSpace(proxySettings.FtpProxyHost))
            {
                proxySettingsAsString.AppendFormat("FTP=\t{0}:{1}\n", proxySettings.FtpProxyHost, proxySettings.FtpProxyPort);
            }

            if (!string.IsNullOrWhiteSpace(proxySettings.SocksProxyHost))
            {
                proxySettingsAsString.AppendFormat("SOCKS=\t{0}:{1}\n", proxySettings.SocksProxyHost, proxySettings.SocksProxyPort);
            }

            if (!string.IsNullOrWhiteSpace(proxySettings.ProxyAutoConfigUrl))
            {
                proxySettingsAsString.AppendFormat("Script=\t{0}\n", proxySettings.ProxyAutoConfigUrl);
            }

            if (!string.IsNullOrWhiteSpace(proxySettings.BypassHosts))
            {
                proxySettingsAsString.AppendFormat("Bypass=\t{0}\n", proxySettings.BypassHosts);
            }

            if (proxySettings.UseWebProxyAutoDiscovery)
            {
                proxySettingsAsString.AppendLine("AutoProxyDetection was user-set.");
            }

            // An empty builder means no setting was found, so a direct connection is reported
            // instead of an empty string.
            if (proxySettingsAsString.Length == 0)
            {
                proxySettingsAsString.AppendLine("No proxy - Direct");
            }

            return proxySettingsAsString.ToString();
        }
    }
}
