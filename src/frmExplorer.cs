/*
 * Shows a folder tree beside a thumbnail list of the JPEG/EXIF files in the selected folder, so
 * the user can drag or double-click a photo into the selected frame of the main form's document.
 * Selecting a folder stops any running thumbnail thread and sorts the folder's files by name.
 * BuildThumbnailImages then fills the list with blank framed placeholders on the UI thread, and
 * ComposeThumbnails replaces them with real thumbnails on a lowest-priority background thread,
 * reaching every control through Invoke. mPhotosLoaded records how far that thread got, so showing
 * the form again resumes the work, and selecting an item not yet rendered draws it at once. Items
 * whose file is used by a picture frame in the document are shown in red.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Resources;

namespace MimeVia {
	internal class frmExplorer : System.Windows.Forms.Form, IDisposable {
		/// <summary>
		/// Bounds in pixels for the square image-list cells computed in BuildThumbnailImages.
		/// </summary>
		private const int MIN_THUMB_SIZE = 20;
		private const int MAX_THUMB_SIZE = 160;
		private ExpTreeLib.ExpTree tvwExplorer;
		private System.Windows.Forms.ListView mThumbView;
		private System.Windows.Forms.Splitter spltCntl;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.ImageList mImageList;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.ComponentModel.IContainer components = null;
		private frmMain mFormMain;
		/// <summary>
		/// Runs ComposeThumbnails; each start replaces it, and KillDrawThread aborts it.
		/// </summary>
		private Thread mThumbnailThread;
		private System.Collections.ArrayList mDirectoryFiles;
		private System.IO.DirectoryInfo mDirInfo;
		private bool mUpdateThumbs;
		private string mPhotosPath;
		/// <summary>
		/// Index of the next item ComposeThumbnails will render, so items below it already show
		/// real thumbnails; a new folder selection resets it to 0.
		/// </summary>
		private int mPhotosLoaded;
		/// <summary>
		/// Serializes thumbnail drawing between the background thread and ComposeAThumbnail on the
		/// UI thread.
		/// </summary>
		private readonly object mDrawLock = new object();

		/// <summary>
		/// main must be a frmMain, because the as cast leaves FM null otherwise and every FM access
		/// would then throw.
		/// </summary>
		internal frmExplorer(Form main) {
			InitializeComponent();
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			mFormMain = main as frmMain;
			UpdateCulture();
			try {
				// Opens the tree at My Pictures; any failure is swallowed so the form is still
				// constructed.
				tvwExplorer.ExpandANode(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
				tvwExplorer.Focus();
			} catch {
			}
		}

		~frmExplorer() {
			Dispose(false);
		}

		public new void Dispose() {
			Dispose(true);
		}

		/// <summary>
		/// The finalizer path (disposing false) skips stopping the thumbnail thread; only
		/// Dispose(true) aborts it and suppresses finalization.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if(disposing) {
				KillDrawThread();
				GC.SuppressFinalize(this);
			}
			if(components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tvwExplorer = new ExpTreeLib.ExpTree();
			this.spltCntl = new System.Windows.Forms.Splitter();
			this.mThumbView = new System.Windows.Forms.ListView();
			this.mImageList = new System.Windows.Forms.ImageList(this.components);
			this.lblDescription = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// tvwExplorer
			// 
			this.tvwExplorer.Cursor = System.Windows.Forms.Cursors.Hand;
			this.tvwExplorer.Dock = System.Windows.Forms.DockStyle.Left;
			this.tvwExplorer.Location = new System.Drawing.Point(2, 0);
			this.tvwExplorer.Name = "tvwExplorer";
			this.tvwExplorer.Size = new System.Drawing.Size(248, 98);
			this.tvwExplorer.StartUpDirectory = ExpTreeLib.ExpTree.StartDir.Desktop;
			this.tvwExplorer.TabIndex = 0;
			this.tvwExplorer.StartUpDirectoryChanged += new ExpTreeLib.ExpTree.StartUpDirectoryChangedEventHandler(this.tvwExplorer_StartUpDirectoryChanged);
			this.tvwExplorer.ExpTreeNodeSelected += new ExpTreeLib.ExpTree.ExpTreeNodeSelectedEventHandler(this.tvwExplorer_ExpTreeNodeSelected);
			// 
			// spltCntl
			// 
			this.spltCntl.Location = new System.Drawing.Point(250, 0);
			this.spltCntl.Name = "spltCntl";
			this.spltCntl.Size = new System.Drawing.Size(4, 98);
			this.spltCntl.TabIndex = 1;
			this.spltCntl.TabStop = false;
			// 
			// mThumbView
			// 
			this.mThumbView.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(247)), ((System.Byte)(245)), ((System.Byte)(247)));
			this.mThumbView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mThumbView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mThumbView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.mThumbView.LargeImageList = this.mImageList;
			this.mThumbView.Location = new System.Drawing.Point(254, 20);
			this.mThumbView.Name = "mThumbView";
			this.mThumbView.Size = new System.Drawing.Size(544, 78);
			this.mThumbView.TabIndex = 4;
			this.mThumbView.SelectedIndexChanged += new System.EventHandler(this.lvwImage_SelectedIndexChanged);
			this.mThumbView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvwImage_ItemDrag);
			this.mThumbView.DoubleClick += new System.EventHandler(this.lvwImage_DoubleClick);
			this.mThumbView.Enter += new System.EventHandler(this.mThumbView_Enter);
			// 
			// mImageList
			// 
			this.mImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.mImageList.ImageSize = new System.Drawing.Size(48, 48);
			this.mImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lblDescription
			// 
			this.lblDescription.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(179)), ((System.Byte)(148)), ((System.Byte)(179)));
			this.lblDescription.Cursor = System.Windows.Forms.Cursors.No;
			this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDescription.Location = new System.Drawing.Point(254, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(544, 20);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "Select a folder with photos.";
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
			// frmExplorer
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(179)), ((System.Byte)(148)), ((System.Byte)(179)));
			this.ClientSize = new System.Drawing.Size(800, 100);
			this.ControlBox = false;
			this.Controls.Add(this.mThumbView);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.spltCntl);
			this.Controls.Add(this.tvwExplorer);
			this.DockPadding.Bottom = 2;
			this.DockPadding.Left = 2;
			this.DockPadding.Right = 2;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmExplorer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
			this.Text = "Explorer";
			this.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.frmExplorer_Invalidated);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Builds a new ResourceManager on each access; strings are looked up by key from the
		/// MimeVia.MimeVia resource.
		/// </summary>
		private ResourceManager RM {
			get { return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly()); }
		}

		/// <summary>
		/// Copies the application culture to the thread's UI culture so that RM.GetString returns
		/// text in that language.
		/// </summary>
		private void UpdateCulture() {
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
		}

		private frmMain FM {
			get { return mFormMain; }
		}

		private Page SelectedPage {
			get { return FM.BrowseView.SelectPage; }
			// Assigns nothing: it focuses the given page when the browse view is visible, and
			// otherwise only calls UpdatePageGotFocus.
			set {
				if(FM.BrowseView.Visible)
					value.Focus();
				else
					value.UpdatePageGotFocus();
			}
		}

		private System.Collections.ArrayList DirectoryFiles {
			get { return mDirectoryFiles; }
			// Setters lock on the form instance; getters read without locking.
			set { lock(this) mDirectoryFiles = value; }
		}

		private DirectoryInfo DirInfo {
			get { return mDirInfo; }
			set { lock(this) mDirInfo = value; }
		}

		private bool UpdateThumbs {
			get { return mUpdateThumbs; }
			set { lock(this) mUpdateThumbs = value; }
		}

		internal string NewTreeNode {
			get { return PhotosPath; }
			set {
				try {
					tvwExplorer.ExpandANode(value);
				} catch {
				}
			}
		}

		internal string PhotosPath {
			get { return mPhotosPath; }
			set {
				lock(this) {
					mPhotosPath = value;
				}
			}
		}

		/// <summary>
		/// The drag is a move; if the drop yields None, the page's selected frame is restored to
		/// the one selected before the drag began.
		/// </summary>
		private void lvwImage_ItemDrag(object sender, ItemDragEventArgs e) {
			Page p = SelectedPage;
			Frame frm = p != null ? p.SelectedFrame : null;
			if(DoDragDrop(e.Item, DragDropEffects.Move) == DragDropEffects.None && p != null) {
				p.SelectedFrameIndex = p.Frames.IndexOf(frm);
			}
		}

		private void tvwExplorer_ExpTreeNodeSelected(string selectionpath, ExpTreeLib.CShItem CSI) {
			KillDrawThread();
			mPhotosLoaded = 0;
			lblDescription.Text = RM.GetString("folderselectdescription");
			DirInfo = new System.IO.DirectoryInfo(selectionpath);
			// A path that does not exist leaves the previous list untouched.
			if(DirInfo.Exists) {
				if(FM.Doc != null && Visible) FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutPhotos;
				PhotosPath = selectionpath;
				DirectoryFiles = new System.Collections.ArrayList();
				FileInfo[] files = DirInfo.GetFiles();
				Array.Sort(files, delegate(FileInfo a, FileInfo b) { return string.Compare(a.Name, b.Name, true); }); // in name order, as Windows lists them
				DirectoryFiles.AddRange(files);
				KillDrawThread();
				if(DirectoryFiles.Count > 0) {
					UpdateThumbs = true;
					BuildThumbnailImages();
					ThreadComposeThumbnails();
				} else {
					mImageList.Images.Clear();
					mThumbView.Clear();
				}
			}
		}

		private void lvwImage_DoubleClick(object sender, EventArgs e) {
			if(FM.Doc != null) {
				ListViewItem lvi = mThumbView.SelectedItems.Count > 0 ? mThumbView.SelectedItems[0] : null;
				// The cover page never receives a photo; the item's Tag holds the full file path
				// placed into the page.
				if(lvi != null && SelectedPage != null && SelectedPage != FM.BrowseView.CoverPage) {
					Page p = SelectedPage;
					if(p.SelectedFrame != null) {
						Frame frm = p.SelectedFrame;
						if(frm != null) {
							FM.Cursor = Cursors.WaitCursor;
							frm.FitFrame = true;
							p.PlaceAPhoto(lvi.Tag.ToString());
							p.RefreshPage();
							RedTagActiveImages();
							lvi.Selected = false;
							lvi.Focused = false;
							FM.Cursor = Cursors.Default;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resets every item to black, then turns it red if any picture frame on any page has a
		/// file location equal to the item's path.
		/// </summary>
		internal void RedTagActiveImages() {
			if(FM.Doc != null) {
				foreach(ListViewItem lvi in mThumbView.Items) {
					lvi.ForeColor = Color.Black;
					foreach(Page page in FM.Doc.Pages) {
						foreach(Frame frame in page.Frames) {
							if(frame.IsPicture && frame.HasFileLocation && lvi.Tag.ToString() == frame.FileLocation) {
								lvi.ForeColor = Color.Red;
							}
						}
					}
				}
			}
		}

		private void BuildThumbnailImages() {
			// Lets pending messages run before taking the lock; the UpdateThumbs flag is consumed
			// so each request builds the list once.
			Application.DoEvents();
			lock(this) {

				if(!UpdateThumbs) return;
				UpdateThumbs = false;
				if(DirectoryFiles != null && DirectoryFiles.Count > 0) {
					progressBar1.Minimum = 0;
					progressBar1.Value = 0;
					progressBar1.Maximum = DirectoryFiles.Count;
					progressBar1.Step = 1;
					progressBar1.Show();
					int picsize = MIN_THUMB_SIZE;
					int descSize = 22;
					// Example: client height 100 gives scrollwidth 100 and boxsize 78; height 30
					// is raised to 43, giving boxsize 21; height 200 is capped at 160, giving
					// boxsize 138.
					int scrollwidth = mThumbView.ClientRectangle.Height >= MAX_THUMB_SIZE ? MAX_THUMB_SIZE : mThumbView.ClientRectangle.Height;
					if(scrollwidth <= picsize + descSize) scrollwidth = picsize + descSize + 1;
					int boxsize = scrollwidth - descSize > MAX_THUMB_SIZE ? MAX_THUMB_SIZE : scrollwidth - descSize;
					if(boxsize < picsize) boxsize = picsize;
					mImageList.ImageSize = new Size(boxsize, boxsize);
					mImageList.Images.Clear();
					mThumbView.Clear();
					bool layoutSuspended = false;
					lock(DirectoryFiles) {
						foreach(System.IO.FileInfo fi in DirectoryFiles) {
							// Files that are skipped still advance the progress bar, so it always
							// reaches DirectoryFiles.Count.
							if(fi.Exists && IsGoodFile(fi.Name)) {
								mPhotosLoaded = 0;
								Bitmap bmp = new Bitmap(boxsize, boxsize);
								Graphics g = Graphics.FromImage(bmp);
								try {
									g.Clear(Color.White);
									g.DrawRectangle(Pens.Gray, 0, 0, boxsize - 1, boxsize - 1);
								} finally {
									if(g != null) g.Dispose();
								}
								mImageList.Images.Add(bmp);
								ListViewItem lvwItem = new System.Windows.Forms.ListViewItem();
								lvwItem.Tag = fi.FullName;
								lvwItem.Text = fi.Name;
								// The image index links the item to its placeholder, which
								// ComposeThumbnails later overwrites in place.
								lvwItem.ImageIndex = mImageList.Images.Count - 1;
								mThumbView.Items.Add(lvwItem);
								if(mThumbView.Items.Count == 1) lblDescription.Text = RM.GetString("imagedragdescription");
								// Only the integer part of width/scrollwidth is kept before
								// multiplying. Example: width 544 and height 78 with scrollwidth
								// 78 give 6 × 1 = 6, so the first five items are repainted at once
								// and layout is suspended for the rest.
								if(mThumbView.Items.Count < (int)((double)mThumbView.ClientRectangle.Width / (double)scrollwidth) * ((double)mThumbView.ClientRectangle.Height / (double)scrollwidth)) {
									mThumbView.Invalidate(lvwItem.Bounds);
									mThumbView.Update();
								} else if(!layoutSuspended) {
									mThumbView.SuspendLayout();
									layoutSuspended = true;
								}
							}
							progressBar1.Increment(1);
						}
					}
					RedTagActiveImages();
				}
				// Called even when layout was never suspended.
				mThumbView.ResumeLayout();
				progressBar1.Hide();

			}
		}

		/// <summary>
		/// Renders one item synchronously on the UI thread. Example: size 78 with a fitted image of
		/// 78×52 draws it at offset (0, 13) inside a gray border.
		/// </summary>
		private void ComposeAThumbnail(int index) {
			lock(mDrawLock) {

			int size = mImageList.ImageSize.Height;
			ListViewItem lvwItem = mThumbView.Items[index];
			Image img = frmMain.CreateFittedImage(lvwItem.Tag.ToString(), size, size, System.Drawing.Drawing2D.InterpolationMode.Low);
			int a = (int)((size - img.Width) / 2.0);
			int b = (int)((size - img.Height) / 2.0);
			Image thmb = new Bitmap(size, size);
			Graphics g = Graphics.FromImage(thmb);
			try {
				g.Clear(Color.White);
				g.DrawImage(img, a, b, img.Width, img.Height);
				g.DrawRectangle(Pens.Gray, 0, 0, size - 1, size - 1);
			} finally {
				if(g != null) g.Dispose();
			}
			img.Dispose();
			img = null;
			mImageList.Images[mThumbView.Items[index].ImageIndex] = thmb;
			mThumbView.Invalidate(lvwItem.Bounds);
			mThumbView.Update();
			}
		}

		public void ThreadComposeThumbnails() {
			// No thread is started while the document is uploading or saving.
			if(FM.Doc == null || (FM.Doc != null && !FM.Doc.Uploading && !FM.Doc.Saving)) {
				KillDrawThread();
				mThumbnailThread = new Thread(new ThreadStart(ComposeThumbnails));
				mThumbnailThread.Priority = ThreadPriority.Lowest;
				mThumbnailThread.Start();
			}
		}

		public void KillDrawThread() {
			// After Abort it polls up to 19 times at 100 ms intervals and returns even if the
			// thread is still alive.
			if(mThumbnailThread != null && mThumbnailThread.IsAlive) mThumbnailThread.Abort();
			int n = 0;
			while(mThumbnailThread != null && mThumbnailThread.IsAlive && ++n < 20) {
				Thread.Sleep(100);
			}
		}

		private void ComposeThumbnails() {
			int size = 0;
			int count = 0;
			int start = 0;
			// Control state is read on the UI thread; Invoke blocks, so the captured locals are
			// set before the loop starts.
			Invoke((MethodInvoker)delegate { size = mImageList.ImageSize.Height; count = mThumbView.Items.Count; start = mPhotosLoaded; });
			for(int i = start;i < count;i++) {
				ListViewItem lvwItem = null;
				string path = null;
				// Recording i before drawing keeps mPhotosLoaded from claiming an item that is not
				// yet rendered.
				Invoke((MethodInvoker)delegate { mPhotosLoaded = i; lvwItem = mThumbView.Items[i]; path = lvwItem.Tag.ToString(); });
				Image thmb;
				lock(mDrawLock) {
					Image img = frmMain.CreateFittedImage(path, size, size, System.Drawing.Drawing2D.InterpolationMode.Low);
					int a = (size - img.Width) / 2;
					int b = (size - img.Height) / 2;
					thmb = new Bitmap(size, size);
					Graphics g = Graphics.FromImage(thmb);
					try {
						g.Clear(Color.White);
						g.DrawImage(img, a, b, img.Width, img.Height);
						g.DrawRectangle(Pens.Gray, 0, 0, size - 1, size - 1);
					} finally {
						if(g != null) g.Dispose();
					}
					img.Dispose();
					img = null;
				}
				Invoke((MethodInvoker)delegate {
					mImageList.Images[mThumbView.Items[i].ImageIndex] = thmb;
					mThumbView.Invalidate(lvwItem.Bounds);
					mThumbView.Update();
				});
			}
			// Marks every item as rendered, so later selections no longer draw them on demand.
			Invoke((MethodInvoker)delegate { mPhotosLoaded = mThumbView.Items.Count; });
		}

		public bool AbortProc() {
			return false;
		}

		private void lvwImage_SelectedIndexChanged(object sender, EventArgs e) {
			if(mThumbView.SelectedItems.Count < 1) return;
			if(FM.Doc != null) FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutPhotos;
			ListViewItem lvi = mThumbView.SelectedItems[mThumbView.SelectedItems.Count - 1];
			if(lvi != null) {
				// ImageIndex equals the item's position because BuildThumbnailImages assigns both
				// in order, so an index below mPhotosLoaded is already rendered.
				if(lvi.ImageIndex < mPhotosLoaded) return;
				this.Cursor = Cursors.WaitCursor;
				ComposeAThumbnail(lvi.ImageIndex);
				this.Cursor = Cursors.Default;
			}
		}

		private void tvwExplorer_StartUpDirectoryChanged(ExpTreeLib.ExpTree.StartDir newVal) {
		}

		/// <summary>
		/// Each invalidation reapplies the culture and reloads the title and description, replacing
		/// any folder-specific text.
		/// </summary>
		private void frmExplorer_Invalidated(object sender, System.Windows.Forms.InvalidateEventArgs e) {
			UpdateCulture();
			this.Text = RM.GetString("myphotos");
			lblDescription.Text = RM.GetString("selectimagefolderdescription");
			if(Visible) 
				RedTagActiveImages();
		}

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged (e);
			if(Visible) {
				RedTagActiveImages();
				// Restarts rendering only when items remain unrendered and no live thread exists.
				if(mThumbnailThread == null && mPhotosLoaded < mThumbView.Items.Count || (mThumbnailThread != null && !mThumbnailThread.IsAlive && mPhotosLoaded < mThumbView.Items.Count)) {
					ThreadComposeThumbnails();
				}
				lock(FM.OtherToolBar) {
					foreach(ToolBarButton tbb in FM.OtherToolBar.Buttons) {
						// Leaves only the explorer button pressed in the toolbar.
						tbb.Pushed = (tbb == FM.ExplorerButton);
					}
					FM.OtherToolBar.Refresh();
				}
				if(FM.Doc != null) FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutMyPhotos;
			}
		}

		private void mThumbView_Enter(object sender, System.EventArgs e) {
			if(FM.Doc != null) FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutPhotos;
		}

		/// <summary>
		/// Only the extension is checked, compared after lowering its case, so ".JPG" counts and
		/// the file contents are never examined.
		/// </summary>
		internal bool IsGoodFile(string filepath) {
			string ext = Path.GetExtension(filepath).ToLower();
			return ext.Equals(".jpg") || ext.Equals(".jpeg") || ext.Equals(".exif");
		}
	}
}
