/*
 * Creates frames on this page, syncs each frame's picture box to its rectangle, and builds the
 * page's menus. Both CreateFrame overloads subscribe the new frame to frame_FrameEvent, so frame
 * events reach the page. SyncPictureBoxesToFrames copies each frame's rectangle into its picture
 * box fields, sets the page as parent, refreshes the image and shows a border only on editable
 * frames. InitializeComponent builds three context menus and wires the page's mouse and drag
 * events.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Resources;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MimeVia
{
	internal partial class Page : UserControl, IDisposable
	{
		#region Frame Collection Code
		// Generic Collection Code

		// Collection
		public void CreateFrame(int index)
		{
			Frame f = new Frame(this, null);
			// Insert puts the new frame at the given index, so frames already at or after that
			// index move back one place.
			Frames.Insert(index, f);
			// Be sure to provide a wrapper for the event
			f.FrameEvent += new Frame.FrameEventHandler(frame_FrameEvent);
		}

		/// <summary>
		/// Appends the new frame after all existing frames.
		/// </summary>
		public void CreateFrame()
		{
			Frame f = new Frame(this, null);
			Frames.Add(f);
			// Be sure to provide a wrapper for the event
			f.FrameEvent += new Frame.FrameEventHandler(frame_FrameEvent);
		}
		#endregion

		// Ensure the Frame are properly located so they
		// can receive the mouse events.
		internal void SyncPictureBoxesToFrames()
		{
			foreach (Frame f in Frames)
			{
				if (f != null)
				{
					// Any other code that locks the same frame waits until the position, parent,
					// image and border have all been updated.
					lock (f)
					{
						f.pbLeft = f.FrameRect.Left;
						f.pbTop = f.FrameRect.Top;
						f.pbWidth = f.FrameRect.Width;
						f.pbHeight = f.FrameRect.Height;
						f.Parent = this;
						f.UpdateImage();
						if (f.Editable)
						{
							f.pbBorderStyle = BorderStyle.FixedSingle;
						}
						else
						{
							f.pbBorderStyle = BorderStyle.None;
						}
					}
				}
			}
		}

		#region User Interface Code

		/// <summary>
		/// Both "Align Center" items start checked, so new pages begin centred both ways.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.cntMenu = new System.Windows.Forms.ContextMenu();
            this.mnuFit = new System.Windows.Forms.MenuItem();
            this.mnuEditImage = new System.Windows.Forms.MenuItem();
            this.hmnuBorder = new System.Windows.Forms.MenuItem();
            this.mnuBorderSmall = new System.Windows.Forms.MenuItem();
            this.mnuBorderLarge = new System.Windows.Forms.MenuItem();
            this.mnuBorderEdge = new System.Windows.Forms.MenuItem();
            this.mnuBorderNone = new System.Windows.Forms.MenuItem();
            this.mnuBar2 = new System.Windows.Forms.MenuItem();
            this.mnuRotateLeft = new System.Windows.Forms.MenuItem();
            this.mnuRotateRight = new System.Windows.Forms.MenuItem();
            this.mnuBar4 = new System.Windows.Forms.MenuItem();
            this.mnuLeft = new System.Windows.Forms.MenuItem();
            this.mnuLRCenter = new System.Windows.Forms.MenuItem();
            this.mnuRight = new System.Windows.Forms.MenuItem();
            this.mnuBar1 = new System.Windows.Forms.MenuItem();
            this.mnuTop = new System.Windows.Forms.MenuItem();
            this.mnuTBCenter = new System.Windows.Forms.MenuItem();
            this.mnuBottom = new System.Windows.Forms.MenuItem();
            this.mnuBar3 = new System.Windows.Forms.MenuItem();
            this.mnuRemove = new System.Windows.Forms.MenuItem();
            this.cntBackground = new System.Windows.Forms.ContextMenu();
            this.mnuAddPhotoFrame = new System.Windows.Forms.MenuItem();
            this.mnuAddTextFrame = new System.Windows.Forms.MenuItem();
            this.mnuRemoveBackground = new System.Windows.Forms.MenuItem();
            this.tlTip = new System.Windows.Forms.ToolTip(this.components);
            this.cntFrameEdit = new System.Windows.Forms.ContextMenu();
            this.mnuFEContent = new System.Windows.Forms.MenuItem();
            this.mnuFEEdit = new System.Windows.Forms.MenuItem();
            this.mnuFERemove = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuFEMoveToFront = new System.Windows.Forms.MenuItem();
            this.mnuFEMoveUpOne = new System.Windows.Forms.MenuItem();
            this.mnuFEMoveBackOne = new System.Windows.Forms.MenuItem();
            this.mnuFEMoveToBack = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuRemoveFrame = new System.Windows.Forms.MenuItem();
            this.cntMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFit,
            this.mnuEditImage,
            this.hmnuBorder,
            this.mnuBar2,
            this.mnuRotateLeft,
            this.mnuRotateRight,
            this.mnuBar4,
            this.mnuLeft,
            this.mnuLRCenter,
            this.mnuRight,
            this.mnuBar1,
            this.mnuTop,
            this.mnuTBCenter,
            this.mnuBottom,
            this.mnuBar3,
            this.mnuRemove});
            // 
            // mnuFit
            // 
            this.mnuFit.Index = 0;
            this.mnuFit.Text = "Fit Frame";
            this.mnuFit.Click += new System.EventHandler(this.mnuFitFrame_Click);
            // 
            // mnuEditImage
            // 
            this.mnuEditImage.Index = 1;
            this.mnuEditImage.Text = "Edit";
            this.mnuEditImage.Click += new System.EventHandler(this.mnuEditImage_Click);
            // 
            // hmnuBorder
            // 
            this.hmnuBorder.Index = 2;
            this.hmnuBorder.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuBorderSmall,
            this.mnuBorderLarge,
            this.mnuBorderEdge,
            this.mnuBorderNone});
            this.hmnuBorder.Text = "Borders";
            // 
            // mnuBorderSmall
            // 
            this.mnuBorderSmall.Index = 0;
            this.mnuBorderSmall.Text = "Border Small";
            this.mnuBorderSmall.Click += new System.EventHandler(this.mnuBorderSmall_Click);
            // 
            // mnuBorderLarge
            // 
            this.mnuBorderLarge.Index = 1;
            this.mnuBorderLarge.Text = "Border Large";
            this.mnuBorderLarge.Click += new System.EventHandler(this.mnuBorderLarge_Click);
            // 
            // mnuBorderEdge
            // 
            this.mnuBorderEdge.Index = 2;
            this.mnuBorderEdge.Text = "Border Edge";
            this.mnuBorderEdge.Click += new System.EventHandler(this.mnuBorderEdge_Click);
            // 
            // mnuBorderNone
            // 
            this.mnuBorderNone.Index = 3;
            this.mnuBorderNone.Text = "Border Off";
            this.mnuBorderNone.Click += new System.EventHandler(this.mnuBorderNone_Click);
            // 
            // mnuBar2
            // 
            this.mnuBar2.Index = 3;
            this.mnuBar2.Text = "-";
            // 
            // mnuRotateLeft
            // 
            this.mnuRotateLeft.Index = 4;
            this.mnuRotateLeft.Text = "Rotate Left";
            this.mnuRotateLeft.Click += new System.EventHandler(this.mnuRotateLeft_Click);
            // 
            // mnuRotateRight
            // 
            this.mnuRotateRight.Index = 5;
            this.mnuRotateRight.Text = "Rotate Right";
            this.mnuRotateRight.Click += new System.EventHandler(this.mnuRotateRight_Click);
            // 
            // mnuBar4
            // 
            this.mnuBar4.Index = 6;
            this.mnuBar4.Text = "-";
            // 
            // mnuLeft
            // 
            this.mnuLeft.Index = 7;
            this.mnuLeft.Text = "Align Left";
            this.mnuLeft.Click += new System.EventHandler(this.mnuLeft_Click);
            // 
            // mnuLRCenter
            // 
            this.mnuLRCenter.Checked = true;
            this.mnuLRCenter.Index = 8;
            this.mnuLRCenter.Text = "Align Center";
            this.mnuLRCenter.Click += new System.EventHandler(this.mnuLRCenter_Click);
            // 
            // mnuRight
            // 
            this.mnuRight.Index = 9;
            this.mnuRight.Text = "Align Right";
            this.mnuRight.Click += new System.EventHandler(this.mnuRight_Click);
            // 
            // mnuBar1
            // 
            this.mnuBar1.Index = 10;
            this.mnuBar1.Text = "-";
            // 
            // mnuTop
            // 
            this.mnuTop.Index = 11;
            this.mnuTop.Text = "Align Top";
            this.mnuTop.Click += new System.EventHandler(this.mnuTop_Click);
            // 
            // mnuTBCenter
            // 
            this.mnuTBCenter.Checked = true;
            this.mnuTBCenter.Index = 12;
            this.mnuTBCenter.Text = "Align Center";
            this.mnuTBCenter.Click += new System.EventHandler(this.mnuTBCenter_Click);
            // 
            // mnuBottom
            // 
            this.mnuBottom.Index = 13;
            this.mnuBottom.Text = "Align Bottom";
            this.mnuBottom.Click += new System.EventHandler(this.mnuBottom_Click);
            // 
            // mnuBar3
            // 
            this.mnuBar3.Index = 14;
            this.mnuBar3.Text = "-";
            // 
            // mnuRemove
            // 
            this.mnuRemove.Index = 15;
            this.mnuRemove.Text = "Remove";
            this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);
            // 
            // cntBackground
            // 
            this.cntBackground.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRemoveBackground,
            this.mnuAddPhotoFrame,
            this.mnuAddTextFrame});
            // 
            // mnuAddPhotoFrame
            // 
            this.mnuAddPhotoFrame.Index = 1;
            this.mnuAddPhotoFrame.Text = "Add Photo Frame";
            this.mnuAddPhotoFrame.Click += new System.EventHandler(this.mnuAddPhotoFrame_Click);
            // 
            // mnuAddTextFrame
            // 
            this.mnuAddTextFrame.Index = 2;
            this.mnuAddTextFrame.Text = "Add Text Frame";
            this.mnuAddTextFrame.Click += new System.EventHandler(this.mnuAddTextFrame_Click);
            // 
            // mnuRemoveBackground
            // 
            this.mnuRemoveBackground.Index = 0;
            this.mnuRemoveBackground.Text = "Remove Background";
            this.mnuRemoveBackground.Click += new System.EventHandler(this.mnuRemoveBackground_Click);
            // 
            // tlTip
            // 
            this.tlTip.ShowAlways = true;
            // 
            // cntFrameEdit
            // 
            this.cntFrameEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFEContent,
            this.menuItem1,
            this.mnuFEMoveToFront,
            this.mnuFEMoveUpOne,
            this.mnuFEMoveBackOne,
            this.mnuFEMoveToBack,
            this.menuItem2,
            this.mnuRemoveFrame});
            // 
            // mnuFEContent
            // 
            this.mnuFEContent.Index = 0;
            this.mnuFEContent.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFEEdit,
            this.mnuFERemove});
            this.mnuFEContent.Text = "Photo";
            // 
            // mnuFEEdit
            // 
            this.mnuFEEdit.Index = 0;
            this.mnuFEEdit.Text = "Edit";
            this.mnuFEEdit.Click += new System.EventHandler(this.mnuFEEdit_Click);
            // 
            // mnuFERemove
            // 
            this.mnuFERemove.Index = 1;
            this.mnuFERemove.Text = "Remove";
            this.mnuFERemove.Click += new System.EventHandler(this.mnuFERemove_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
            // 
            // mnuFEMoveToFront
            // 
            this.mnuFEMoveToFront.Index = 2;
            this.mnuFEMoveToFront.Text = "Move To Front";
            this.mnuFEMoveToFront.Click += new System.EventHandler(this.mnuFEMoveToFront_Click);
            // 
            // mnuFEMoveUpOne
            // 
            this.mnuFEMoveUpOne.Index = 3;
            this.mnuFEMoveUpOne.Text = "Move Up One";
            this.mnuFEMoveUpOne.Click += new System.EventHandler(this.mnuFEMoveUpOne_Click);
            // 
            // mnuFEMoveBackOne
            // 
            this.mnuFEMoveBackOne.Index = 4;
            this.mnuFEMoveBackOne.Text = "Move Back One";
            this.mnuFEMoveBackOne.Click += new System.EventHandler(this.mnuFEMoveBackOne_Click);
            // 
            // mnuFEMoveToBack
            // 
            this.mnuFEMoveToBack.Index = 5;
            this.mnuFEMoveToBack.Text = "Move To Back";
            this.mnuFEMoveToBack.Click += new System.EventHandler(this.mnuFEMoveToBack_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 6;
            this.menuItem2.Text = "-";
            // 
            // mnuRemoveFrame
            // 
            this.mnuRemoveFrame.Index = 7;
            this.mnuRemoveFrame.Text = "Remove Frame";
            this.mnuRemoveFrame.Click += new System.EventHandler(this.mnuRemoveFrame_Click);
            // 
            // Page
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Name = "Page";
            this.Size = new System.Drawing.Size(96, -19);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Page_DragEnter);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Page_MouseUp);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Page_Drop);
            this.DoubleClick += new System.EventHandler(this.Page_DoubleClick);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.Page_DragOver);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Page_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Page_MouseDown);

		}

		#endregion
	}
}
