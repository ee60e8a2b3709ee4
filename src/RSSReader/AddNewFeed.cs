/*
 * Dialog that appends a name and URI pair to the OrderedTable kept in BrariRioFeeds.xml beside the
 * executing assembly. The URI text box gates the Add button. Clicking Add loads the table, adds
 * the pair, saves it and reports the outcome through DialogResult.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RSSReader.XML_Classes;
using BrariRio.XML;

namespace RSSReader
{
    public class AddNewFeed : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lbl_CarName;
        private Label lbl_FeedUri;
        private TextBox textBox_FeedName;
        private TextBox textBox_FeedUri;
        private Button btn_AddNewFeed;
        private Button btn_Cancel;

        string _xmlFilePath = Path.Combine(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName, "BrariRioFeeds.xml");

        public AddNewFeed()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Add is enabled only while the URI text contains "braririo.com/rss". This is a
        /// case-sensitive substring test, not a URI parse. Empty text disables it.
        /// </summary>
        private void textBox_FeedUri_TextChanged(object sender, EventArgs e)
        {
            String uri = textBox_FeedUri.Text;
            if (!String.IsNullOrEmpty(uri))
            {
                if (uri.Contains("braririo.com/rss"))
                {
                    btn_AddNewFeed.Enabled = true;
                }
                else
                {
                    btn_AddNewFeed.Enabled = false;
                }
            }
            else
            {
                btn_AddNewFeed.Enabled = false;
            }
        }

        private void btn_AddNewFeed_Click(object sender, EventArgs e)
        {
            // When Load returns null nothing is added and no DialogResult is set, so the dialog
            // stays open.
            OrderedTable xmlHashTable = XmlSerializableClass.Instance.Load(_xmlFilePath);
            if (xmlHashTable != null)
            {
                String feedName = textBox_FeedName.Text;
                String feedUri = textBox_FeedUri.Text;
                // Add never checks for an existing name, so a repeated name adds a second pair,
                // and the table's Hashtable view keeps only the earlier one.
                xmlHashTable.Add(feedName, feedUri);
                try
                {
                    // after updating save the same in the xml
                    XmlSerializableClass.Instance.Save(_xmlFilePath, xmlHashTable);
                    DialogResult = DialogResult.OK;
                }
                catch (Exception)
                {
                    // Any non-None DialogResult closes a modal dialog, so a failed save closes it
                    // with No rather than OK.
                    DialogResult = DialogResult.No;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddNewFeed));
            this.lbl_CarName = new Label();
            this.lbl_FeedUri = new Label();
            this.textBox_FeedName = new TextBox();
            this.textBox_FeedUri = new TextBox();
            this.btn_AddNewFeed = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_CarName
            // 
            this.lbl_CarName.AutoSize = true;
            this.lbl_CarName.Location = new System.Drawing.Point(12, 24);
            this.lbl_CarName.Name = "lbl_CarName";
            this.lbl_CarName.Size = new System.Drawing.Size(62, 13);
            this.lbl_CarName.TabIndex = 0;
            this.lbl_CarName.Text = "Feed Name";
            // 
            // lbl_FeedUri
            // 
            this.lbl_FeedUri.AutoSize = true;
            this.lbl_FeedUri.Location = new System.Drawing.Point(12, 48);
            this.lbl_FeedUri.Name = "lbl_FeedUri";
            this.lbl_FeedUri.Size = new System.Drawing.Size(44, 13);
            this.lbl_FeedUri.TabIndex = 1;
            this.lbl_FeedUri.Text = "FeedUri";
            // 
            // textBox_FeedName
            // 
            this.textBox_FeedName.Location = new System.Drawing.Point(80, 17);
            this.textBox_FeedName.Name = "textBox_FeedName";
            this.textBox_FeedName.Size = new System.Drawing.Size(276, 20);
            this.textBox_FeedName.TabIndex = 2;
            // 
            // textBox_FeedUri
            // 
            this.textBox_FeedUri.Location = new System.Drawing.Point(80, 45);
            this.textBox_FeedUri.Name = "textBox_FeedUri";
            this.textBox_FeedUri.Size = new System.Drawing.Size(276, 20);
            this.textBox_FeedUri.TabIndex = 3;
            this.textBox_FeedUri.TextChanged += new EventHandler(this.textBox_FeedUri_TextChanged);
            // 
            // btn_AddNewFeed
            // 
            this.btn_AddNewFeed.Enabled = false;
            this.btn_AddNewFeed.Location = new System.Drawing.Point(200, 78);
            this.btn_AddNewFeed.Name = "btn_AddNewFeed";
            this.btn_AddNewFeed.Size = new System.Drawing.Size(75, 23);
            this.btn_AddNewFeed.TabIndex = 4;
            this.btn_AddNewFeed.Text = "Add";
            this.btn_AddNewFeed.UseVisualStyleBackColor = true;
            this.btn_AddNewFeed.Click += new EventHandler(this.btn_AddNewFeed_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(281, 78);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 5;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // AddNewFeed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(368, 107);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_AddNewFeed);
            this.Controls.Add(this.textBox_FeedUri);
            this.Controls.Add(this.textBox_FeedName);
            this.Controls.Add(this.lbl_FeedUri);
            this.Controls.Add(this.lbl_CarName);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddNewFeed";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "AddNewFeed";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
