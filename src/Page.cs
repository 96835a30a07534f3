using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Text;
using System.Reflection;
using System.Resources;
using System.Windows.Forms ;

namespace MimeVia
{
	internal partial class Page : System.Windows.Forms.UserControl, IDisposable
	{

		#region Private Consts and Enums

		#endregion

		#region Private Variables

		#region Frame Variables
		private System.Collections.ArrayList	mFrames = new System.Collections.ArrayList();
		/// <summary>
		/// -1 means no frame is selected.
		/// </summary>
		private int mSelectedFrameIndex  = -1;
		#endregion

		/// <summary>
		/// A new page starts dirty, so it counts as unsaved until ForceDirty(false) is called.
		/// </summary>
		private bool			mIsDirty = true;
		private bool			mNeedsDrawing = false;
		private bool			mNeedsComposing = false;
		protected frmMain		mFormMain;

		#region Drag and Drop Variables
		private bool mCanDragDrop = false ;
		private int mPageDragX = 0 ;
		private int mPageDragY = 0 ;
		private int mFrameDragX = 0 ;
		private int mFrameDragY = 0 ;
		private int mDragLocation = -1 ;
		private bool IsEditing = false ;
		private bool MouseIsDown = false ;
		#endregion

		#region Frame Edit Variables
		private int		mShowGridSize = 1;
		private int		mFrameEditMode = 0;
		private bool	mFrameChanging = false;
		private int		mFrameEditX = 0;
		private int		mFrameEditY = 0;
		private int		mFrameEditW = 0;
		private int		mFrameEditH = 0;
		#endregion

		#region Background Variables
		private BackgroundTypes	mBackgroundType = BackgroundTypes.Photo;
		private double	mBackgroundLuminance = 1.0;
		private int		mBackgroundColor = Color.White.ToArgb();
		#endregion

		private System.Drawing.Font mLabelFont;
		private System.Drawing.Image mEmptyTextBitmap;
		private System.Drawing.Image mBackgroundProxyImage;
		private string		mBackgroundProxy;
		private string		mLastBackgroundProxy;

		private bool mAllowChange = true;
		private int mPageNo = 1;
		private int mLayoutID = 0;
		private int mSpecialBackgroundID = 0;

		System.Windows.Forms.ContextMenu cntMenu;
		System.Windows.Forms.MenuItem mnuLeft;
		System.Windows.Forms.MenuItem mnuLRCenter;
		System.Windows.Forms.MenuItem mnuRight;
		System.Windows.Forms.MenuItem mnuBar1;
		System.Windows.Forms.MenuItem mnuTBCenter;
		System.Windows.Forms.MenuItem mnuBottom;
		System.Windows.Forms.MenuItem mnuBar2;
		System.Windows.Forms.MenuItem mnuRotateLeft;
		System.Windows.Forms.MenuItem mnuRotateRight;
		System.Windows.Forms.MenuItem mnuBar3;
		System.Windows.Forms.MenuItem mnuFit;
		System.Windows.Forms.MenuItem mnuEditImage;
		System.Windows.Forms.MenuItem mnuRemove;
		System.Windows.Forms.MenuItem mnuBar4;
		System.Windows.Forms.MenuItem mnuTop;
		System.Windows.Forms.ContextMenu cntBackground;
		System.Windows.Forms.MenuItem mnuRemoveBackground;
		System.Windows.Forms.MenuItem hmnuBorder;
		System.Windows.Forms.MenuItem mnuBorderEdge;
		System.Windows.Forms.MenuItem mnuBorderNone;
		System.Windows.Forms.MenuItem mnuBorderSmall;
		System.Windows.Forms.MenuItem mnuBorderLarge;
		System.Windows.Forms.MenuItem mnuAddPhotoFrame;
		System.Windows.Forms.MenuItem mnuAddTextFrame;
		System.Windows.Forms.ContextMenu cntFrameEdit;
		System.Windows.Forms.MenuItem mnuRemoveFrame;
		System.Windows.Forms.MenuItem mnuFEMoveToFront;
		System.Windows.Forms.MenuItem mnuFEMoveToBack;
		System.Windows.Forms.MenuItem mnuFEMoveUpOne;
		System.Windows.Forms.MenuItem mnuFEMoveBackOne;
		System.Windows.Forms.MenuItem menuItem1;
		System.Windows.Forms.MenuItem mnuFEContent;
		System.Windows.Forms.MenuItem mnuFEEdit;
		System.Windows.Forms.MenuItem mnuFERemove;
		System.Windows.Forms.ToolTip tlTip;
		private System.Windows.Forms.MenuItem menuItem2;

