/*
 * Shows the covers available to the open document as thumbnails that can be dragged onto the cover
 * page. Cover definitions come from covers.xml in the program folder, which CoversXML loads on
 * first use. UpdateCoversList keeps only the group whose name attribute equals the document's
 * DocID, or its first letter plus "XX". For each cover node in that group it builds a CoverItem
 * and, when the image exists, a scaled thumbnail. Rebuilds run only while the form is visible and
 * FM.Doc is enabled; otherwise mUpdateOnVisible defers the rebuild to the next OnVisibleChanged.
 * ForceUpdate reloads the localized texts and empties the list first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace MimeVia
{
	internal class frmCover : System.Windows.Forms.Form, System.IDisposable
	{
		private frmMain				mFormMain					= null;

		private XmlDocument				mCoversXML					= null;				// cover XML document
		private System.Windows.Forms.ListView mCoversList;
		private System.Windows.Forms.ImageList mCoverImages;
		private System.Windows.Forms.Label lblDescription;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// This starts true so the first showing builds the list. A size change or ForceUpdate sets
		/// it while the form is hidden, and an update on show clears it.
		/// </summary>
		private bool						mUpdateOnVisible			= true;

		internal frmCover(frmMain fm)
		{
			//
			// Required for Win Form Designer support
			//
			mFormMain = fm;
			// The culture is set before any resource string is read, so RM returns texts in the
			// application's current culture.
			UpdateCulture();

			InitializeComponent();
			SetStyle( ControlStyles.DoubleBuffer, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.UserPaint, true );
			lblDescription.Text = RM.GetString( "coverdescription" );
		}

		~frmCover()
		{
			Dispose( false );
		}

		/// <summary>
		/// This hides Form.Dispose and goes through Dispose(true), which also suppresses the
		/// finalizer.
		/// </summary>
		public new void Dispose()
		{
			Dispose(true);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				GC.SuppressFinalize(this);
			this.mCoversXML = null;
			this.mFormMain = null;
			if(components!= null)
				components.Dispose();
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.mCoversList = new System.Windows.Forms.ListView();
			this.mCoverImages = new System.Windows.Forms.ImageList(this.components);
			this.lblDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mCoversList
			// 
			this.mCoversList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(247)), ((System.Byte)(245)), ((System.Byte)(247)));
			this.mCoversList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mCoversList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mCoversList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.mCoversList.LargeImageList = this.mCoverImages;
			this.mCoversList.Location = new System.Drawing.Point(0, 20);
			this.mCoversList.MultiSelect = false;
			this.mCoversList.Name = "mCoversList";
			this.mCoversList.Size = new System.Drawing.Size(800, 80);
			this.mCoversList.TabIndex = 2;
			this.mCoversList.ItemDrag += new ItemDragEventHandler( lvwCover_ItemDrag );
			// 
			// mCoverImages
			// 
			this.mCoverImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.mCoverImages.ImageSize = new System.Drawing.Size(48, 48);
			this.mCoverImages.TransparentColor = System.Drawing.Color.Empty;
			// 
			// lblDescription
			// 
			this.lblDescription.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(179)), ((System.Byte)(148)), ((System.Byte)(179)));
			this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDescription.Location = new System.Drawing.Point(0, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(800, 20);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "Drag a cover onto the cover page.";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmCover
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(179)), ((System.Byte)(148)), ((System.Byte)(179)));
			this.ClientSize = new System.Drawing.Size(800, 100);
			this.Controls.Add(this.mCoversList);
			this.Controls.Add(this.lblDescription);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmCover";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
			this.Text = "Cover";
			this.SizeChanged += new System.EventHandler(this.frmCover_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private System.Resources.ResourceManager RM {
			get {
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
		// Accessor function for cover document property
		//
		internal XmlDocument CoversXML {
			get	{
				if (mCoversXML == null) { // Static XML document is not present
					mCoversXML = new XmlDocument();
					mCoversXML.XmlResolver = null;
					lock(mCoversXML) {
						// With XmlResolver set to null, Load resolves no external DTDs or
						// entities. The path is the startup folder, the directory separator, then
						// "covers.xml".
						mCoversXML.Load( string.Format( @"{0}{1}covers.xml", Application.StartupPath, Path.DirectorySeparatorChar ) );
					}
				}
				return mCoversXML;
			}
			set {
				mCoversXML = value;
			}
		}


		//
		// Drag event for cover items: the cover page accepts the CoverItem
		//
		private void lvwCover_ItemDrag( object sender , ItemDragEventArgs e )
		{
			// The dragged ListViewItem, which is a CoverItem, is itself the drag data, and only
			// the Move effect is offered.
			DoDragDrop( e.Item, DragDropEffects.Move );
		}


		//
		// Size changed event handler
		//
		private void frmCover_SizeChanged(object sender, System.EventArgs e) {
			// This processes pending window messages before the document state and the list height
			// are used.
			Application.DoEvents();
			if (FM.Doc != null)	if (FM.Doc.Enabled && FM.Doc.Visible) {
				if (Visible) {
					// Rebuilding the list here follows the new list height, which sets the
					// thumbnail size.
					doUpdate();		// Update cover thumbnail list immediately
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
					doUpdate();						// Update cover thumbnail list immediately
					mUpdateOnVisible = false;		// Don't update on next show
				}
				if(FM.Doc != null) {
					lock( FM.OtherToolBar) {
						foreach(ToolBarButton button in FM.OtherToolBar.Buttons ) {
							// This marks only the covers button as pushed in the shared toolbar,
							// and the lock serializes the change.
							button.Pushed = (button == FM.CoversButton );
						}
						FM.OtherToolBar.Refresh();
					}
					// display assistant only if doc is valid and doc view is enabled
					if (FM.Doc.Enabled) FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCovers;
				}
				// This clears any selection left from the last visit, so a cover shows as
				// unselected on return.
				if (mCoversList.SelectedItems.Count > 0 ) mCoversList.SelectedItems[0].Selected  = false;
			}
			base.OnVisibleChanged( e );
		}


		//
		// Force update of covers window: reloads the list for the current document
		//
		internal void ForceUpdate() {
			UpdateCulture();
			Text = RM.GetString( "cover" ); 
			lblDescription.Text = RM.GetString( "coverdescription" );
			Application.DoEvents();		// Help the form repaint
			mCoversList.Items.Clear();
			mCoverImages.Images.Clear();
			if (FM.Doc != null) {
				if (Visible && (FM.Doc.Enabled)) doUpdate();
				else mUpdateOnVisible = true;
			}
		}		


		//
		// Update function
		//
		private void doUpdate() {
			// Don't update if disabled or invisible
			if( FM.Doc != null && FM.Doc.Enabled && this.Visible ) {
				UpdateCoversList();
			}
		}


		//
		// Says whether the cover with this proxy takes cover text (attribute text of covers.xml)
		//
		internal bool CoverTextAllowedByFilename( string proxy )
		{
			// Compares proxies case-insensitively after turning backslashes into slashes, across
			// every group of covers.xml, and the first match wins. For example, "covers\A.jpg"
			// matches proxy="Covers/a.jpg". That node's text attribute is parsed by
			// XmlConvert.ToBoolean, which accepts "true" or "1". An empty proxy, no match, or a
			// missing text attribute all give false.
			if (proxy == null || proxy.Length == 0) return false;
			string wanted = proxy.Replace( '\\', '/' );
			foreach (XmlNode nameNode in CoversXML.DocumentElement.ChildNodes ) {
				foreach (XmlNode coverNode in nameNode.ChildNodes ) {
					if (coverNode.Attributes == null || coverNode.Attributes["proxy"] == null) continue;
					if (string.Compare( coverNode.Attributes["proxy"].Value.Replace( '\\', '/' ), wanted, true ) == 0) {
						return coverNode.Attributes["text"] != null && XmlConvert.ToBoolean( coverNode.Attributes["text"].Value );
					}
				}
			}
			return false;
		}


		//
		// Update cover list: the covers of the group named after the document, or its first letter + "XX"
		//
		private void UpdateCoversList()
		{
			int MaxSize = 256;
			// When the list's client height is 32 px or less, the rebuild is skipped and existing
			// items stay; the label and cursor are still reset below.
			if (mCoversList.ClientRectangle.Height > 32) {
				string documentName = FM.Doc.DocID.ToString();
				// For example, a DocID named S60 also accepts the group named "SXX".
				string baseDocName = String.Format( @"{0}{1}", documentName.Substring(0, 1), @"XX" );

				FM.Cursor = Cursors.WaitCursor;
				lock(mCoversList) {
					mCoversList.Items.Clear();
					mCoverImages.Images.Clear();

					// one thumbnail size for all: the list's height, the width of the first cover
					int thumbHeight = Math.Min( mCoversList.ClientRectangle.Height - 22, MaxSize );
					Size thumbSize = Size.Empty;

					foreach (XmlNode nameNode in CoversXML.DocumentElement.ChildNodes ) {
						if (nameNode.Attributes == null || nameNode.Attributes["name"] == null) continue;
						string nodeName = nameNode.Attributes["name"].Value;
						if (nodeName != documentName && nodeName != baseDocName) continue;

						// Iterate through cover nodes
						foreach (XmlNode coverNode in nameNode.ChildNodes ) {
							if (coverNode.Attributes == null) continue;
							CoverItem coverItem = new CoverItem(
								coverNode.Attributes["name"].Value,
								coverNode.Attributes["proxy"].Value,
								coverNode.Attributes["binding"].Value,
								coverNode.Attributes["manifestname"].Value );

							// load image thumbnail
							string filePath = String.Format( @"{0}{1}{2}", Application.StartupPath, Path.DirectorySeparatorChar, coverItem.Proxy );
							if (File.Exists(filePath)) {
								using (Image coverImage = Image.FromFile( filePath, true )) {
									// The first image found fixes thumbSize for the whole list,
									// because an ImageList has a single ImageSize. ImageSize is
									// set before the first Add, since changing it on a filled
									// ImageList discards its images. For example, a 500x800 cover
									// with a thumbHeight of 128 gives a ratio of 0.625 and a
									// thumbSize of 80x128.
									if (thumbSize == Size.Empty) {
										double ratio = (double)coverImage.Width / (double)coverImage.Height;
										thumbSize = new Size( Math.Min( (int)(thumbHeight * ratio), MaxSize ), thumbHeight );
										mCoverImages.ImageSize = thumbSize;
									}
									Bitmap thumb = new Bitmap( thumbSize.Width, thumbSize.Height );
									using (Graphics g = Graphics.FromImage( thumb )) {
										g.Clear( mCoversList.BackColor );
										// Later covers of other proportions are fitted inside
										// thumbSize and centred. For example, a 400x200 image in
										// an 80x128 thumbnail gets scale 0.2, is drawn at 80x40,
										// and sits at (0, 44).
										double scale = Math.Min( (double)thumbSize.Width / coverImage.Width, (double)thumbSize.Height / coverImage.Height );
										int w = (int)(coverImage.Width * scale);
										int h = (int)(coverImage.Height * scale);
										int x = (thumbSize.Width - w) / 2;
										int y = (thumbSize.Height - h) / 2;
										g.DrawImage( coverImage, x, y, w, h );
										// The border is drawn at w - 1 and h - 1 so it stays on
										// the drawn image's last pixels.
										g.DrawRectangle( Pens.Gray, x, y, w - 1, h - 1 );		// add border
									}
									mCoverImages.Images.Add( thumb );
								}

								// append
								coverItem.ImageIndex = mCoverImages.Images.Count - 1;
								mCoversList.Items.Add( coverItem );
							}
						}
					}
				}
			}
			lblDescription.Text = RM.GetString( "coverdescription" ); 
			// The cursor is reset even when the height check skipped the rebuild.
			FM.Cursor = Cursors.Default;
		}
	}
}
