using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using RSSReader.Properties;


namespace RSSReader
{
    static class Program
    {
        //To make sure only 1 instance of the program is loaded/launched
        
        static Mutex mutex = new Mutex(true, "{8F6F0AC4-B9A1-45fd-A8CF-72F04E6BDE8F}");

        [STAThread]
        static void Main()
        {
            // A zero timeout means a second instance never blocks; it goes straight to the
            // broadcast branch.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new RSSreaderForm());
                // The mutex is released only after the main form closes, so it stays held for the
                // whole session.
                mutex.ReleaseMutex();
            }
            else
            {
                //Two instances of same process is running
                //Post the signal to the current running instance to display itself
                NativeMethods.PostMessage(
                    (IntPtr)NativeMethods.HWND_BROADCAST,
                    NativeMethods.WM_SHOWME,
                    IntPtr.Zero,
                    IntPtr.Zero);
            }
        }
    }

    class NativeMethods
    {
        public const int HWND_BROADCAST = 0xffff;

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        //The message , to Bring the Application instance to front
        public static readonly int WM_SHOWME
        = RegisterWindowMessage("WM_SHOWME");
        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
    }

}
