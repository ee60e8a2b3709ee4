// Stand-in for Windows setup running RSSReader.Installation.InstallerRegistry as its custom action
// (Mono's installutil.exe never sets the installer's Context). Usage:
//   mono Setup.exe install|uninstall [KEY=value ...]
// e.g. install RUN_STARTUP=1 DESKTOP_SHORTCUT=1 RUNON_FINISH=   (an empty value leaves that step out)
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using RSSReader.Installation;

namespace Setup
{
    public static class Setup
    {
        /// <summary>
        /// Runs Install or Uninstall with the KEY=value pairs as the install context; 0 on success,
        /// 1 with the failure's message.
        /// </summary>
        public static int Main(string[] args)
        {
            // What Windows always has and Mono lacks: the machine Run key and the desktop folder.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));

            InstallerRegistry installer = new InstallerRegistry();
            installer.Context = new InstallContext(null, args.Skip(1).ToArray());
            try
            {
                if (args.Length > 0 && args[0] == "install")
                {
                    installer.Install(new Hashtable());
                }
                else if (args.Length > 0 && args[0] == "uninstall")
                {
                    installer.Uninstall(new Hashtable());
                }
                else
                {
                    Console.Error.WriteLine("usage: Setup.exe install|uninstall [KEY=value ...]");
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            return 0;
        }
    }
}
