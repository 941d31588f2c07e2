using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Debian's pyftpdlib server on a free loopback port, serving a temporary root to alice,
// with a temporary local folder beside it.
public sealed class FtpServer : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    public readonly string Root;
    public readonly string Local;
    public readonly int Port;
    private readonly Process server;

    public FtpServer()
    {
        Root = Directory.CreateDirectory(Path.Combine(folder, "root")).FullName;
        Local = Directory.CreateDirectory(Path.Combine(folder, "local")).FullName;
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = Process.Start("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {Port} -w -d {Root} -u alice -P secret");
        for (int tries = 0; ; tries++)
        {
            try
            {
                using var client = new TcpClient("127.0.0.1", Port);
                return;
            }
            catch (SocketException) when (tries < 100)
            {
                Thread.Sleep(100);
            }
        }
    }

    public void Dispose()
    {
        server.Kill();
        server.WaitForExit();
        Directory.Delete(folder, true);
    }
}

public class FtpTests : IClassFixture<FtpServer>
{
    private readonly FtpServer ftp;

    public FtpTests(FtpServer ftp)
    {
        this.ftp = ftp;
    }

    private string Run(params string[] args)
    {
        return Tool.Run("SharpFTP", ftp.Local, args);
    }

    private string Action(string action, string remote, string localFile)
    {
        return Run("/server:127.0.0.1", "/port:" + ftp.Port, "/username:alice", "/password:secret", "/action:" + action, "/remote:" + remote, "/local:" + localFile);
    }

    [Fact]
    public void LsListsTheRemoteFolder()
    {
        Directory.CreateDirectory(Path.Combine(ftp.Root, "ls"));
        File.WriteAllText(Path.Combine(ftp.Root, "ls", "listed.txt"), "x");
        string output = Run("/server:127.0.0.1", "/port:" + ftp.Port, "/username:alice", "/password:secret", "/action:ls", "/remote:ls");
        Assert.Contains("listed.txt", output);
        Assert.Contains("Directory Lister : 226", output);
    }

    [Fact]
    public void DlfWritesTheRemoteFileLocally()
    {
        File.WriteAllText(Path.Combine(ftp.Root, "down.txt"), "downloaded text");
        Assert.StartsWith("File download 226", Action("dlf", "down.txt", "down.txt"));
        Assert.Equal("downloaded text", File.ReadAllText(Path.Combine(ftp.Local, "down.txt")));
    }

    [Fact]
    public void UpfStoresTheWholeLocalFile()
    {
        var bytes = new byte[100000];
        new Random(1).NextBytes(bytes);
        File.WriteAllBytes(Path.Combine(ftp.Local, "up.bin"), bytes);
        Assert.StartsWith("File upload 226", Action("upf", "up.bin", "up.bin"));
        Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(ftp.Root, "up.bin")));
    }

    [Theory]
    [InlineData("[+] Test connection successful\n", "secret")]
    [InlineData("[X] Connection unsuccessful, check the parameters provided.\n", "wrong")]
    public void NoActionTestsTheConnection(string expected, string password)
    {
        Assert.Equal(expected, Run("/server:127.0.0.1", "/port:" + ftp.Port, "/username:alice", "/password:" + password));
    }

    [Fact]
    public void HelpPrintsTheCommands()
    {
        Assert.Contains("[+] Commands supported", Run("/help"));
    }

    [Theory]
    [InlineData("[X] Redundancy found: the server parameter has already been specified.", "/server:a", "/Server:b")]
    [InlineData("[X] Unknown parameter found: colour.", "/colour:red")]
    [InlineData("[X] An integer argument is expected for the parameter : port.", "/port:abc")]
    [InlineData("[X] A value is expected for the parameter : port.", "/port")]
    [InlineData("Error : No parameter provided\n[+] SharpFTP", "/server:127.0.0.1", "/action:dlf", "/remote:a.txt")]
    [InlineData("[X] You need to specify the type of upload.\n[+] SharpFTP", "/server:127.0.0.1", "/action:upf", "/local:a.txt")]
    [InlineData("[X] You need no specify the path for remote download.\n[+] SharpFTP", "/port:2121")]
    public void MistakesAreReported(string expected, params string[] args)
    {
        Assert.StartsWith(expected, Run(args));
    }
}
