/*
 * Runs a borderless window, docked as a desktop toolbar on the right edge of the screen, that
 * lists named feeds, fetches the chosen one and shows it as HTML. Feed names and URIs come from an
 * XML file next to the executable. On first run that file is written from the XmlSerializableClass
 * defaults; it is then loaded into orderedTable and hashTable, which the combo box, the Get button
 * and the cache worker all read. The cache worker passes every feed to RSSCacheManager and saves
 * the resulting table to the cache file when it finishes. A two-hour timer starts a thread that
 * passes the cache path and the feed-list path to RSSUpdateManager.CheckUpdate. When that check
 * completes, the handler shows balloons and a dialog on the window's thread and then runs the
 * cache worker again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Net;
using System.Threading;
using System.IO;
using BrariRio.Rss;
using BrariRio.XML;
using BrariRio.RSS_RssHtmlMaker;
using RSSReader.XML_Classes;
using AppBar;

namespace RSSReader
{
    public class RSSreaderForm : Form
    {
        /// <summary>
        /// Folder that holds the executing assembly; the feed cache folder is created beneath it.
        /// </summary>
        private static string _InstallationFolder = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
        /// <summary>
        /// Directory.CreateDirectory does nothing if the folder already exists, so the RSSCache
        /// folder is ensured once, when the type is first used, and the path points to
        /// FeedCache.xml inside it.
        /// </summary>
        private static string _RssCachePath = Path.Combine(Directory.CreateDirectory(Path.Combine(_InstallationFolder, @"RSSCache")).FullName, @"FeedCache.xml");

        /// <summary>
        /// Set by MakeTempHtmlFile; webBrowser1_Navigating lets the browser load only this exact
        /// path and cancels every other navigation.
        /// </summary>
        private string _HtmlTempPath = string.Empty;
        /// <summary>
        /// Feed list file beside the executable: feed names mapped to feed URIs, read by
        /// SetUpXmlFileandLoadValues and passed to the update check.
        /// </summary>
        private string _xmlFilePath = System.IO.Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, @"BrariRioFeeds.xml");
        private string _CurrentUriPath = string.Empty;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button_getRSS;
        private System.Windows.Forms.ImageList rss_imageList;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.NotifyIcon RssFeednotifyIcon;
        private System.Windows.Forms.ContextMenuStrip RSSFeedcontextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoHideToolStripMenuItem;
        private System.Windows.Forms.ComboBox comboBox_rssUrls;
        private System.Windows.Forms.ToolStripMenuItem addNewFeedToolStripMenuItem;
        private System.Windows.Forms.Timer _RssUpdatetimer;
        private System.ComponentModel.BackgroundWorker cacheBackgroundWorke;

        /// <summary>
        /// Created once by DockRight. The error paths dispose it before closing the form, and
        /// AutoHide is only offered while it exists.
        /// </summary>
        private ApplicationDesktopToolbar appBar = null;
        /// <summary>
        /// Loaded from _xmlFilePath; CacheAllFeedDetails walks its Hashtable on the background
        /// worker.
        /// </summary>
        private OrderedTable orderedTable;
        /// <summary>
        /// Feed name to URI lookup used by the Get button; it is the same table that fills the
        /// combo box.
        /// </summary>
        private Hashtable hashTable;
        private RSSUpdateManager _UpdateManager;
        /// <summary>
        /// Replaced on every timer tick, so it refers only to the most recently started update
        /// thread.
        /// </summary>
        private Thread _WorkerThread;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RSSreaderForm));
            this.button_getRSS = new System.Windows.Forms.Button();
            this.rss_imageList = new System.Windows.Forms.ImageList(this.components);
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.RssFeednotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.RSSFeedcontextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.autoHideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNewFeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBox_rssUrls = new System.Windows.Forms.ComboBox();
            this._RssUpdatetimer = new System.Windows.Forms.Timer(this.components);
            this.cacheBackgroundWorke = new System.ComponentModel.BackgroundWorker();
            this.RSSFeedcontextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_getRSS
            // 
            this.button_getRSS.BackColor = System.Drawing.Color.LightGray;
            this.button_getRSS.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_getRSS.ForeColor = System.Drawing.Color.Black;
            this.button_getRSS.Location = new System.Drawing.Point(273, 27);
            this.button_getRSS.Name = "button_getRSS";
            this.button_getRSS.Size = new System.Drawing.Size(75, 23);
            this.button_getRSS.TabIndex = 0;
            this.button_getRSS.Text = "Get";
            this.button_getRSS.UseVisualStyleBackColor = false;
            this.button_getRSS.Click += new System.EventHandler(this.button_getRSS_Click);

            // 
            // rss_imageList
            // 
            this.rss_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.rss_imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.rss_imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // webBrowser1
            // 
            this.webBrowser1.AccessibleRole = System.Windows.Forms.AccessibleRole.ScrollBar;
            this.webBrowser1.Location = new System.Drawing.Point(2, 57);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(346, 310);
            this.webBrowser1.TabIndex = 4;
            this.webBrowser1.Visible = false;
            this.webBrowser1.ScriptErrorsSuppressed=true;
            this.webBrowser1.WebBrowserShortcutsEnabled=false;
            this.webBrowser1.Navigating+=new WebBrowserNavigatingEventHandler(webBrowser1_Navigating);
            
            // 
            // RssFeednotifyIcon
            // 
            this.RssFeednotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.RssFeednotifyIcon.ContextMenuStrip = this.RSSFeedcontextMenuStrip;
            this.RssFeednotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("RssFeednotifyIcon.Icon")));
            this.RssFeednotifyIcon.Text = "BrariRio";
            this.RssFeednotifyIcon.Visible = true; 
            // 
            // RSSFeedcontextMenuStrip
            // 
            this.RSSFeedcontextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoHideToolStripMenuItem,
            this.addNewFeedToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.RSSFeedcontextMenuStrip.Name = "RSSFeedcontextMenuStrip";
            this.RSSFeedcontextMenuStrip.Size = new System.Drawing.Size(156, 70);
            // 
            // autoHideToolStripMenuItem
            // 
            this.autoHideToolStripMenuItem.Name = "autoHideToolStripMenuItem";
            this.autoHideToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.autoHideToolStripMenuItem.Text = "AutoHide";
            this.autoHideToolStripMenuItem.Click += new System.EventHandler(this.autoHideToolStripMenuItem_Click);
            // 
            // addNewFeedToolStripMenuItem
            // 
            this.addNewFeedToolStripMenuItem.Name = "addNewFeedToolStripMenuItem";
            this.addNewFeedToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.addNewFeedToolStripMenuItem.Text = "Add New Feed";
            this.addNewFeedToolStripMenuItem.Click += new System.EventHandler(this.addNewFeedToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // comboBox_rssUrls
            // 
            this.comboBox_rssUrls.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_rssUrls.FormattingEnabled = true;
            this.comboBox_rssUrls.Location = new System.Drawing.Point(2, 1);
            this.comboBox_rssUrls.Name = "comboBox_rssUrls";
            this.comboBox_rssUrls.Size = new System.Drawing.Size(346, 21);
            this.comboBox_rssUrls.Sorted = true;
            this.comboBox_rssUrls.TabIndex = 5;
            // 
            // _RssUpdatetimer
            // 
            this._RssUpdatetimer.Enabled = true;
            this._RssUpdatetimer.Interval = 7200000;
            this._RssUpdatetimer.Tick += new System.EventHandler(this._RssUpdatetimer_Tick);
            //
            //cacheBackgroundWorker
            //
            this.cacheBackgroundWorke.WorkerSupportsCancellation = true;
            this.cacheBackgroundWorke.DoWork += new DoWorkEventHandler(cacheBackgroundWorke_DoWork);
            this.cacheBackgroundWorke.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(cacheBackgroundWorke_RunWorkerCompleted);
            // 
            // RSSreaderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(349, 368);
            this.Controls.Add(this.comboBox_rssUrls);
            this.Controls.Add(this.button_getRSS);
            this.Controls.Add(this.webBrowser1);
            this.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "RSSreaderForm";
            this.ShowIcon = false;
            this.ShowInTaskbar=false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "RSS Reader";
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.RSSFeedcontextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public RSSreaderForm()
        {
            // Must run first: DockRight reads this.Width and the next line sizes webBrowser1, and
            // both need the controls and size set by InitializeComponent.
            InitializeComponent();
            DockRight();
            // Keeps 50 pixels of the working-area height for the combo box and button above the
            // browser.
            this.webBrowser1.Height = SystemInformation.WorkingArea.Height - 50;
            // Fills orderedTable before the cache worker starts; the worker reads that table and
            // does nothing if it is null.
            SetUpXmlFileandLoadValues();
            // The cache is built automatically only when FeedCache.xml is missing; after that it
            // is rebuilt only after an update check reports new feeds.
            if (!File.Exists(_RssCachePath))
            {
                this.cacheBackgroundWorke.RunWorkerAsync();
            }
        }
        #endregion

       
        /// <summary>
        /// Runs on the BackgroundWorker thread and hands each feed to the shared RSSCacheManager;
        /// any exception is caught in the DoWork handler.
        /// </summary>
        private void CacheAllFeedDetails()
        {
            if ((orderedTable != null) && (orderedTable.Hashtable != null))
            {
                IDictionaryEnumerator enum1 = orderedTable.Hashtable.GetEnumerator();
                while (enum1.MoveNext())
                {
                    // The URI (Value) goes as the first argument and the feed name (Key) as the
                    // second.
                    RSSCacheManager.Instance.CacheAllFeeds(enum1.Value.ToString(),enum1.Key.ToString());
                }
            }
        }

      
        /// <summary>
        /// WndProc
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // WM_SHOWME is a message defined in NativeMethods; it brings this window forward, and
            // base.WndProc still runs for every message, this one included.
            if (m.Msg == NativeMethods.WM_SHOWME)
            {
                this.ShowMe();
            }
            base.WndProc(ref m);
        }


        /// <summary>
        /// This will bring future instances to the front
        /// </summary>
        private void ShowMe()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            // get our current "TopMost" value (ours will always be false though)
            bool top = TopMost;

            // make our form jump to the top of everything
            TopMost = true;

            // set it back to whatever it was
            TopMost = top;
        }
        
    
        /// <summary>
        /// Method to Dump all the Uris 
        /// </summary>
        private void DumpHashtable(Hashtable hashTable)
        {
            // A null table leaves the combo box as it was. Otherwise it is cleared and refilled
            // with feed names only, and the URIs are looked up again from hashTable when Get is
            // clicked.
            if (hashTable != null)
            {
                this.comboBox_rssUrls.Items.Clear();
                IDictionaryEnumerator enum1 = hashTable.GetEnumerator();
                while (enum1.MoveNext())
                {
                    this.comboBox_rssUrls.Items.Add(enum1.Key.ToString());
                }
                if (this.comboBox_rssUrls.Items.Count > 0)
                {
                    // Index 0 selects the first sorted item.
                    this.comboBox_rssUrls.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Dock the form to the right of the computer screen.
        /// </summary>
        private void DockRight()
        {
            // The right edge is the only edge used; the first call creates the app bar, and later
            // calls only set its Edge.
            AppBarEdges anEdge=AppBarEdges.Right;
               
                if (this.appBar == null)
                {
                    // The bar is as tall as the working area and as wide as the form.
                    this.appBar = new ApplicationDesktopToolbar(
                        this,
                        anEdge,
                        SystemInformation.WorkingArea.Height,
                        this.Width,
                        false);
                }
                else
                {
                    this.appBar.Edge = anEdge;
                }
       
        }

        /// <summary>
        /// GetRss Feeds
        /// </summary>
        private void button_getRSS_Click(object sender, EventArgs e)
        {
            try
            {
                string so_url=string.Empty;
                
                if (this.comboBox_rssUrls.SelectedItem!=null)
                {
                    // The combo box shows names and hashTable maps each name to its URI. A name
                    // missing from the table gives null here and ToString throws, which the
                    // general catch below handles.
                    so_url = hashTable[this.comboBox_rssUrls.SelectedItem.ToString()].ToString();
                }

                if (!string.IsNullOrEmpty(so_url))
                {
                    _CurrentUriPath = so_url;
                    // Fetches the feed over the network; connection failures arrive as the
                    // WebException handled below.
                    RssFeed myFeed = RssFeed.FromUri(so_url);
                    if (myFeed != null)
                    {
                        RssHtmlMaker htmlMaker = new RssHtmlMaker();
                        string htmlContent = htmlMaker.GetHtmlContents(myFeed, "", "","");
                        // The HTML is written to a file and then loaded by path, which matches the
                        // one navigation the Navigating handler allows.
                        MakeTempHtmlFile(htmlContent);
                        this.webBrowser1.Visible = true;
                        this.webBrowser1.Navigate(_HtmlTempPath);
                        
                   }                   
                }
                else
                {
                    // With no selection or an empty URI, the browser is hidden rather than left
                    // showing the previous feed.
                    this.webBrowser1.Visible = false;
                }
 
            }
            catch (WebException)
            {
                MessageBox.Show("Problem getting the feed details(Connection Problems).Try again later");
                // The form closes only when the app bar exists, and the app bar is disposed first;
                // without it the form stays open after the message.
                if (appBar != null)
                {
                    appBar.Dispose();
                    this.Close();
                }
            }
            catch (Exception)
            {
                // Other failures close the form the same way but show no message.
                if (appBar != null)
                {
                    appBar.Dispose();
                    this.Close();
                }

            }
        }

        /// <summary>
        /// Close the App Bar
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        ///  AutoHide
        /// </summary>
        private void autoHideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the menu check and copies it to the app bar, so the check mark always matches
            // AutoHide.
            if (appBar != null)
            {
                autoHideToolStripMenuItem.Checked = !this.autoHideToolStripMenuItem.Checked;
                this.appBar.AutoHide = this.autoHideToolStripMenuItem.Checked;
            }
            else
            {
                // Without an app bar the option is turned off and disabled, so later clicks do
                // nothing.
                this.autoHideToolStripMenuItem.Checked = false;
                this.autoHideToolStripMenuItem.Enabled = false;
            }

        }

        /// <summary>
        /// Method to add new rssfeed 
        /// </summary>
        private void addNewFeedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddNewFeed addNewFeed = new AddNewFeed();
            DialogResult dlgresult = addNewFeed.ShowDialog();
            
            if (DialogResult.OK == dlgresult)
            {
                // On OK the feed list is reloaded from the XML file and the combo box is refilled,
                // so entries saved there appear at once.
                SetUpXmlFileandLoadValues();
                MessageBox.Show("New feed added");
            }
        }


        /// <summary>
        /// Method to setup the xml file and load the list of feeds
        /// </summary>
        private void SetUpXmlFileandLoadValues()
        {
            try
            {
                // First run: the default table built by the XmlSerializableClass constructor is
                // written to disk, so the Load below always reads a file.
                if (!File.Exists(_xmlFilePath))
                {
                    // get the default cars with thier corresponding urifeeds.if not in   
                    //create a xml file and save the list of cars and thier urifeeds.
                    OrderedTable defaultFeeds = XmlSerializableClass.Instance.orderedTable;
                    
                    if (defaultFeeds != null)
                    {
                        XmlSerializableClass.Instance.Save(_xmlFilePath,defaultFeeds);
                    }
                }
                // Load returns null for a missing file; in that case hashTable and the combo box
                // keep their previous contents.
                orderedTable = XmlSerializableClass.Instance.Load(_xmlFilePath);
                if (orderedTable != null)
                {
                    hashTable = orderedTable.Hashtable;
                    DumpHashtable(hashTable);
                }
              
            }
            catch (Exception )
            {
                // Any failure while writing or reading the feed list disposes the app bar and
                // closes the form.
                MessageBox.Show("UnKnownError Occured.Please Contact the Administrator");
                if (appBar != null)
                {
                    appBar.Dispose();
                }
               this.Close();
            }
        }


        /// <summary>
        /// Method to make a temp file of the rss contents
        /// </summary>
        private void MakeTempHtmlFile(string htmlContent)
        {
            // The file name is fixed, so each Get overwrites the previous page in the temp folder.
            _HtmlTempPath = Path.Combine(Path.GetTempPath(), "rss.html");
            // File.CreateText creates the file or truncates an existing one.
            StreamWriter writer = File.CreateText(_HtmlTempPath);
            writer.Write(htmlContent);
            writer.Close();
        }

        /// <summary>
        /// Method to get the list of all feed details
        /// </summary>
        private OrderedTable GetDefaultFeedDetails()
        {
            // Hashtable.Add throws ArgumentException if two resource names are equal.
            Hashtable hashTable = new Hashtable();
            hashTable.Add(BrariRioResource.AcuraCarName, BrariRioResource.AcuraUriFeed);
            hashTable.Add(BrariRioResource.AudiCarName, BrariRioResource.AudiUriFeed);
            hashTable.Add(BrariRioResource.BMWCarName, BrariRioResource.BMWUriFeed);
            hashTable.Add(BrariRioResource.BuickCarName, BrariRioResource.BuickUriFeed);
            hashTable.Add(BrariRioResource.CadillacCarName, BrariRioResource.CadillacUriFeed);
            hashTable.Add(BrariRioResource.ChevroletCarName, BrariRioResource.ChevroletUriFeed);
            hashTable.Add(BrariRioResource.FordCarName, BrariRioResource.FordUriFeed);
            hashTable.Add(BrariRioResource.HondaCarName, BrariRioResource.HondaUriFeed);
            hashTable.Add(BrariRioResource.HummerCarName, BrariRioResource.HummerUriFeed);
            hashTable.Add(BrariRioResource.HyundaiCarName, BrariRioResource.HyundaiUriFeed);
            hashTable.Add(BrariRioResource.InfinitiCarName, BrariRioResource.InfinitiUriFeed);
            hashTable.Add(BrariRioResource.JaguarCarName, BrariRioResource.JaguarUriFeed);
            hashTable.Add(BrariRioResource.JeepCarName, BrariRioResource.JeepUriFeed);
            hashTable.Add(BrariRioResource.KiaCarName, BrariRioResource.KiaUriFeed);
            hashTable.Add(BrariRioResource.LandRoverCarName, BrariRioResource.LandRoverUriFeed);
            hashTable.Add(BrariRioResource.LexusCarName, BrariRioResource.LexusUriFeed);
            hashTable.Add(BrariRioResource.MazdaCarName, BrariRioResource.MazdaUriFeed);
            hashTable.Add(BrariRioResource.MercedesBenzCarName, BrariRioResource.MercedesBenzUriFeed);
            hashTable.Add(BrariRioResource.MINICarName, BrariRioResource.MINIUriFeed);
            hashTable.Add(BrariRioResource.NissanCarName, BrariRioResource.NissanUriFeed);
            hashTable.Add(BrariRioResource.PontiacCarName, BrariRioResource.PontiacUriFeed);
            hashTable.Add(BrariRioResource.PorscheCarName, BrariRioResource.PorscheUriFeed);
            hashTable.Add(BrariRioResource.ToyotaCarName, BrariRioResource.ToyotaUriFeed);
            hashTable.Add(BrariRioResource.VolkswagenCarName,BrariRioResource.VolkswagenUriFeed);
            hashTable.Add(BrariRioResource.VolvoCarName, BrariRioResource.VolvoUriFeed);

            return new OrderedTable(hashTable);
        }

        /// <summary>
        /// Method rto get the carname rrom a uri
        /// </summary>
        private string GetCarMakeFromUri(string uri)
        {
            
            string carMake = string.Empty;
            if (!string.IsNullOrEmpty(uri))
            {
                try
                {
                    // Fixed feed prefix; a URI that does not contain it returns an empty string.
                    string url = @"http://www.braririo.com/rss/";
                    if (uri.Contains(url))
                    {
                        // Removes the prefix and keeps the text before the first dot. For example,
                        // prefix plus "abc.xml" becomes "abc.xml", splits into "abc" and "xml",
                        // and returns "abc".
                        string result = uri.Replace(url, "");
                        string[] results = result.Split('.');
                       // Split always returns at least one element, so results[0] exists even when
                       // there is no dot.
                       if (results.Length > 0)
                       {
                           carMake = results[0];
                       }
                    }
                    
                }
                catch (Exception)
                {
                }
            }
            // Empty for a null or empty URI, or when the prefix is absent.
            return carMake;
        }
        /// <summary>
        /// Method to check for newly updated feed intervals of 2 hours after the component is loaded.
        /// </summary>
        private void _RssUpdatetimer_Tick(object sender, EventArgs e)
        {
            //start the feed update thread
            _WorkerThread=new Thread(new ThreadStart(FeedUpdate));
            // The timer's Interval of 7200000 ms means this runs every two hours, each time on a
            // new thread.
            _WorkerThread.Name = "UpdateFeed Thread";
            _WorkerThread.Start();
        }

        /// <summary>
        /// Method to check for feed updates
        /// </summary>
        private void FeedUpdate()
        {
             // A new manager is created on each run and this handler is subscribed to it, so
             // completion is reported only for this check.
             _UpdateManager = new RSSUpdateManager();
             _UpdateManager.OnCompleted += new RSSUpdateManager.UpdateFeedEventHandler(updateFeedDetails_OnCompleted);
            try
            {
                // Passes the cache file and the feed list file; FeedCache.xml is written by the
                // cache worker's completion handler.
                _UpdateManager.CheckUpdate(_RssCachePath,_xmlFilePath);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                if (_WorkerThread!=null)
                {
                    _WorkerThread.Abort();
                }
            }
        }

        /// <summary>
        /// Event handler to get the list of newly added cars
        /// </summary>
        private void updateFeedDetails_OnCompleted(object sender, RssFeedUpdateEventArgs e)
        {
            // Does nothing unless the event carries at least one feed name.
            if ((sender != null)&&(e.RssFeedName!=null)&&(e.RssFeedName.Count!=0))
            {
                for (int index = 0; index < e.RssFeedName.Count; index++)
                {
					// Balloon text uses the short make name taken from the URI, which is empty
					// when the prefix does not match.
					string carMake=GetCarMakeFromUri(e.RssFeedName[index]);
                    // Shown on the window's thread, which runs the balloon; the worker's one-second
                    // sleep keeps each balloon on screen before the next one replaces it.
                    this.Invoke(new MethodInvoker(delegate { RssFeednotifyIcon.ShowBalloonTip(1000,"FeedUpdate - New cars have been added for these carmakes.Please check them.", carMake, ToolTipIcon.Info); }));
                     //To Display the multiple balloontip
                     Thread.Sleep(1000);
                }
                // BeginInvoke does not wait for the modal dialog to close, so the cache refresh on
                // the next line starts at once.
                this.BeginInvoke(new MethodInvoker(delegate { new RSSFeedUpdateForm(e.RssFeedName).ShowDialog(); }));
                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker
                // is still busy from an earlier run.
                this.cacheBackgroundWorke.RunWorkerAsync();
            }

            
        }
		
        /// <summary>
        /// Runs CacheAllFeedDetails off the UI thread. A failure only sets Cancel, and the
        /// completion handler still runs and saves whatever the cache manager holds.
        /// </summary>
        private void cacheBackgroundWorke_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                CacheAllFeedDetails();
       
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // string.Compare returns 0 only when the URL string equals the temp file path exactly.
            int nReturned = -1;
            try
            {
                nReturned = string.Compare(e.Url.OriginalString, _HtmlTempPath);
                
                if (nReturned != 0)
                {
                    // Every other navigation is cancelled inside the control. Links with the http,
                    // https or mailto scheme are opened through the shell, and all other schemes
                    // are dropped.
                    e.Cancel = true;
                    if (e.Url.Scheme == Uri.UriSchemeHttp || e.Url.Scheme == Uri.UriSchemeHttps || e.Url.Scheme == Uri.UriSchemeMailto)
                    {
                        Process.Start (e.Url.ToString());  
                    }
                }    
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the cache manager's feed table to FeedCache.xml. An empty table leaves the
        /// existing file as it is.
        /// </summary>
        private void cacheBackgroundWorke_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Serialize back the cacheHash 
          OrderedTable orderedCacheTable= RSSCacheManager.Instance.RssCacheFeedCountTable;
          if ((orderedCacheTable != null) && (orderedCacheTable.Hashtable.Count > 0))
          {
                XmlSerializableClass.Instance.Save(_RssCachePath, orderedCacheTable);
          }
        }
    }
}