		/// <summary> 
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Private Functions

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		~Page()
		{
			Dispose(false) ;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		public void Dispose()
		{
			Dispose(true) ;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				GC.SuppressFinalize(this);
			} // End if

			// This runs on both the dispose and finalizer paths. Frames are only removed from the
			// list here, not disposed.
			if (mFrames != null)
			{
				mFrames.Clear();
			} // End if

			if( components != null )
				components.Dispose() ;

			base.Dispose( disposing ) ;
		}

		#endregion

		#region Internal Constructors and Destructors

		/// ---------------------------------------------------------------------------------------
		/// <summary> 'Constructor' for this class.</summary>
		/// <param name="main"> The main form.</param>
		/// <remarks> This is a constructor for an object of type MimeVia.Page </remarks>
		/// ---------------------------------------------------------------------------------------
		internal Page(System.Windows.Forms.Form main) : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Double buffering takes effect only together with AllPaintingInWmPaint and UserPaint.
			// ResizeRedraw repaints the whole control on every resize.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true) ;


			this.BackColor = Color.White ;
			// mFormMain is null when main is not a frmMain, and every property that goes through
			// FM then throws.
			mFormMain = main as frmMain ;
			UpdateCMenuLabels() ;
			this.GotFocus += new EventHandler(Page_GotFocus);
			this.LostFocus += new EventHandler(Page_LostFocus);

		} // End Page Constructor

		#endregion

		#region Internal Functions

		public object Clone()
		{
			object obj;
			lock (this) 
			{
				// The clone is shallow: it shares this page's frame list, menus and images.
				obj = this.MemberwiseClone();
			} // End lock

			return obj;
		}

		#endregion

		#region Internal Properties

		public ResourceManager RM
		{
			get
			{
				// Each read builds a new ResourceManager.
				return new ResourceManager("MimeVia.MimeVia", Assembly.GetExecutingAssembly());
			}
		}

		public frmMain FM
		{
			get
			{
				return mFormMain as frmMain;
			}
		}

		/// <summary> The bitmap shown for an empty text frame. </summary>
		public System.Drawing.Image EmptyTextBitmap
		{
			get
			{
				return mEmptyTextBitmap ;
			}
			set
			{
				mEmptyTextBitmap = value ;
			}
		}

		/// <summary> Clears the bitmap shown for an empty text frame. </summary>
		public void NullEmptyTextImage()
		{
			EmptyTextBitmap = null ;
		}

		#endregion

		#region Layout Methods

		internal bool AllowsPageChange
		{
			get
			{
				// Cards never allow a page change. Other documents allow it on every page except
				// the cover.
				if (FM.Doc != null && FM.Doc.IsCard)
				{
					return false ;
				} // End if

				return !IsCoverPage ;
			} // End get
		} // End property get

		internal bool AllowsLayoutChange
		{
			get
			{
				// The lock is read from the browse twin, so a spread page follows the browse page
				// it shows.
				if (!GetAsBrowsePage().Editable || IsCoverPage)
				{
					return false ;
				} // End if

				return true ;
			} // End get
		} // End property get

		internal bool HasMissingFileFrame
		{
			get
			{
				foreach (Frame f in Frames)
				{
					if (f.IsPicture)
					{
						// A picture frame with an empty path is not counted as missing.
						if ((f.FileLocation.Length > 0) && (!File.Exists(f.FileLocation)))
						{
							return true ;
						} // End if
					} // End if
				} // End foreach
				return false ;
			} // End get
		} // End property get

		internal bool HasFullPageFrame
		{
			get
			{
				foreach (Frame f in Frames)
				{
					if (f.IsFullPageFrame)
					{
						return true ;
					} // End if
				} // End foreach

				return false ;
			} // End get()
		} // End property get

		/// <summary> Backgrounds can be set unless otherwise allied.  </summary>
		internal bool AllowsBackgroundChange
		{
			get
			{
				if (FM.Doc != null && FM.Doc.IsCard && !GetAsBrowsePage().Editable)
				{
					return false ;
				} // End if

				if (IsCoverPage)
				{
					return false ;
				} // End if
				return true ;
			} // End get
		} // End property get

