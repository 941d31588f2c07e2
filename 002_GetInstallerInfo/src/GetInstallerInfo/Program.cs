using System;
using System.IO;
using WindowsInstaller;

namespace GetInstallerInfo {
    internal class Program {
        private static void Main(string[] args) {
            // Lists every .msi under the installer cache, including subfolders, before any package
            // is opened.
            var msiPaths = Directory.GetFiles("C:\\Windows\\Installer\\", "*.msi", SearchOption.AllDirectories);
            foreach (var msiPath in msiPaths) {
                Console.WriteLine("[+] " + msiPath);
                GetProductInfo(msiPath);
            }
        }


        private static void GetProductInfo(string path) {
            var installerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
            var installer = (Installer)Activator.CreateInstance(installerType);
            // Mode 0 opens the package read-only, so the cached file is never changed.
            var openMode = 0;
            var db = installer.OpenDatabase(path, openMode);

            // Returns two columns per row, fields 1 and 2: the name and the Value of each Property entry.
            var propertyView = db.OpenView("SELECT `Property`, `Value` FROM `Property`");
            propertyView.Execute();

            var propertyRecord = propertyView.Fetch();
            // Fetch returns null once the view has no more rows, which ends the loop.
            while (propertyRecord != null) {
                Console.WriteLine(" > " + propertyRecord[1] + "=" + propertyRecord[2]);
                propertyRecord = propertyView.Fetch();
            }
        }
    }
}
