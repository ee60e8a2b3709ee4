/*
 * Dialog that lists feed names in a grid, one row per string. The list is handed to the
 * constructor and bound when the form loads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RSSReader
{
    public class RSSFeedUpdateForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button button_OK;
        private DataGridView dataGridView_rssUpdatedFeedDetails;

        List<string> _UpdatedFeedDetails = new List<string>();

        public RSSFeedUpdateForm()
        {
            InitializeComponent();
        }

        public RSSFeedUpdateForm(List<string> updatedFeedDetails)
        {
            InitializeComponent();
            // A null argument keeps the initial empty list, so the grid binds with no rows.
            if (updatedFeedDetails != null)
            {
                _UpdatedFeedDetails = updatedFeedDetails;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_UpdatedFeedDetails != null)
            {
                // Each string is wrapped in an object with an RssFeedName property, which gives
                // the grid a column of that name. Bound directly, a list of strings would show
                // each string's Length property instead.
                dataGridView_rssUpdatedFeedDetails.DataSource = _UpdatedFeedDetails.ConvertAll(feed => new { RssFeedName = feed });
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RSSFeedUpdateForm));
            this.button_OK = new Button();
            this.dataGridView_rssUpdatedFeedDetails = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_rssUpdatedFeedDetails)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(205, 231);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 1;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // dataGridView_rssUpdatedFeedDetails
            // 
            this.dataGridView_rssUpdatedFeedDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_rssUpdatedFeedDetails.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_rssUpdatedFeedDetails.Location = new System.Drawing.Point(12, 12);
            this.dataGridView_rssUpdatedFeedDetails.Name = "dataGridView_rssUpdatedFeedDetails";
            this.dataGridView_rssUpdatedFeedDetails.Size = new System.Drawing.Size(268, 213);
            this.dataGridView_rssUpdatedFeedDetails.TabIndex = 2;
            // 
            // RSSFeedUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.dataGridView_rssUpdatedFeedDetails);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "RSSFeedUpdateForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "RSSFeedUpdateForm";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_rssUpdatedFeedDetails)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