		/// <summary> Backgrounds can be removed unless the page is a locked card page, a desk calendar page or a cover </summary>
		internal bool AllowsBackgroundRemove
		{
			get
			{
				if (FM.Doc != null && FM.Doc.IsCard && !GetAsBrowsePage().Editable)
				{
					return false ;
				} // End if

				if (FM.Doc != null && FM.Doc.IsDeskCalendar)
				{
					return false ;
				} // End if

				if (IsCoverPage)
				{
					return false ;
				} // End if
				return true ;
			} // End get
		} // End property get

		/// <summary >Text can only be added if the page is editable</summary>
		internal bool AllowsAddTextFrame
		{
			get
			{
				// Unlike the background checks, this uses this page's own Editable, not the browse
				// twin's.
				if (FM.Doc != null && FM.Doc.IsCard && !this.Editable)
				{
					return false ;
				} // End if
				return true ;
			} // End get
		} // End property get

		/// <summary>Photos can only be added to an editable page</summary>
		internal bool AllowsAddPhotoFrame
		{
			get
			{
				if (FM.Doc != null && FM.Doc.IsCard && !this.Editable)
				{
					return false ;
				} // End if

				return true ;
			} // End get
		} // End property get


		internal bool Editable
		{
			get
			{
				return mAllowChange ;
			}
			set
			{
				lock (this)
				{
					mAllowChange = value ;
				}
			}
		}

		/// ---------------------------------------------------------------------------------------
		/// <summary> Read and Set the layout ID</summary>
		/// <returns> This method returns an integer containing the pages index to the layout type.</returns>
		internal int LayoutID
		{
			get
			{
				return mLayoutID;
			} // End get

			set
			{
				lock (this) 
				{
					// Assigning the current value passes false, which never clears an already
					// dirty page (see IsDirty).
					IsDirty = (mLayoutID != value);
					mLayoutID = value;
				} // End lock
			} // End set
		} // End property set

		#endregion

		#region Background Methods

		/// ---------------------------------------------------------------------------------------
		/// <summary> Read and Set the special background ID</summary>
		/// <returns> This method returns the integer containing the special background ID.</returns>
		/// ---------------------------------------------------------------------------------------
		internal int SpecialBackgroundID
		{
			get
			{
				return mSpecialBackgroundID ;
			} // End get

			set
			{
				lock (this) 
				{
					IsDirty = (mSpecialBackgroundID != value);
					mSpecialBackgroundID = value;
				} // End lock
			} // End set
		} // End property set

		#endregion

		#region Font Methods

		/// ---------------------------------------------------------------------------------------
		/// <summary> Calculates image size base on document scale or resolution settings. </summary>
		/// <returns> Image scale, or resolution.</returns>
		/// ---------------------------------------------------------------------------------------
		internal double ImageScale
		{
			get
			{
				double image_scale = 1.0 ;
				if (FM.Doc != null)
				{
					if (FM.Doc.Visible)
					{
						image_scale = ((FM.Doc.ImageScale > 1.0) ? FM.Doc.ImageScale : 1.0) ;
					}
					else
					{
						// A visible Doc scales by its own ImageScale, but never below 1.0.
						// Otherwise the ratio of client heights is used: a Doc 600 high over a
						// BrowseView 300 high gives 2.0.
						image_scale = ((double)FM.Doc.ClientRectangle.Height / (double)FM.BrowseView.ClientRectangle.Height) ;
					} // End if
				} // End if

				return image_scale ;
			}
		}

		#endregion

		#region Internal Properties

		//
		//  PAGE PROPERTIES
		//

		/// <summary> The number of the page - this a the actual BROWSEVIEW page </summary>
		internal int PageNo
		{
			get
			{
				return mPageNo ;
			}
			set
			{
				IsDirty = (mPageNo != value);
				mPageNo = value ;
			}
		}

