// Stand-in for COM activation by ProgID, which .NET has only on Windows. Compiled into
// GetInstallerInfo off Windows only, where Program.cs's Type binds to this class.
namespace GetInstallerInfo {
    internal static class Type {
        internal static System.Type GetTypeFromProgID(string progID) {
            return progID == "WindowsInstaller.Installer" ? typeof(WindowsInstaller.LibmsiInstaller) : null;
        }
    }
}
