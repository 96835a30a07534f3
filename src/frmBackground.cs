/*
 * Shows a strip of background thumbnails for the current document and applies the one the user
 * double-clicks to the selected page or to all pages. Thumbnails come from backgrounds.xml beside
 * the executable, filtered by the document's DocID and a type suffix, and each becomes a
 * BackgroundItem holding that entry's parsed attributes. Size, visibility and suffix changes all
 * funnel into UpdateBackgroundsList, directly or through doUpdate; while the window is hidden the
 * reload is deferred through mUpdateOnVisible. A dropdown picks special card sets or opens the
 * color dialog, and mUpdateSelection makes its handler ignore selections set by code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using System.Xml;
using System.IO;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MimeVia
{
	internal class frmBackground : System.Windows.Forms.Form, System.IDisposable
	{
		/// <summary>
		/// Assigned with as from the constructor argument, so it is null when that argument is not
		/// a frmMain; every FM access reads it, and Dispose clears it.
		/// </summary>
		private frmMain				mFormMain					= null;

		/// <summary>
		/// Filled on first read of BackgroundsXML and kept for later lists; Dispose drops it, so
		/// the next read reloads the file.
		/// </summary>
		private XmlDocument				mBackgroundsXML				= null;				// background XML document
		private System.Windows.Forms.ListView mBackgroundsList;
		private System.Windows.Forms.ImageList mBackgroundImages;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Starts true so the first show fills the list; set again whenever a change arrives while
		/// hidden, and cleared once OnVisibleChanged has reloaded.
		/// </summary>
		private bool						mUpdateOnVisible			= true;
		/// <summary>
		/// Appended to the first character of DocID to name the specific background group; "XX" is
		/// the generic suffix, and for cards it is the absolute layout id plus a two-digit special
		/// id, e.g. layout -3 with special id 1 gives "301".
		/// </summary>
		private string						mTypeSuffix					= "XX";
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lblplaceholder;
		/// <summary>
		/// Dropdown index that the color entry resets to, since choosing color must not leave the
		/// dropdown on that entry.
		/// </summary>
		private int						mLastDropChoice				= 0;

		private System.Windows.Forms.ComboBox cbCardBackgrounds;
		private System.Windows.Forms.Label lblDescription;

		/// <summary>
		/// When false, the next dropdown SelectedIndexChanged does nothing except set it back to
		/// true, so code can change the selection without reloading the list.
		/// </summary>
		private bool						mUpdateSelection			= true;
		/// <summary>
		/// Set by UpdateBackgroundsList only when a matching group has a colors attribute; decides
		/// whether the dropdown gets a color entry.
		/// </summary>
		private bool						mShowColorDropdown			= false;

		/// <summary>
		/// Makes the assistant switch after the first color choice only.
		/// </summary>
		private bool						mDisplayedNextAssistant		= false;

		internal frmBackground( System.Windows.Forms.Form main)
		{
			//
			// Required for Win Form Designer support
			//
			mFormMain = main as frmMain;
			// Runs before InitializeComponent and any RM lookup so those strings use the
			// application's culture.
			UpdateCulture();

			InitializeComponent();
			// Double buffering with all painting in WM_PAINT reduces flicker while thumbnails
			// load.
			SetStyle( ControlStyles.DoubleBuffer, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.UserPaint, true );
			mUpdateSelection = true;
			lblDescription.Text = RM.GetString( "backgrounddescription" );
			// Reads FM.Doc.IsCard, so a frmMain with a loaded document must already be set.
			SetBackgroundDropdown();
		}

		/// <summary>
		/// The finalizer path does not suppress finalization and only drops references before the
		/// base dispose.
		/// </summary>
		~frmBackground()
		{
			Dispose( false );
		}

		public new void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Finalization is suppressed only on explicit disposal; both paths null the cached XML and
		/// the main-form link so neither is held after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
				GC.SuppressFinalize(this);
			this.mBackgroundsXML = null;
			this.mFormMain = null;
			if(components!= null)
				components.Dispose();
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.mBackgroundsList = new System.Windows.Forms.ListView();
			this.mBackgroundImages = new System.Windows.Forms.ImageList(this.components);
			this.lblDescription = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.cbCardBackgrounds = new System.Windows.Forms.ComboBox();
			this.lblplaceholder = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mBackgroundsList
			// 
			this.mBackgroundsList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(247)), ((System.Byte)(245)), ((System.Byte)(247)));
			this.mBackgroundsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mBackgroundsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mBackgroundsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.mBackgroundsList.LargeImageList = this.mBackgroundImages;
			this.mBackgroundsList.Location = new System.Drawing.Point(0, 23);
			this.mBackgroundsList.MultiSelect = false;
			this.mBackgroundsList.Name = "mBackgroundsList";
			this.mBackgroundsList.Size = new System.Drawing.Size(800, 77);
			this.mBackgroundsList.TabIndex = 2;
			this.mBackgroundsList.DoubleClick += new EventHandler( lvwBackground_DoubleClick );
			this.mBackgroundsList.ItemDrag += new ItemDragEventHandler( lvwBackground_ItemDrag );
			this.mBackgroundsList.SelectedIndexChanged += new EventHandler( this.mThumbView_SelectedIndexChanged );
			// 
			// mBackgroundImages
			// 
			this.mBackgroundImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.mBackgroundImages.ImageSize = new System.Drawing.Size(48, 48);
			this.mBackgroundImages.TransparentColor = System.Drawing.Color.Empty;
			// 
			// lblDescription
			// 
			this.lblDescription.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(179)), ((System.Byte)(148)), ((System.Byte)(179)));
			this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDescription.Location = new System.Drawing.Point(0, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(800, 20);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "Double-click or drag to select a background.";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// progressBar1
			// 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Location = new System.Drawing.Point(656, 2);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(140, 16);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 6;
			this.progressBar1.Visible = false;
			// 
			// cbCardBackgrounds
			// 
			this.cbCardBackgrounds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCardBackgrounds.Items.AddRange(new object[] {
																   "Various",
																   "Christmas",
																   "New Year"});
			this.cbCardBackgrounds.Location = new System.Drawing.Point(2, 2);
			this.cbCardBackgrounds.Name = "cbCardBackgrounds";
			this.cbCardBackgrounds.Size = new System.Drawing.Size(121, 21);
			this.cbCardBackgrounds.TabIndex = 7;
			this.cbCardBackgrounds.Visible = false;
			this.cbCardBackgrounds.SelectedIndexChanged += new System.EventHandler(this.cbCardBackgrounds_SelectedIndexChanged);
			// 
			// lblplaceholder
			// 
			this.lblplaceholder.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblplaceholder.Location = new System.Drawing.Point(0, 0);
			this.lblplaceholder.Name = "lblplaceholder";
			this.lblplaceholder.Size = new System.Drawing.Size(800, 23);
			this.lblplaceholder.TabIndex = 8;
			// 
			// frmBackground
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(179)), ((System.Byte)(148)), ((System.Byte)(179)));
			this.ClientSize = new System.Drawing.Size(800, 100);
			this.Controls.Add(this.cbCardBackgrounds);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.mBackgroundsList);
			this.Controls.Add(this.lblplaceholder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmBackground";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
			this.Text = "Background";
			this.SizeChanged += new System.EventHandler(this.frmBackground_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private System.Resources.ResourceManager RM {
			get {
				// Builds a new ResourceManager on each access over the assembly's
				// "MimeVia.MimeVia" resources.
				return new System.Resources.ResourceManager("MimeVia.MimeVia",System.Reflection.Assembly.GetExecutingAssembly());
			}
		}

		

		private void UpdateCulture(){
			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
		}



		//
		// Accessor function for parent window class instance
		//
		private frmMain FM {
			get { return mFormMain; }
		}

		//
		// Accessor function for page selected property
		//
		private Page SelectedPage {
			get { 
				// The setter does not store the page: it focuses it when the browse view is
				// visible, otherwise it calls UpdatePageGotFocus.
				return FM.BrowseView.SelectPage;
			}
			set { 
				if (FM.BrowseView.Visible) value.Focus();
				else value.UpdatePageGotFocus();
			}
		}

		
		//
		// Accessor function for type suffix property
		//
		internal string TypeSuffix {
			get {
				return mTypeSuffix;
			}
			set {
				mTypeSuffix = value;
			}
		}


		//
		// Accessor function for background document property
		//
		internal XmlDocument BackgroundsXML {
			get	{
				if (mBackgroundsXML == null) { // Static XML document is not present
					mBackgroundsXML = new XmlDocument();
					// A null resolver stops the loader from fetching external entities or DTDs
					// referenced by the file.
					mBackgroundsXML.XmlResolver = null;
					lock(mBackgroundsXML) {
						// Loads from StartupPath plus the platform separator; a missing or
						// malformed file throws from this getter.
						mBackgroundsXML.Load( string.Format( @"{0}{1}backgrounds.xml", Application.StartupPath, Path.DirectorySeparatorChar ) );
					}
				}
				return mBackgroundsXML;
			}
			set {
				mBackgroundsXML = value;
			}
		}


		//
		// Accessor function for background list property
		//
		private ListView BackgroundsList 
		{
			get { return mBackgroundsList; }
		}


		//
		// Accessor function for background images list property
		//
		private ImageList BackgroundImages 
		{
			get { return mBackgroundImages; }
		}


		//
		// Drag event for background items
		//
		private void lvwBackground_ItemDrag( object sender , ItemDragEventArgs e )
		{
			// The selected frame is captured before the drag, because a drop on a page can change
			// it.
			Page p = SelectedPage;
			Frame f = p != null ? p.SelectedFrame : null;
			// If the drag ends with no effect, the earlier frame is reselected by its index in the
			// page's Frames; with no selected page nothing is restored.
			if (DoDragDrop(e.Item, DragDropEffects.Move ) == DragDropEffects.None && p != null) {
				p.SelectedFrameIndex = p.Frames.IndexOf( f );
			}
		}


		//
		// Size changed event handler
		//
		private void frmBackground_SizeChanged(object sender, System.EventArgs e) {
			// Lets pending messages, such as the layout from the resize, run before the list is
			// measured.
			Application.DoEvents();
			if (FM.Doc != null)	if (FM.Doc.Enabled && FM.Doc.Visible) {
				if (Visible) {
					// UpdateBackgroundsList loads nothing while the list is 32 pixels high or
					// less, so a small resize leaves the list as it was.
					doUpdate();		// Update background thumbnail list immediately
				} else {
					mUpdateOnVisible = true;		// Update on next show
				}
			}
		}


		//
		// Visible changed event handler
		//
		protected override void OnVisibleChanged( EventArgs e )
		{
			if (Visible) {
				if (mUpdateOnVisible) {
					Application.DoEvents();
					// The dropdown is disabled during the reload; it is enabled again only if
					// SetBackgroundDropdown shows it.
					cbCardBackgrounds.Enabled = false;
					doUpdate();						// Update background thumbnail list immediately
					mUpdateOnVisible = false;		// Don't update on next show
					
					if (mShowColorDropdown) {
						mUpdateSelection = false;
						SetBackgroundDropdown();
						
					} else {		// hide dropdown
						mUpdateSelection = false;
						cbCardBackgrounds.Enabled = false;
						cbCardBackgrounds.Visible = false;
						lblDescription.SetBounds( 0, 0, Width, lblDescription.Height ); 
					}

					// With mUpdateSelection false the handler skips its reload for this reset,
					// since doUpdate has just filled the list.
					cbCardBackgrounds.SelectedIndex = 0;
				}
				if(FM.Doc != null) {
					if (FM.Doc.IsAlbum) {
						// Backgrounds cannot be applied to an album cover (the double-click
						// handler ignores it), so showing this window on the cover advances to the
						// next page.
						if (SelectedPage == FM.BrowseView.CoverPage) {
							FM.BrowseView.Refresh();
							FM.Doc.PressNext();
						}
					}
					lock( FM.OtherToolBar) {
						// Pushes only the backgrounds button so the toolbar shows this window as
						// the active tool.
						foreach(ToolBarButton button in FM.OtherToolBar.Buttons ) {
							button.Pushed = (button == FM.BackgroundsButton );
						}
						FM.OtherToolBar.Refresh();
					}
					// display assistant only if doc is valid and doc view is enabled and window is visible
					if (FM.Doc != null && FM.Doc.Enabled) FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutBackgrounds;
				}
				// Clears a leftover selection so the list opens with nothing chosen.
				if (mBackgroundsList.SelectedItems.Count > 0 ) mBackgroundsList.SelectedItems[0].Selected  = false;
			}
			base.OnVisibleChanged( e );
		}


		//
		// Selected index change event handler
		//
		private void mThumbView_SelectedIndexChanged(object sender, System.EventArgs e) {
			// SelectedIndexChanged also fires when an item is deselected; that case leaves the
			// assistant alone.
			if (BackgroundsList.SelectedItems.Count < 1) return;

			FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutBackgrounds;
		}
		


		//
		// Initialize background toolbar dropdown
		//
		private void SetBackgroundDropdown() 
		{
			// Item order matters: for cards, indexes 0, 1 and 2 equal SpecialBackgroundID and the
			// handler builds the suffix from them; color, when present, is always last.
			cbCardBackgrounds.Items.Clear();
			cbCardBackgrounds.Items.Add(RM.GetString( "various" ));
			if (FM.Doc.IsCard) {
				cbCardBackgrounds.Items.Add(RM.GetString( "christmas" ));
				cbCardBackgrounds.Items.Add(RM.GetString( "newyear" ));
			}
			if (mShowColorDropdown) {
				cbCardBackgrounds.Items.Add(  RM.GetString( "color" ) );
				cbCardBackgrounds.Enabled = true;
				cbCardBackgrounds.Visible = true;
				// The label starts 4 pixels right of the dropdown so both fit on the top row.
				lblDescription.SetBounds( cbCardBackgrounds.Width + 4, 0, Width - cbCardBackgrounds.Width + 4, lblDescription.Height ); 
			} else if (FM.Doc.IsCard) {

				// Set combo box visible
				cbCardBackgrounds.Enabled = true;
				cbCardBackgrounds.Visible = true;
				lblDescription.SetBounds( cbCardBackgrounds.Width + 4, 0, Width - cbCardBackgrounds.Width + 4, lblDescription.Height ); 

			} else {

				// Set dropdown not visible
				TypeSuffix = "XX";
				cbCardBackgrounds.Enabled = false;
				cbCardBackgrounds.Visible = false;
				lblDescription.SetBounds( 0, 0, Width, lblDescription.Height ); 

			}
		}


		//
		// Force update of backgrounds window
		//
		internal void ForceUpdate() {
			UpdateCulture();
			Text = RM.GetString( "background" ); 
			Application.DoEvents();		// Help the form repaint
			if (FM.Doc != null) {
				// Reloads now only if visible and the document is enabled; otherwise the reload
				// waits for the next show.
				if (Visible && (FM.Doc.Enabled)) doUpdate();
				else mUpdateOnVisible = true;
			}

			if (mShowColorDropdown) {
				mUpdateSelection = false;
				SetBackgroundDropdown();
			} else {		// hide dropdown
				mUpdateSelection = false;
				cbCardBackgrounds.Enabled = false;
				cbCardBackgrounds.Visible = false;
				lblDescription.SetBounds( 0, 0, Width, lblDescription.Height ); 
			}
			// Setting the index here is ignored by the handler because mUpdateSelection was
			// cleared just above.
			cbCardBackgrounds.SelectedIndex = 0;
		}		


		//
		// Update function
		//
		private void doUpdate() {
			// Validate parent form, application globals, and current visibility states;
			// Don't update if disabled or invisible
			if( FM.Doc != null && FM.Doc.Enabled && this.Visible ) {
				// The suffix may be the generic "XX" or a card suffix set through the dropdown or
				// SelectSpecialBackgrounds.
				UpdateBackgroundsList( this.TypeSuffix );		// fill with any type suffix
			}
		}


		//
		// Double-click event handler
		//
		private void lvwBackground_DoubleClick(object sender, EventArgs e) {
			Page currentP = SelectedPage;
			// Backgrounds are never applied to the cover page.
			if (currentP != FM.BrowseView.CoverPage) {
				// get background item
				ListView sendingLVW = sender as ListView;
				// MultiSelect is off, so the first selected item is the one that was
				// double-clicked.
				BackgroundItem item = sendingLVW.SelectedItems[0] as BackgroundItem;

				// Display assistant
				FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutBackgroundApply;

				// replace background or all backgrounds
				DialogResult r = MessageBox.Show(	RM.GetString( "allbackgroundsthesame?" ),
					RM.GetString( "background" ),
					MessageBoxButtons.YesNo );
				// Yes applies the background through the browse view to every page; No replaces
				// only the current page and repaints it.
				if (r == DialogResult.Yes) {
					FM.BrowseView.ReplaceAllBackgrounds( item );
				} else {
					currentP.ReplaceBackground( item );
					currentP.RefreshPage();
				}
				// update assistant
				if (FM.Doc.IsDeskCalendar || FM.Doc.IsCard) FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
				else FM.Doc.Assistant.AssistantMode = FM.Doc.IsWallCalendar ? AssistantModeIndex.AboutPhotoBrowserWallCalendar : AssistantModeIndex.AboutPhotoBrowser;
			}
		}


		//
		// Update background list
		//
		private void UpdateBackgroundsList( string suffix )
		{
			// Get matching background nodes
			int sizeIndex = 0;
			int MaxSize = 256;
			// Lists 32 pixels high or less are not reloaded, and the old items stay.
			if (BackgroundsList.ClientRectangle.Height > 32) {
				// Traced with DocID 4123 and suffix "301": baseDocName is "4XX" (folded cards use
				// "412XX"), documentName is "4301", and if a group named exactly "4123" exists,
				// that name is used instead.
				string baseDocName = String.Format( @"{0}{1}", FM.Doc.DocID.ToString().Substring(0, 1), @"XX" );
				if (FM.Doc.IsFoldedCard ) baseDocName = String.Format( @"{0}{1}", FM.Doc.DocID.ToString().Substring(0, 3), @"XX" );
				string documentName = String.Format( @"{0}{1}", FM.Doc.DocID.ToString().Substring(0, 1), suffix);
				Application.DoEvents();		
				foreach (XmlNode nameNode in BackgroundsXML.DocumentElement.ChildNodes ) {
					if (nameNode.Attributes["name"].Value == FM.Doc.DocID.ToString()) {
						documentName = FM.Doc.DocID.ToString();
					}
				}

				progressBar1.Minimum = 0;
				progressBar1.Value = 0;
				progressBar1.Step = 1;

				lock(BackgroundsList) {

					mShowColorDropdown = false;
					// Both the generic group and the specific group are loaded, in file order,
					// into the same list.
					foreach (XmlNode nameNode in BackgroundsXML.DocumentElement.ChildNodes ) {
						string nodeName = nameNode.Attributes["name"].Value;
						if (nodeName == documentName || nodeName == baseDocName ) {
							// Adding sizeIndex keeps the bar cumulative when a second group
							// follows the first.
							progressBar1.Maximum = nameNode.ChildNodes.Count + sizeIndex;
							if (nameNode.Attributes["colors"] != null) mShowColorDropdown = true;
							// sizeIndex stays 0 until the first image is added, so the list is
							// cleared only once per reload.
							if (sizeIndex == 0) {
								BackgroundsList.Items.Clear();
								BackgroundImages.Images.Clear();

								// make images small initially
								BackgroundImages.ImageSize = new Size( 1, 1 );

								// Forcing a full collection and waiting for finalizers releases
								// the thumbnails just removed before new ones load.
								FM.Cursor = Cursors.WaitCursor;
								GC.Collect( GC.MaxGeneration );
								GC.WaitForPendingFinalizers();
								progressBar1.Show();
							}

							// Iterate through background nodes
							foreach (XmlNode backgroundNode in nameNode.ChildNodes ) {
								// create new background item
								BackgroundItem backgroundItem = new BackgroundItem( 
								                                              backgroundNode.Attributes["left"].Value, 
								                                              backgroundNode.Attributes["top"].Value, 
								                                              backgroundNode.Attributes["width"].Value, 
								                                              backgroundNode.Attributes["height"].Value, 
								                                              backgroundNode.Attributes["name"].Value, 
								                                              backgroundNode.Attributes["type"].Value, 
								                                              backgroundNode.Attributes["luminance"].Value, 
								                                              backgroundNode.Attributes["proxy"].Value ) ;

								// load image thumbnail
								string filePath = String.Format( @"{0}{1}{2}", Application.StartupPath, Path.DirectorySeparatorChar, backgroundItem.Proxy);
								// An entry whose proxy file is missing is skipped without adding
								// an item or stepping the bar.
								if (File.Exists(filePath)) {
									// tempSize is the list height capped at 256, the largest
									// thumbnail side allowed.
									int tempSize = BackgroundsList.ClientRectangle.Height < MaxSize ? BackgroundsList.ClientRectangle.Height : MaxSize; // Get the smaller
									Image backgroundImage = Image.FromFile( filePath, true );
									// Images already within tempSize keep their size. Trace with a
									// list height of 100: a 400x200 image (ratio 2) gets 200,
									// minus 44, so a 156x78 thumbnail; a 200x400 image gets 100
									// minus 22, so 39x78.
									if (backgroundImage.Width > tempSize || backgroundImage.Height > tempSize) {
										double ratio = ((double)backgroundImage.Width / (double)backgroundImage.Height);
										if (ratio > 1.0) {
											tempSize = (int)(tempSize * ratio) < MaxSize ? (int)(ratio * tempSize) : MaxSize;
											tempSize -= (int)(22.0 * ratio);
											backgroundImage = backgroundImage.GetThumbnailImage( tempSize, (int)(tempSize / ratio), null, System.IntPtr.Zero );
										} else {
											tempSize -= 22;
											backgroundImage = backgroundImage.GetThumbnailImage( (int)(tempSize * ratio), tempSize, null, System.IntPtr.Zero );
										}
									}
									// The image list size grows only while sizeIndex is 0, so the
									// first loaded image sets the cell size for all.
									if (BackgroundImages.ImageSize.Width < backgroundImage.Width && sizeIndex == 0 ) { 
										BackgroundImages.ImageSize = new Size( backgroundImage.Width, BackgroundImages.ImageSize.Height );
									}
									if (BackgroundImages.ImageSize.Height < backgroundImage.Height && sizeIndex == 0) {
										BackgroundImages.ImageSize = new Size( BackgroundImages.ImageSize.Width, backgroundImage.Height );
									}
									// After the first image, sizeIndex holds the group's child
									// count, which stops later clearing and resizing and offsets
									// the bar maximum.
									sizeIndex = nameNode.ChildNodes.Count;
									// Draws a one-pixel gray border inside the thumbnail.
									using (Graphics g = Graphics.FromImage( backgroundImage )) {		// add border
										g.DrawRectangle( Pens.Gray, 0, 0, backgroundImage.Width - 1, backgroundImage.Height - 1 );
									}
									BackgroundImages.Images.Add( backgroundImage );
								
									// append, select
									backgroundItem.ImageIndex = BackgroundImages.Images.Count - 1;
									BackgroundsList.Items.Add( backgroundItem );
									progressBar1.PerformStep();
								}
							}
						}
					}
					progressBar1.Hide();
				}
			}
			// Label and cursor are restored even when the height check skipped loading.
			lblDescription.Text = RM.GetString( "backgrounddescription" ); 
			FM.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Returns false only when a changed suffix reloads and finds no backgrounds; for example,
		/// layout -3 with special id 2 gives suffix "302".
		/// </summary>
		public bool SelectSpecialBackgrounds( bool redraw )
		{
			// create new suffix based on side id using absolute value of layout id
			string suffix = String.Format("{0}{1:00}", Math.Abs(SelectedPage.LayoutID), SelectedPage.SpecialBackgroundID );
			if (suffix != TypeSuffix) {
				// update to match new layout's format
				TypeSuffix = suffix;
				BackgroundsList.Items.Clear();
				BackgroundImages.Images.Clear();
				GC.Collect( GC.MaxGeneration );
				GC.WaitForPendingFinalizers();
				// Reloads at once when asked or visible; otherwise the list stays empty until the
				// next show.
				if (redraw || Visible) {
					UpdateBackgroundsList( TypeSuffix );
					if (BackgroundsList.Items.Count == 0) return false;	// return on error
				} else {
					mUpdateOnVisible = true;		// Update on next show
				}
				// The dropdown is synced with mUpdateSelection off so the handler does not reload
				// the list again.
				if(cbCardBackgrounds.SelectedIndex != SelectedPage.SpecialBackgroundID ) {
					mUpdateSelection = false;
					cbCardBackgrounds.SelectedIndex = SelectedPage.SpecialBackgroundID;
				}
			} else {
				// A visible window with an unchanged suffix is left alone; a hidden one is marked
				// for reload on its next show.
				if(!Visible) { // just store value for later update
					TypeSuffix = suffix;
					mUpdateOnVisible = true;
					if(cbCardBackgrounds.SelectedIndex != SelectedPage.SpecialBackgroundID ) {
						mUpdateSelection = false;
						cbCardBackgrounds.SelectedIndex = SelectedPage.SpecialBackgroundID;
					}
				}
			}
			return true;	// return normally
		}


		//
		// Index change event handler
		//
		private void cbCardBackgrounds_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (mUpdateSelection) {					// if programmatic setting, don't destroy settings
				if (cbCardBackgrounds.SelectedIndex == 0 ) {
					if (FM.Doc != null && FM.Doc.IsCard) {									// infer type suffix from layout
						// Layout 3 or -3 gives "300", the card's set with no special background.
						TypeSuffix = String.Format("{0:D}00", Math.Abs(SelectedPage.LayoutID));
						SelectedPage.SpecialBackgroundID = 0;
					} else TypeSuffix = "XX";														// force generic suffix

					// Reloads only while the dropdown is visible.
					if (cbCardBackgrounds.Visible) UpdateBackgroundsList( TypeSuffix );
				} else {

					// The color entry is found by its localized text, not its index, since its
					// position depends on whether the document is a card.
					if (cbCardBackgrounds.SelectedItem.ToString() == RM.GetString( "color" )) {  			// show background color
						FM.OpenBackgroundColorDialog();
						mUpdateSelection = false;
						// The nested handler call made by this reset sees mUpdateSelection false
						// and only re-arms it; the return below leaves mLastDropChoice as it was.
						cbCardBackgrounds.SelectedIndex = mLastDropChoice;  // reset to previous, never allow user to enter color mode

						if (!mDisplayedNextAssistant) {
							// Display assistant
							if (FM.Doc.IsDeskCalendar || FM.Doc.IsCard) FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
							else FM.Doc.Assistant.AssistantMode = FM.Doc.IsWallCalendar ? AssistantModeIndex.AboutPhotoBrowserWallCalendar : AssistantModeIndex.AboutPhotoBrowser;
							mDisplayedNextAssistant = true;
						}


						return;

					} else {
						if (FM.Doc != null && FM.Doc.IsCard) {
							// For cards, the dropdown index is the special background id, e.g.
							// index 2 with layout 5 gives "502".
							TypeSuffix = String.Format("{0}{1:00}", Math.Abs(SelectedPage.LayoutID), cbCardBackgrounds.SelectedIndex); //items are listed in order of id
							SelectedPage.SpecialBackgroundID = cbCardBackgrounds.SelectedIndex; 
							if (cbCardBackgrounds.Visible) UpdateBackgroundsList( TypeSuffix );
						}
						else TypeSuffix = "XX";														// just in case
					}
				}
				// Recorded only for real choices, so the color entry can fall back to it.
				mLastDropChoice = cbCardBackgrounds.SelectedIndex;
			}
			mUpdateSelection = true;
		}		
	}


	//
	// BackgroundItem Class

	internal class BackgroundItem : ListViewItem
	{
		private Rectangle				mBoundingBox;				// background bounding box
		private string					mName;						// user-readable name of background
		private BackgroundTypes			mType;						// BackgroundTypes enumeration value
		private double					mLuminance;
		private string					mProxy;						// name of thumbnail proxy
		private System.Resources.ResourceManager RM {
			get {
				return new System.Resources.ResourceManager("MimeVia.MimeVia",System.Reflection.Assembly.GetExecutingAssembly());
			}
		}

		//
		// Constructor from the attributes of a backgrounds.xml item
		//
		internal BackgroundItem( string left, string top, string width, string height, string name, string type, string luminance, string proxy ) : base( " " )	// Mono lays an item with no text across the whole list
		{
			// XmlConvert parses in invariant format and throws on values that are not valid
			// integers; a missing attribute fails earlier, when the caller reads its Value.
			mBoundingBox = new Rectangle( XmlConvert.ToInt32( left ), XmlConvert.ToInt32( top ), XmlConvert.ToInt32( width ), XmlConvert.ToInt32( height ) );
			mName = name;
			// Any type other than "grid" is treated as a photo.
			mType = (type == "grid") ? BackgroundTypes.Grid : BackgroundTypes.Photo;
			// Parsed in invariant format, so the file's decimals do not depend on the user's
			// culture.
			mLuminance = XmlConvert.ToDouble( luminance );
			mProxy = proxy;
		}


		//
		// Accessor function for left property
		//
		internal int Left {
			get { return mBoundingBox.Left; }
		}


		//
		// Accessor function for top property
		//
		internal int Top {
			get { return mBoundingBox.Top; }
		}


		//
		// Accessor function for width property
		//
		internal int Width {
			get { return mBoundingBox.Width; }
		}


		//
		// Accessor function for height property
		//
		internal int Height {
			get { return mBoundingBox.Height; }
		}


		//
		// Accessor function for bounding box property
		//
		internal Rectangle BoundingBox {
			// Left, Top, Width and Height all read from this rectangle, built once in the
			// constructor.
			get { return mBoundingBox; }
		}


		//
		// Accessor function for name property
		//
		internal string Name {
			get { return mName; }
		}


		//
		// Accessor function for type property
		//
		internal BackgroundTypes Type {
			get { return mType; }
		}


		//
		// Accessor function for luminance property
		//
		internal double Luminance {
			get { return mLuminance; }
		}


		//
		// Accessor function for proxy property
		//
		internal string Proxy {
			get { return mProxy; }
		}

	}
}