		internal string PageLabel
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder() ;
				// Postcards use two pages per card, with odd pages as fronts and even pages as
				// backs. PageNo 3 gives front 2 and PageNo 4 gives back 2.
				if (FM.Doc.IsPostCard)
				{
					int n = ((PageNo-1)/2) + 1 ;

					if ((PageNo % 2) == 0)
					{
						sb.Append(RM.GetString("cardback")) ;
					}
					else
					{
						sb.Append(RM.GetString("cardfront")) ;
					}

					sb.Append (" ") ;
					sb.Append(n) ;
				}
				else if (FM.Doc.IsFoldedCardLandscape)
				{
					// Folded cards use four pages per card, read from PageNo % 4: 1 is the front,
					// 2 and 3 are inside (suffixed a and b), and 0 is the back. PageNo 6 gives n =
					// 2 and "inside 2a"; PageNo 8 gives "back 2".
					int n = ((PageNo-1)/4) + 1 ;										

					switch (PageNo % 4)
					{
						case 1:
							sb.Append(RM.GetString("cardfront")) ;
							break ;
						case 2:
							sb.Append(RM.GetString("cardinside")) ;
							break ;
						case 3:
							sb.Append(RM.GetString("cardinside")) ;
							break ;
						default:
							sb.Append(RM.GetString("cardback")) ;
							break ;
					}
					sb.Append (" ") ;
					sb.Append(n) ;
					switch (PageNo % 4)
					{
						case 2:
							sb.Append("a") ;
							break ;
						case 3:
							sb.Append("b") ;
							break ;
						default:
							break ;
					}
				}
				else if (FM.Doc.IsFoldedCardPortrait)
				{
					int n = ((PageNo-1)/4) + 1 ;										

					switch (PageNo % 4)
					{
						case 1:
							sb.Append(RM.GetString("cardfront")) ;
							break ;
						case 2:
							sb.Append(RM.GetString("cardinside")) ;
							break ;
						case 3:
							sb.Append(RM.GetString("cardinside")) ;
							break ;
						default:
							sb.Append(RM.GetString("cardback")) ;
							break ;
					}
					sb.Append (" ") ;
					sb.Append(n) ;
					switch (PageNo % 4)
					{
						case 2:
							sb.Append("a") ;
							break ;
						case 3:
							sb.Append("b") ;
							break ;
						default:
							break ;
					}
				}
				else
				{
					if (FM.Doc.IsAlbum && IsCoverPage)
					{
						sb.Append(RM.GetString("cover")) ;
					}
					else
					{
						sb.Append(RM.GetString("page"));
						sb.Append(" ");
						// Album page numbers drop by one because the cover takes the first page,
						// so PageNo 2 is labelled page 1.
						sb.Append((FM.Doc.IsAlbum) ? PageNo-1 : PageNo);
					}
				}
				return sb.ToString() ;
			}
		}

		//
		//  FRAME AND FRAME BORDER PROPERTIES
		//

		/// <summary> The collection of frames this page holds</summary>
		internal System.Collections.ArrayList Frames
		{
			get
			{
				return mFrames;
			} // End get

			set
			{
				lock (this) 
				{
					IsDirty = (mFrames != value);
					mFrames = value;
				} // End lock
			} // End set
		} // End property set

		internal bool InFrameEditMode
		{
			get
			{
				return FM.Doc.ExpertMode ;
			}
		}

		internal int FrameEditMode
		{
			get
			{
				return mFrameEditMode ;
			}
			set
			{
				mFrameEditMode = value ;
			}
		}

		//
		//  BACKGROUND PROPERTIES
		//

		internal System.Drawing.Image BackgroundProxyImage
		{
			get
			{	
				if (mBackgroundProxyImage == null)
				{
					return null ;
				}
				else
				{
					return mBackgroundProxyImage ;
				}
			}

			set
			{
				mBackgroundProxyImage = value ;
			}
		}

		/// <summary> The background of the page, can be a drawn grid, file, or a color </summary>
		internal string BackgroundProxyString
		{
			get
			{	
				// Callers get "" rather than null, which keeps Length checks such as
				// HasBackgroundFileLocation from throwing.
				if (mBackgroundProxy == null)
				{
					return "" ;
				}
				else
				{
					return mBackgroundProxy;
				}
			} // End get

			set
			{
				IsDirty = (mBackgroundProxy != value);
				mBackgroundProxy = value;
			} // End set
		} // End property set

		/// <summary> The background of the page, can be a drawn grid, file, or a color </summary>
		private string LastBackgroundProxyString
		{
			get
			{	
				return mLastBackgroundProxy;
			} // End get

			set
			{
				mLastBackgroundProxy = value;
			} // End set
		} // End property set

		/// <summary> The background of the page, can be a drawn grid, file, or a color </summary>
		internal void UpdateBackground()
		{
			LastBackgroundProxyString = null;
		} // End property set

		/// <summary>
		/// Reading this records the current proxy as the last one, so it answers true once per
		/// change. A second read returns false until the proxy changes or UpdateBackground clears
		/// the record. BackgroundProxyString returns "" for null, so its null test never fails.
		/// </summary>
		private bool BuildBackground
		{
			get
			{
				bool do_build = (BackgroundProxyString != LastBackgroundProxyString && BackgroundProxyString != null);
				LastBackgroundProxyString = BackgroundProxyString;
				return do_build;
			} // End get
		} // End property set

		/// <summary> Some background types allow you to change colors, brightness and or luminace</summary>
		internal BackgroundTypes BackgroundType
		{
			get
			{
				return mBackgroundType;
			} // End get

			set
			{
				IsDirty = (mBackgroundType != value);
				mBackgroundType = value;
			} // End set
		} // End property set

		/// <summary> Some background types allow you to change colors, brightness and or luminance</summary>
		internal int BackgroundColor
		{
			get
			{
				return mBackgroundColor;
			} // End get

			set
			{
				IsDirty = (mBackgroundColor != value);
				mBackgroundColor = value;
			} // End set
		} // End property set


		/// <summary> Some background types allow you to change colors, brightness and or luminance</summary>
		internal double BackgroundLuminance
		{
			get
			{
				return mBackgroundLuminance;
			} // End get

			set
			{
				IsDirty = (mBackgroundLuminance != value);
				mBackgroundLuminance = value;
			} // End set
		} // End property set

		/// <summary> Is background required...</summary>
		internal bool BackgroundRequired
		{
			get
			{
				// Every background type except Photo needs a background built.
				return (mBackgroundType != BackgroundTypes.Photo);
			}
		}

		/// <summary> Does the background have a filelocation </summary>
		internal bool HasBackgroundFileLocation
		{
			get
			{
				// Photo and Grid backgrounds are paths relative to the program folder and User
				// backgrounds are full paths. Every other type reports false.
				if (BackgroundProxyString != null && BackgroundProxyString.Length > 1)		// are there any likely potential file locations
				{
					if (BackgroundType == BackgroundTypes.Photo || BackgroundType == BackgroundTypes.Grid)
					{
						// so long as the file exists, return true...
						return File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + BackgroundProxyString);
					}
					else if (BackgroundType == BackgroundTypes.User)
					{
						return File.Exists(BackgroundProxyString) ;
					}
				}
				return false;
			}
		}

		internal string ID
		{
			get
			{
				if (this.Name == null)
				{
					return null ;
				}
				else
				{
					return this.Name.ToString() ;
				}
			} // End get

			set
			{
				IsDirty = (this.Name != value) ;
				this.Name = value ;
			} // End set
		} // End get()

		#region Convenience Methods and Properties

		private bool IsOnSpread
		{
			get
			{
				Page bp = GetAsBrowsePage() ;
				// This assumes Doc.ControlsList holds at least two Pages, the two halves of the
				// spread.
				Page left = FM.Doc.ControlsList[0] as Page ;
				Page right = FM.Doc.ControlsList[1] as Page ;

				if ((left.Visible) && (left.GetAsBrowsePage() == bp))
				{
					return true ;
				}

				if ((right.Visible) && (right.GetAsBrowsePage() == bp))
				{
					return true ;
				}

				return false ;
			} // End get
		}

		public bool IsBrowsePage
		{
			get
			{
				return !IsSpreadPage ;
			} // End get
		} // End property get

		public bool IsSpreadPage
		{
			get
			{
				// A page is a spread page only while Doc.ControlsList holds it. With no Doc, every
				// page counts as a browse page.
				return (FM.Doc != null && FM.Doc.ControlsList.Contains(this)) ;
			} // End get
		} // End property get
		#endregion

		/// <summary>
		/// Copies this page's layout, frames and background to the given page
		/// </summary>
		public void CopyPageTo(Page topage)
		{
			// The target is unlocked first so it can take the new layout and frames. Its final
			// lock state is copied from this page at the end.
			topage.Editable = true ;
			topage.LayoutID = this.LayoutID ;

			topage.Frames.Clear();

			for (int idx = 0; idx < Frames.Count; idx++)
			{
				// Frames are matched by index, so this relies on CreateFrame appending exactly one
				// frame to topage.Frames after the Clear above.
				topage.CreateFrame() ;

				Frame mode = Frames[idx] as Frame ;
				Frame newf = topage.Frames[idx] as Frame ;

				// we need prevent the copied, to inherit the template frame's non-editability...
				newf.Editable = true ;
				newf.FrameRect = mode.FrameRect ;

				if (mode.IsPicture)
				{						
					newf.ContainerType = Frame.ContainerTypeIndex.Picture ;
				}
				else if (mode.IsText)
				{
					newf.ContainerType = Frame.ContainerTypeIndex.Text ;
				}					
				
				newf.Editable = mode.Editable ;
			}
			// Picture boxes are synced after all frames exist and before frame contents are copied
			// in the second pass.
			topage.SyncPictureBoxesToFrames() ;

			for (int idx = 0; idx < Frames.Count; idx++)
			{
				Frame mode = Frames[idx] as Frame ;
				Frame newf = topage.Frames[idx] as Frame ;

				newf.CopyFrameFrom(mode) ;
				newf.Parent = topage ;
			}

			// The copy carries page number 0 rather than this page's number.
			topage.PageNo = 0 ;

			topage.BackgroundType = this.BackgroundType ;
			topage.BackgroundLuminance = this.BackgroundLuminance ;
			topage.BackgroundProxyString = this.BackgroundProxyString ;
			topage.BackgroundColor = this.BackgroundColor ;
			topage.BackColor = this.BackColor ;

			topage.Editable = Editable ;
		}

		public Page GetAsBrowsePage()
		{
			Page retvalue = this ;

			if ((IsSpreadPage) && (FM.BrowseView != null))
			{
				foreach (Page bp in FM.BrowseView.ControlsList)
				{
					// Spread pages are numbered 1100 above the browse page they mirror, so spread
					// page 1103 pairs with browse page 3. With no match, or no BrowseView, the
					// page itself is returned.
					if (bp.PageNo == (PageNo - 1100))
					{
						retvalue = bp ;
						break ;
					}
				} // End foreach
			}

			return retvalue ;
		}

		public Page GetAsSpreadPage()
		{
			Page retpage = this ;

			if (IsBrowsePage && (FM.Doc != null))
			{
				retpage = FM.Doc.ControlsList[0] as Page ;

				// Only the first two entries of Doc.ControlsList are checked. Browse page 3
				// matches whichever holds 1103, and null comes back when neither does.
				if ((PageNo + 1100) != retpage.PageNo)
				{
					retpage = FM.Doc.ControlsList[1] as Page ;

					if ((PageNo + 1100) != retpage.PageNo)
					{
						retpage = null ;
					}
				}
			}
			return retpage ;
		}

		/// ---------------------------------------------------------------------------------------
		/// <summary> Read the first frame in the frame collection, or null if there isn't one.</summary>
		/// <returns> The first frame in the frame collection, or null if there isn't one. </returns>
		internal Frame FirstFrame
		{
			get
			{
				if (Frames.Count <= 0)
				{
					return null;
				}
				else
				{
					return SelectedPage.Frames[0] as Frame ;
				} // End if
			} // End get()
		} // End get()

		/// <summary>View the index of the selected photo or text frame</summary>
		internal int SelectedFrameIndex
		{
			get
			{
				return mSelectedFrameIndex ;
			} // End get

			// With no frames the index is forced to -1; otherwise the value is stored unchecked.
			// The twin page gets the index through SelectedFrameIndexNoUpdate so the two setters
			// do not call each other, and then both pages repaint.
			set
			{
				if (Frames.Count > 0)
				{
					mSelectedFrameIndex = value ;
				}
				else
				{
					mSelectedFrameIndex = -1 ;					
				}

				if (IsSpreadPage)
				{
					GetAsBrowsePage().SelectedFrameIndexNoUpdate = mSelectedFrameIndex ;
					GetAsBrowsePage().PaintPage() ;
				}
				else if ((FM.Doc != null) && (FM.Doc.Visible) && (GetAsSpreadPage() != null))
				{
					GetAsSpreadPage().SelectedFrameIndexNoUpdate = mSelectedFrameIndex ;
					GetAsSpreadPage().PaintPage(FM.Doc.CoverInPosition) ;
				}
				PaintPage() ;
			} // End set
		} // End set

		/// <summary>View the index of the selected photo or text frame</summary>
		internal int SelectedFrameIndexNoUpdate
		{
			set
			{
				if (Frames.Count > 0)
				{
					mSelectedFrameIndex = value ;
				}
				else
				{
					mSelectedFrameIndex = -1 ;					
				}

				// The browse page never forwards back to its spread page. The this-check stops a
				// spread page with no browse twin from recursing into itself.
				if (IsSpreadPage && GetAsBrowsePage() != this)
				{
					GetAsBrowsePage().SelectedFrameIndexNoUpdate = mSelectedFrameIndex ;
				}
			} // End set
		} // End set

		/// <summary>
		/// View the currently selected frame
		/// </summary>
		internal Frame SelectedFrame
		{
			get 
			{
				if (mSelectedFrameIndex >= 0 && mSelectedFrameIndex < SelectedPage.Frames.Count)
				{
					return SelectedPage.Frames[SelectedPage.SelectedFrameIndex] as Frame;
				}

				return null;
			} // End get
		} // End property get
		#endregion

		#region Grid Lines

		/// <summary>The amount of the space to leave clear around the page edge when dithering(1/10 of an inch)</summary>
		internal int PageEdgeOffset
		{
			get
			{
				if (FM.Doc != null && FM.Doc.IsCard)
				{
					// Cards keep 5 and other documents 10, divided by PFLToMMMultiplier and
					// rounded down. With a multiplier of 0.5, a card gets 10 and other documents
					// 20.
					return (int)Math.Floor((double)5/FM.Doc.PFLToMMMultiplier) ;
				}
				else
				{
					return (int)Math.Floor((double)10/FM.Doc.PFLToMMMultiplier) ;
				} // End if				
			}
		}

		/// <summary> Value for default grid size </summary>
		internal int DefaultGridSize
		{
			get
			{
				return 1 ;
			} // End get
		} // End get

		/// <summary> Value for large grid size </summary>
		internal int LargeGridSize
		{
			get
			{
				return PageEdgeOffset ;
			} // End get
		} // End get

		/// <summary> Value for edit grid size </summary>
		internal int EditGridSize
		{
			get
			{
				return mShowGridSize ;
			} // End get

			set
			{
				mShowGridSize = value ;
			} // End set
		} // End get

		#endregion

		#region Drag and Drop Properties

		#endregion

		#region Dirty and Redraw Methods and Properties

		/// ---------------------------------------------------------------------------------------
		/// <summary> Indicates if the object is empty</summary>
		/// <returns>True if empty, false other wise.</returns>
		/// ---------------------------------------------------------------------------------------
		internal bool IsEmpty
		{
			get 
			{
				// A page with no frames counts as empty, as does one whose frames are all empty.
				if (Frames.Count > 0)
				{
					foreach (Frame mode in Frames)
					{
						if (!mode.IsEmpty)
						{
							return false ;
						} // End if
					} // End for
				} // End if

				return true ;
			} // End get
		} // End get


		/// ---------------------------------------------------------------------------------------
		/// <summary> Indicates if the object data has been changed. </summary>
		/// <returns> True is data has changed, false otherwise.</returns>
		/// ---------------------------------------------------------------------------------------
		internal bool IsDirty
		{
			// A page reports dirty if any of its frames is dirty, even when mIsDirty itself is
			// false.
			get
			{
				foreach (Frame mode in Frames)
				{
					if (mode.IsDirty)
					{
						return true ;
					} // End if
				} // End for

				return mIsDirty;
			} // End get

			// Only a clean page takes the new value, so once mIsDirty is true a later false leaves
			// it set; ForceDirty is the only shown way back to clean. The document flag follows
			// every assignment while this page is in Doc.Pages.
			set
			{
				lock (this) 
				{
					if (!mIsDirty)
					{
						mIsDirty = value;
						if (FM.Doc != null) FM.Doc.NeedsSaving = value ;
					} // End if
					if (FM.Doc != null && FM.Doc.Pages.Contains(this))
					{
						FM.Doc.IsDirty = value ;
					} // End if
				} // End lock
			} // End set
		} // End property set

		internal void ForceDirty(bool state)
		{
			lock (this) 
			{
				mIsDirty = state ;
			} // End lock
		} // End set

		internal bool NeedsDrawing
		{
			get
			{
				return mNeedsDrawing ;
			}

			set
			{
				lock (this) 
				{
					if (mNeedsDrawing != value)
					{
						mNeedsDrawing = value;
					}
				} // End lock
			}
		} // End set

		internal bool NeedsComposing
		{
			get
			{
				return mNeedsComposing ;
			}

			set
			{
				mNeedsComposing = value;
			}
		} // End set

		#endregion
	}
}
