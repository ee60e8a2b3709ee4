// Stand-in for the Windows Script Host object model (COM, Windows only), with only the members
// InstallerRegistry.CreateShortcut calls. Save writes the shortcut as a text file holding its
// target and description, at the path given.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        void Save();
    }

    public class WshShellClass : WshShell
    {
        /// <summary>
        /// Nothing is written until the shortcut's Save.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    /// <summary>
    /// A shortcut file at a given path.
    /// </summary>
    public class WshShortcut : IWshShortcut
    {
        private string _FullName;

        public WshShortcut(string fullName)
        {
            _FullName = fullName;
        }

        public string TargetPath { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Writes the file, replacing one of the same name.
        /// </summary>
        public void Save()
        {
            File.WriteAllText(_FullName, "TargetPath=" + TargetPath + "\nDescription=" + Description + "\n");
        }
    }
}
