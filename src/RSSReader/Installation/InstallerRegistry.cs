/*
 * Installer step that the install framework runs because of RunInstaller. Install requires three
 * context parameters and treats each non-empty one as an option that is switched on. The options
 * add a Run value under HKLM, create a desktop shortcut through the Windows Script Host COM
 * library, and start the program. Uninstall removes the Run value and the shortcut. The shortcut's
 * target, name and description are worked out lazily and cached in fields.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
using IWshRuntimeLibrary;

namespace RSSReader.Installation
{
    [RunInstaller(true)]
    public class InstallerRegistry : Installer
    {
        /// <summary>
        /// Value name under the Run key; the methods that create and delete the entry must use the
        /// same name.
        /// </summary>
        private const String _ApplicationRegisrtyName = "BrariRioWidget";
        private string _location;
        private string _name;
        private string _description;
        private bool _RunOnStartUp;
        private bool _InstallDesktopShortcut;
        private bool _RunOnFinish;
        private IContainer components = null;

        private string ShortcutTarget
        {
            get
            {
                // The path of the assembly holding this installer, read once and then reused.
                if (this._location == null)
                    this._location = Assembly.GetExecutingAssembly().Location;

                return this._location;
            }
        }

        private string ShortcutName
        {
            get
            {
                if (this._name == null)
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();

                    // When the assembly has no title attribute, attributes[0] throws and the empty
                    // catch leaves _name null, so the assembly's simple name is used.
                    try
                    {
                        object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                        AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                        this._name = titleAttribute.Title;
                    }
                    catch { }


                    // A title that is only spaces also falls back to the simple name.
                    if (this._name == null || this._name.Trim() == string.Empty)
                        this._name = assembly.GetName().Name;
                }
                return this._name;
            }
        }

        private string ShortcutDescription
        {
            get
            {
                if (this._description == null)
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();

                    try
                    {
                        object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                        AssemblyDescriptionAttribute descriptionAttribute = (AssemblyDescriptionAttribute)attributes[0];
                        this._description = descriptionAttribute.Description;
                    }
                    catch { }

                    // With no usable description, a title of "Reader" gives "Launch Reader".
                    if (this._description == null || this._description.Trim() == string.Empty)
                        this._description = "Launch " + this.ShortcutName;
                }
                return this._description;
            }
        }

        public InstallerRegistry()
        {
            InitializeComponent();
        }

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            // A missing parameter throws before any registry, shortcut or launch work, so Install
            // stops there.
            if (!Context.Parameters.ContainsKey("RUN_STARTUP"))
                throw new Exception(string.Format("The {0} parameter has not been provided for the {1} class.", "RUN_STARTUP", this.GetType()));

            if (!Context.Parameters.ContainsKey("DESKTOP_SHORTCUT"))
                throw new Exception(string.Format("The {0} parameter has not been provided for the {1} class.", "DESKTOP_SHORTCUT", this.GetType()));

            if (!Context.Parameters.ContainsKey("RUNON_FINISH"))
                throw new Exception(string.Format("The {0} parameter has not been provided for the {1} class.", "RUNON_FINISH", this.GetType()));

            // Only an empty string turns an option off, so a value of "0" counts as on just as "1"
            // does.
            _RunOnStartUp = Context.Parameters["RUN_STARTUP"] != string.Empty;
            _InstallDesktopShortcut = Context.Parameters["DESKTOP_SHORTCUT"] != string.Empty;
            _RunOnFinish = Context.Parameters["RUNON_FINISH"] != string.Empty;

            // Order: Run entry, then shortcut, then launch. The program starts only after the
            // other two steps.
            if (_RunOnStartUp)
                CreateStartUpRegisrtyEntry();

            if (_InstallDesktopShortcut)
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                CreateShortcut(path, this.ShortcutName, this.ShortcutTarget, this.ShortcutDescription);
            }

            if (this._RunOnFinish)
            {
                string executablePath = Assembly.GetExecutingAssembly().Location;
                System.Diagnostics.Process.Start(executablePath);
            }
        }
        protected override void OnAfterInstall(IDictionary savedState)
        {
            base.OnAfterInstall(savedState);
        }
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            //you need to remove the entry from the startup otherwise the file cant be deleted
            RegistryKey folder = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            if (folder != null)
            {
                try
                {
                    // DeleteValue is passed false, so a missing value would not throw either, and
                    // the catch hides other errors.
                    object unInstallvalue = folder.GetValue(_ApplicationRegisrtyName);
                    if (unInstallvalue != null)
                        folder.DeleteValue(_ApplicationRegisrtyName, false);
                }
                catch (Exception)
                {

                }
                folder.Close();
            }

            // The shortcut name is worked out again here, so it must match the one used at install
            // time or the file is not found.
            this.DeleteShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), this.ShortcutName);
        }

        /// <summary>
        /// Creates a startup registry entry
        /// </summary>
        private void CreateStartUpRegisrtyEntry()
        {
            // The key is opened for writing. If it is missing, no entry is written and no error is
            // raised.
            RegistryKey folder = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            if (folder != null)
            {
                folder.SetValue(_ApplicationRegisrtyName, Assembly.GetExecutingAssembly().Location);
                folder.Close();
            }
        }

        /// <summary>
        /// Creates a shortcut on the desktop
        /// </summary>
        /// <param name="folder">The folder the shortcut will be placed in</param>
        /// <param name="name">The name of the shortcut (will be appended with .lnk)</param>
        /// <param name="target">The shortcut target</param>
        /// <param name="description">The description of the shortcut</param>
        private void CreateShortcut(string folder, string name, string target, string description)
        {
            string shortcutFile = Path.Combine(folder, name + ".lnk");
            try
            {
                // Failures are shown in a message box and not thrown, so the install goes on
                // without the shortcut.
                WshShell wsh = new WshShellClass();
                IWshShortcut shortcut = (IWshShortcut)wsh.CreateShortcut(shortcutFile);
                shortcut.TargetPath = target;
                shortcut.Description = description;
                shortcut.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("The shortcut \"{0}\" could not be created.\n\n{1}", shortcutFile, ex.ToString()), "Create Shortcut", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Deletes a shortcut
        /// </summary>
        /// <param name="folder">The folder the shortcut exists in</param>
        /// <param name="name">The name of the shortcut (will be appended with .lnk)</param>
        private void DeleteShortcut(string folder, string name)
        {
            string shortcutFile = Path.Combine(folder, name + ".lnk");
            FileInfo file = new FileInfo(shortcutFile);
            // A missing shortcut is skipped without any message.
            if (file.Exists)
            {
                try
                {
                    file.Delete();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("The shortcut \"{0}\" could not be deleted.\n\n{1}", shortcutFile, ex.ToString()), "Delete Shortcut", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
