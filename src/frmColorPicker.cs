/*
 * Lets the user pick a page background among sixteen fixed colours. The constructor adds one flat
 * button per entry of mColors to gbColors, each tagged with its ARGB value. A click goes through
 * SetColor, which stores that value and paints pnlSelected as a preview. Callers set SetColor
 * before showing the dialog and read SelectedColor afterwards. SelectedColor holds the last
 * clicked colour even when the dialog ends with Cancel, so the dialog result decides whether to
 * use it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace MimeVia
{
	// frmColorPicker picks the background colour of a page among the named colours.
	// SetColor and SelectedColor are ARGB values, as Page.BackgroundColor.
	internal class frmColorPicker : System.Windows.Forms.Form
	{
		/// <summary>
		/// The order of this array fixes each button's grid position and tab index. Each colour's
		/// Name, lower-cased, is also the resource key of its tooltip, as "lightgray" for
		/// LightGray.
		/// </summary>
		private static readonly Color[] mColors = new Color[]
			{
				Color.Maroon, Color.Green, Color.Olive, Color.Navy,
				Color.Purple, Color.Teal, Color.Gray, Color.Red,
				Color.Lime, Color.Yellow, Color.Blue, Color.Fuchsia,
				Color.Aqua, Color.White, Color.LightGray, Color.Black
			};

		/// <summary>
		/// This is the value returned when SetColor is never called; it matches the designer's
		/// white preview panel.
		/// </summary>
		private int mSelectedColor = Color.White.ToArgb();
		private System.Windows.Forms.GroupBox gbColors;
		private System.Windows.Forms.Panel pnlSelected;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.ToolTip toolTipColors;
		private System.ComponentModel.IContainer components;

		private ResourceManager RM { get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); } }

		internal frmColorPicker()
		{
			//Required for Windows Form Designer support
			InitializeComponent();

			this.Text = RM.GetString("background");
			this.gbColors.Text = RM.GetString("color");
			this.cmdOk.Text = RM.GetString("ok");
			this.cmdCancel.Text = RM.GetString("cancel");

			// One button for each colour, four in a row
			for (int i = 0; i < mColors.Length; i++)
			{
				Button b = new Button();
				b.BackColor = mColors[i];
				b.FlatStyle = FlatStyle.Flat;
				b.FlatAppearance.BorderColor = Color.DimGray;
				// The buttons sit in four columns spaced 44 px apart. For example, i = 6 gives
				// column 2 and row 1, so the button lands at (104, 68).
				b.Location = new Point(16 + (i % 4) * 44, 24 + (i / 4) * 44);
				b.Size = new Size(36, 36);
				b.TabIndex = i;
				// The boxed ARGB int stored here is unboxed by cmdColor_Click, so the tag must
				// stay an int.
				b.Tag = mColors[i].ToArgb();
				b.Click += new EventHandler(this.cmdColor_Click);
				this.toolTipColors.SetToolTip(b, RM.GetString(mColors[i].Name.ToLower()));
				this.gbColors.Controls.Add(b);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.gbColors = new System.Windows.Forms.GroupBox();
			this.pnlSelected = new System.Windows.Forms.Panel();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.toolTipColors = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// gbColors
			// 
			this.gbColors.Location = new System.Drawing.Point(12, 8);
			this.gbColors.Name = "gbColors";
			this.gbColors.Size = new System.Drawing.Size(200, 200);
			this.gbColors.TabIndex = 0;
			this.gbColors.TabStop = false;
			// 
			// pnlSelected
			// 
			this.pnlSelected.BackColor = System.Drawing.Color.White;
			this.pnlSelected.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSelected.Location = new System.Drawing.Point(224, 16);
			this.pnlSelected.Name = "pnlSelected";
			this.pnlSelected.Size = new System.Drawing.Size(88, 88);
			this.pnlSelected.TabIndex = 1;
			// 
			// cmdOk
			// 
			this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOk.Location = new System.Drawing.Point(224, 152);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(88, 24);
			this.cmdOk.TabIndex = 2;
			this.cmdOk.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(224, 184);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(88, 24);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Cancel";
			// 
			// frmColorPicker
			// 
			this.AcceptButton = this.cmdOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(328, 220);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.pnlSelected);
			this.Controls.Add(this.gbColors);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmColorPicker";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
		#endregion

		// The colour shown when the dialog opens (ARGB)
		internal int SetColor
		{
			set
			{
				mSelectedColor = value;
				this.pnlSelected.BackColor = Color.FromArgb(value);
			}
		}

		// The colour picked (ARGB)
		internal int SelectedColor
		{
			get { return mSelectedColor; }
		}

		private void cmdColor_Click(object sender, System.EventArgs e)
		{
			// Routing through the SetColor setter keeps the stored value and the preview panel in
			// step.
			this.SetColor = (int)((Button)sender).Tag;
		}
	}
}
