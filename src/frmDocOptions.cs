/*
 * Edits document settings in one of two layouts chosen by FM.Doc.IsCalendar. A calendar gets the
 * year and month of its start period. Other documents get the album definitions in documents.xml
 * whose names share the open DocID's leading letters and differ only in their trailing digits.
 * mDocIDs runs parallel to cboPages, so a selected index maps back to a DocIDIndex. cmdOk_Click
 * writes changes into FM.Doc and marks it dirty. For a page-count change it first asks before
 * pages would be lost, then adds or removes pages in FM.BrowseView and redistributes them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace MimeVia
{
	//
	// Edit > Document: the page count of an album (another document of the same size in documents.xml),
	// or the start year and month of a calendar
	//
	internal class frmDocOptions : System.Windows.Forms.Form
	{
		private frmMain mFormMain;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.GroupBox gbPages;
		private System.Windows.Forms.ComboBox cboPages;
		private System.Windows.Forms.GroupBox gbStartPeriod;
		private System.Windows.Forms.Label lblyear;
		private System.Windows.Forms.NumericUpDown spnYear;
		private System.Windows.Forms.Label lblMonth;
		private System.Windows.Forms.ComboBox cboMonth;
		/// <summary>
		/// Entry i here belongs to item i of cboPages; FillPages adds to both together so the
		/// indexes stay aligned.
		/// </summary>
		private ArrayList mDocIDs = new ArrayList();					// DocIDIndex of each entry of cboPages
		private System.ComponentModel.Container components = null;

		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }
		private frmMain FM { get { return mFormMain; } }

		internal frmDocOptions(frmMain fm)
		{
			mFormMain = fm;
			InitializeComponent();
			UpdateCulture();

			this.cmdOk.Text = RM.GetString("ok");
			this.cmdCancel.Text = RM.GetString("cancel");
			this.gbPages.Text = RM.GetString("pages");
			this.gbStartPeriod.Text = RM.GetString("startperiod");
			this.lblyear.Text = RM.GetString("year");
			this.lblMonth.Text = RM.GetString("month");
			this.cboMonth.Items.Clear();
			this.cboMonth.Items.AddRange(
				new object[] {RM.GetString("january"),
				RM.GetString("february"),
				RM.GetString("march"),
				RM.GetString("april"),
				RM.GetString("may"),
				RM.GetString("june"),
				RM.GetString("july"),
				RM.GetString("august"),
				RM.GetString("september"),
				RM.GetString("october"),
				RM.GetString("november"),
				RM.GetString("december")});

			if (FM.Doc.IsCalendar)
			{
				this.Text = RM.GetString("design");
				this.gbPages.Visible = false;
				this.spnYear.Value = FM.Doc.StartYear;
				// StartMonth is 1-based while the combo index is 0-based, so January is index 0.
				this.cboMonth.SelectedIndex = FM.Doc.StartMonth - 1;
			}
			else
			{
				this.Text = RM.GetString("selectdocumentpages");
				this.gbStartPeriod.Visible = false;
				// The page list takes the hidden calendar group's place and the dialog shrinks
				// under the buttons. At designer sizes, gbPages at (16, 8) with height 64 puts the
				// buttons at top 88 and the client height at 124.
				this.gbPages.Location = this.gbStartPeriod.Location;
				this.cmdOk.Top = this.gbPages.Bottom + 16;
				this.cmdCancel.Top = this.cmdOk.Top;
				this.ClientSize = new Size(this.ClientSize.Width, this.cmdOk.Bottom + 12);
				FillPages();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.gbPages = new System.Windows.Forms.GroupBox();
			this.cboPages = new System.Windows.Forms.ComboBox();
			this.gbStartPeriod = new System.Windows.Forms.GroupBox();
			this.lblyear = new System.Windows.Forms.Label();
			this.spnYear = new System.Windows.Forms.NumericUpDown();
			this.lblMonth = new System.Windows.Forms.Label();
			this.cboMonth = new System.Windows.Forms.ComboBox();
			this.gbPages.SuspendLayout();
			this.gbStartPeriod.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnYear)).BeginInit();
			this.SuspendLayout();
			// 
			// cmdOk
			// 
			this.cmdOk.Location = new System.Drawing.Point(16, 152);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(96, 24);
			this.cmdOk.TabIndex = 1;
			this.cmdOk.Text = "OK";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(128, 152);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(96, 24);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			// 
			// gbPages
			// 
			this.gbPages.Controls.Add(this.cboPages);
			this.gbPages.Location = new System.Drawing.Point(16, 200);
			this.gbPages.Name = "gbPages";
			this.gbPages.Size = new System.Drawing.Size(208, 64);
			this.gbPages.TabIndex = 3;
			this.gbPages.TabStop = false;
			this.gbPages.Text = "Pages";
			// 
			// cboPages
			// 
			this.cboPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPages.Location = new System.Drawing.Point(16, 24);
			this.cboPages.Name = "cboPages";
			this.cboPages.Size = new System.Drawing.Size(176, 21);
			this.cboPages.TabIndex = 0;
			// 
			// gbStartPeriod
			// 
			this.gbStartPeriod.Controls.Add(this.lblyear);
			this.gbStartPeriod.Controls.Add(this.spnYear);
			this.gbStartPeriod.Controls.Add(this.lblMonth);
			this.gbStartPeriod.Controls.Add(this.cboMonth);
			this.gbStartPeriod.Location = new System.Drawing.Point(16, 8);
			this.gbStartPeriod.Name = "gbStartPeriod";
			this.gbStartPeriod.Size = new System.Drawing.Size(208, 128);
			this.gbStartPeriod.TabIndex = 4;
			this.gbStartPeriod.TabStop = false;
			this.gbStartPeriod.Text = "Starting Period";
			// 
			// lblyear
			// 
			this.lblyear.AutoSize = true;
			this.lblyear.Location = new System.Drawing.Point(16, 24);
			this.lblyear.Name = "lblyear";
			this.lblyear.Size = new System.Drawing.Size(30, 16);
			this.lblyear.TabIndex = 0;
			this.lblyear.Text = "Year";
			// 
			// spnYear
			// 
			this.spnYear.Location = new System.Drawing.Point(16, 40);
			this.spnYear.Maximum = new decimal(new int[] {
			3000,
			0,
			0,
			0});
			this.spnYear.Minimum = new decimal(new int[] {
			1900,
			0,
			0,
			0});
			this.spnYear.Name = "spnYear";
			this.spnYear.ReadOnly = true;
			this.spnYear.Size = new System.Drawing.Size(96, 20);
			this.spnYear.TabIndex = 1;
			this.spnYear.Value = new decimal(new int[] {
			2005,
			0,
			0,
			0});
			// 
			// lblMonth
			// 
			this.lblMonth.AutoSize = true;
			this.lblMonth.Location = new System.Drawing.Point(16, 72);
			this.lblMonth.Name = "lblMonth";
			this.lblMonth.Size = new System.Drawing.Size(36, 16);
			this.lblMonth.TabIndex = 2;
			this.lblMonth.Text = "Month";
			// 
			// cboMonth
			// 
			this.cboMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMonth.Location = new System.Drawing.Point(16, 88);
			this.cboMonth.Name = "cboMonth";
			this.cboMonth.Size = new System.Drawing.Size(176, 21);
			this.cboMonth.TabIndex = 3;
			// 
			// frmDocOptions
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(240, 188);
			this.Controls.Add(this.gbStartPeriod);
			this.Controls.Add(this.gbPages);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDocOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Document";
			this.gbPages.ResumeLayout(false);
			this.gbStartPeriod.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spnYear)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void UpdateCulture()
		{ System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture; }

		//
		// The documents of the same kind as the open one (S30..S120, M30..M120, ...), by page count
		//
		private void FillPages()
		{
			// The kind is the DocID text with its trailing digits removed, so "S60" gives "S".
			string kind = FM.Doc.DocID.ToString().TrimEnd("0123456789".ToCharArray());
			foreach (XmlNode node in FM.DocumentsXML.DocumentElement.SelectNodes("//document[@type='album']"))
			{
				string name = node.Attributes["name"].Value;
				string count = name.Substring(kind.Length);
				// A name matches only when it starts with the kind and the rest is a non-empty run
				// of digits. With kind "S", "S120" passes with count "120", while "SX60" fails
				// because "X60" is not all digits.
				if (name.StartsWith(kind) && count.Length > 0 && count.TrimStart("0123456789".ToCharArray()).Length == 0)
				{
					mDocIDs.Add((DocIDIndex)Enum.Parse(typeof(DocIDIndex), name));
					cboPages.Items.Add(string.Format("{0} {1}", count, RM.GetString("pages")));
					// This preselects the entry of the open document, so OK without a change
					// leaves the DocID as it is.
					if (name == FM.Doc.DocID.ToString())
						cboPages.SelectedIndex = cboPages.Items.Count - 1;
				}
			}
			// With a single matching definition there is nothing to choose, so the combo is
			// disabled.
			cboPages.Enabled = (cboPages.Items.Count > 1);
		}

		//
		// Number of pages (with the cover page) of a document in documents.xml
		//
		private int DocumentPageCount(DocIDIndex docid)
		{
			string path = string.Format("//document[@name='{0}']", docid.ToString());
			XmlNode node = FM.DocumentsXML.DocumentElement.SelectSingleNode(path);
			// XmlConvert parses the pagecount attribute culture-independently.
			return XmlConvert.ToInt32(node.Attributes["pagecount"].Value);
		}

		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			if (FM.Doc.IsCalendar)
			{
				// FM.Doc is written, and marked dirty, only when the year or the month actually
				// changed.
				if (FM.Doc.StartYear != (int)spnYear.Value || FM.Doc.StartMonth != cboMonth.SelectedIndex + 1)
				{
					FM.Doc.StartYear = (int)spnYear.Value;
					FM.Doc.StartMonth = cboMonth.SelectedIndex + 1;
					FM.Doc.IsDirty = true;
				}
			}
			else if (cboPages.SelectedIndex >= 0)
			{
				DocIDIndex newDocID = (DocIDIndex)mDocIDs[cboPages.SelectedIndex];
				if (newDocID != FM.Doc.DocID)
				{
					// The current page count is the number of controls in BrowseView.ControlsList.
					// It is compared with the pagecount of the chosen definition.
					int oldcount = FM.BrowseView.ControlsList.Count;
					int newcount = DocumentPageCount(newDocID);
					// Shrinking asks first, with the number of pages to drop; going from 60 to 30
					// pages asks about 30. Answering No returns before DialogResult is set, so the
					// dialog stays open.
					if (newcount < oldcount)
					{
						// pages after the new last page go, with their photos and texts
						if (MessageBox.Show(string.Format(RM.GetString("removepagesquestion"), oldcount - newcount),
							RM.GetString("pages"), MessageBoxButtons.YesNo) != DialogResult.Yes)
						{
							return;
						}
					}

					this.Cursor = Cursors.WaitCursor;
					// The new DocID is set before the pages are changed. AddXtraPages receives the
					// old count and RemovePages the new one, then DistributeBrowsePages lays the
					// pages out again.
					FM.Doc.DocID = newDocID;
					if (newcount > oldcount)
					{
						FM.BrowseView.AddXtraPages(oldcount);
					}
					else if (newcount < oldcount)
					{
						FM.BrowseView.RemovePages(newcount);
					}
					FM.BrowseView.DistributeBrowsePages();
					FM.Doc.IsDirty = true;
					this.Cursor = Cursors.Default;
				}
			}
			// cmdOk has no DialogResult set in the designer, so setting it here is what closes the
			// modal dialog, including when nothing changed.
			this.DialogResult = DialogResult.OK;
		}
	}
}
