/*
 * Starts the built program under mono with HOME set to a new temporary folder that holds its
 * registry settings, then checks the printed proxy settings or, for a copy without plug-ins, the
 * printed error.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProgramTests
{
    static readonly string BuiltIn = System.AppContext.BaseDirectory + "../../../../src/bin/Debug/net48/";

    static string Run(string folder, string values = "")
    {
        var home = Directory.CreateTempSubdirectory().FullName;
        // Mono keeps the current user's registry as values.xml files under HOME, so each run sees
        // only its own values.
        var key = Directory.CreateDirectory(home + "/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/internet settings/");
        File.WriteAllText(key.FullName + "values.xml", "<values>" + values + "</values>");
        using var program = Process.Start(new ProcessStartInfo("mono", folder + "SampleNetworkConnectionsV1_1_0App.exe") { RedirectStandardInput = true, RedirectStandardOutput = true, Environment = { ["HOME"] = home } });
        // Reading all output before waiting keeps a full pipe from stalling the child.
        var output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        Assert.Equal(0, program.ExitCode);
        return output;
    }

    /// <summary>
    /// A lone host:port is shared by HTTP, HTTPS and FTP with no SOCKS line, and ProxyEnable 0
    /// prints only the direct line.
    /// </summary>
    [Theory]
    [InlineData("1", "http=a:1;https=b:2;ftp=c:3;socks=d:4", "<value name='ProxyOverride' type='string'>*.e</value><value name='AutoConfigURL' type='string'>f</value><value name='AutoDetect' type='int'>1</value>",
        "HTTP=\ta:1\nHTTPS=\tb:2\nFTP=\tc:3\nSOCKS=\td:4\nScript=\tf\nBypass=\t*.e\nAutoProxyDetection was user-set.\n\nCompleted successfully")]
    [InlineData("1", "p:8", "", ":\nHTTP=\tp:8\nHTTPS=\tp:8\nFTP=\tp:8\n\nCompleted")]
    [InlineData("0", "p:8", "", ":\nNo proxy - Direct\n\nCompleted")]
    public void PrintsProxySettings(string enable, string server, string more, string expected) => Assert.Contains(expected,
        Run(BuiltIn, "<value name='ProxyEnable' type='int'>" + enable + "</value><value name='ProxyServer' type='string'>" + server + "</value>" + more));

    [Fact]
    public void PrintsFailure()
    {
        var folder = Directory.CreateTempSubdirectory().FullName + "/";
        foreach (var file in new[] { "SampleNetworkConnectionsV1_1_0App.exe", "Telerik.NetworkConnections.dll" })
        {
            File.Copy(BuiltIn + file, folder + file);
        }

        Assert.Matches("DirectoryNotFoundException.*" + folder + "Plugins/NetworkConnections", Run(folder));
        Directory.CreateDirectory(folder + "Plugins/NetworkConnections");
        // The empty folder yields no connection, so the manager's lookup fails and its
        // ArgumentException text is printed while the exit code stays zero.
        Assert.StartsWith("System.ArgumentException: No connection DefaultLAN of WinINet", Run(folder));
    }
}
