using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrariRio.Rss;
using BrariRio.XML;
using RSSReader.XML_Classes;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RSSReader.Tests
{
    /// <summary>
    /// The program's folder as the tests find it, the feed site stand-in behind a proxy, and the
    /// dialogs the program opens.
    /// </summary>
    static class Harness
    {
        public static readonly string ProgramFolder = Path.GetDirectoryName(typeof(RSSreaderForm).Assembly.Location);
        public static readonly string FeedListPath = Path.Combine(ProgramFolder, "BrariRioFeeds.xml");
        public static readonly string CachePath = Path.Combine(ProgramFolder, "RSSCache", "FeedCache.xml");
        public static readonly string SiteFolder = Path.Combine(Path.GetTempPath(), "feedsite-" + Process.GetCurrentProcess().Id);
        private static readonly string _Stubs = FindStubs();
        private static Process _Site;

        static Harness()
        {
            // The site stops when this process ends and its standard input closes.
            _Site = Process.Start(new ProcessStartInfo("sh", "-c 'python3 feedsite.py --port 0 --folder " + SiteFolder + " & read line; kill $!'")
            {
                WorkingDirectory = Path.Combine(_Stubs, "feedsite"),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            int port = int.Parse(_Site.StandardOutput.ReadLine().Split(' ')[1]);
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        }

        private static string FindStubs()
        {
            string folder = ProgramFolder;
            while (!Directory.Exists(Path.Combine(folder, "stubs", "feedsite")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return Path.Combine(folder, "stubs");
        }

        public static string SiteFeed(string key)
        {
            return Path.Combine(SiteFolder, "rss", key + ".xml");
        }

        /// <summary>
        /// Like a new install: no feed list, the site serving the shipped feeds, and no counts
        /// in memory. Unless firstRun, an empty count cache keeps the start from counting feeds.
        /// </summary>
        public static void FreshFolder(bool firstRun = false)
        {
            File.Delete(FeedListPath);
            File.Delete(CachePath);
            if (Directory.Exists(SiteFolder))
            {
                Directory.Delete(SiteFolder, true);
            }
            Directory.CreateDirectory(Path.Combine(SiteFolder, "rss"));
            foreach (string feed in Directory.GetFiles(Path.Combine(_Stubs, "feedsite", "rss")))
            {
                File.Copy(feed, SiteFeed(Path.GetFileNameWithoutExtension(feed)));
            }
            RSSCacheManager.Instance.RssCacheFeedCountTable = new OrderedTable();
            if (!firstRun)
            {
                XmlSerializableClass.Instance.Save(CachePath, new OrderedTable());
            }
        }

        /// <summary>
        /// The main window as Program.Main makes it, shown.
        /// </summary>
        public static RSSreaderForm NewForm()
        {
            RSSreaderForm form = new RSSreaderForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Pumps this thread's messages until done holds, for at most 30 seconds.
        /// </summary>
        public static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Waits for the form's count cache worker to finish and save.
        /// </summary>
        public static void WaitForCacheWorker(RSSreaderForm form)
        {
            Thread.Sleep(200);
            PumpUntil(() => !Field<BackgroundWorker>(form, "cacheBackgroundWorke").IsBusy);
        }

        /// <summary>
        /// Runs action while each dialog (modal form) that opens then, on any thread, is handed once to
        /// answer on its own thread; the default answer closes it. Gives what was seen there in order:
        /// a message box's text, a balloon's "balloon: text", another dialog's Name.
        /// </summary>
        public static List<string> Answering(Action action, Action<Form> answer = null)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (System.Threading.Timer timer = new System.Threading.Timer(delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    FieldInfo text = form.GetType().GetField(form.Modal ? "msgbox_text" : "text", BindingFlags.Instance | BindingFlags.NonPublic);
                    bool balloon = form.GetType().Name == "BalloonWindow";
                    if ((form.Modal || balloon) && form.IsHandleCreated && handled.Add(form))
                    {
                        // Seen on the form's own thread, so a form whose thread runs no messages
                        // (and so never shows) is not seen.
                        form.BeginInvoke(new MethodInvoker(delegate
                        {
                            lock (seen)
                            {
                                seen.Add(balloon ? "balloon: " + text.GetValue(form) : (text != null ? (string)text.GetValue(form) : form.Name));
                            }
                            if (!balloon)
                            {
                                (answer ?? (f => f.Close()))(form);
                            }
                        }));
                    }
                }
            }, null, 100, 100))
            {
                action();
            }
            return seen;
        }
    }
}
