using System.Diagnostics;
using System.IO;
using Xunit;

public class InstallerTests
{
    private const string Wxs = @"<?xml version=""1.0""?>
<Wix xmlns=""http://schemas.microsoft.com/wix/2006/wi"">
  <Product Id=""*"" Name=""NAME Tool"" Manufacturer=""NAME Makers"" Version=""1.0.0"" Language=""1033"" UpgradeCode=""11111111-2222-3333-4444-555555555555"">
    <Package Compressed=""yes""/>
    <Directory Id=""TARGETDIR"" Name=""SourceDir""/>
    <Feature Id=""Main""/>
  </Product>
</Wix>";

    // Builds an .msi with Debian's wixl whose ProductName and Manufacturer carry the given name.
    private static void MakeMsi(string name, string path)
    {
        File.WriteAllText(path + ".wxs", Wxs.Replace("NAME", name));
        using var wixl = Process.Start("wixl", new[] { "-o", path, path + ".wxs" });
        wixl.WaitForExit();
        File.Delete(path + ".wxs");
    }

    [Fact]
    public void ListsEveryCachedPackageWithItsProperties()
    {
        string work = Directory.CreateTempSubdirectory().FullName;
        string cache = Path.Combine(work, @"C:\Windows\Installer\");
        Directory.CreateDirectory(Path.Combine(cache, "sub"));
        MakeMsi("Alpha", Path.Combine(cache, "alpha.msi"));
        MakeMsi("Beta", Path.Combine(cache, "sub", "beta.msi"));

        string output = Tool.Run("GetInstallerInfo", work);
        Directory.Delete(work, true);

        Assert.Contains("[+] C:\\Windows\\Installer\\/alpha.msi\n", output);
        Assert.Contains("[+] C:\\Windows\\Installer\\/sub/beta.msi\n", output);
        foreach (var property in new[] { "ProductName=Alpha Tool", "Manufacturer=Alpha Makers", "ProductName=Beta Tool", "Manufacturer=Beta Makers" })
        {
            Assert.Contains(" > " + property + "\n", output);
        }
    }
}
