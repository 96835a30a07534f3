using System;
using System.Collections;
using System.Windows.Forms;

namespace MimeVia
{
	//
	// The shoebox keeps the frames of a page when a new layout is placed on it,
	// so that photos and texts can be put back into the frames of the new layout,
	// and so that placing a layout again restores what the page held with it last time.
	//
	internal class frmShoebox : System.Windows.Forms.Form, System.IDisposable
	{
		private frmMain				mFormMain			= null;
		private Hashtable			mPageLayouts		= null;		// Page -> (layout id -> ArrayList of frame copies)
		private Hashtable			mLastLayouts		= null;		// Page -> layout id saved last
		private System.ComponentModel.IContainer components = null;

		internal frmShoebox(frmMain fm)
		{
			mFormMain = fm;
			InitializeComponent();
			ClearObjects();
		}

		~frmShoebox()
		{
			Dispose( false );
		}

		public new void Dispose()
		{
			Dispose(true);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				GC.SuppressFinalize(this);
			ClearObjects();
			this.mFormMain = null;
			if(components!= null)
				components.Dispose();
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			// 
			// frmShoebox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(200, 100);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmShoebox";
			this.ShowInTaskbar = false;
			this.Text = "ShoeBox";
		}
		#endregion

		//
		// Accessor function for parent window class instance
		//
		private frmMain FM
		{
			get { return mFormMain; }
		}

		//
		// Empties the shoebox
		//
		internal void ClearObjects()
		{
			lock(this)
			{
				if (mPageLayouts != null)
				{
					foreach (Hashtable layouts in mPageLayouts.Values)
					{
						foreach (ArrayList frames in layouts.Values)
						{
							foreach (Frame frame in frames)
							{
								frame.Dispose();
							}
						}
					}
				}
				mPageLayouts = new Hashtable();
				mLastLayouts = new Hashtable();
			}
		}

		//
		// Keeps copies of the page's frames under the layout that the page holds now
		//
		internal void SavePageFrames(Page page)
		{
			lock(this)
			{
				Hashtable layouts = mPageLayouts[page] as Hashtable;
				if (layouts == null)
				{
					layouts = new Hashtable();
					mPageLayouts[page] = layouts;
				}

				ArrayList oldFrames = layouts[page.LayoutID] as ArrayList;
				if (oldFrames != null)
				{
					foreach (Frame frame in oldFrames)
					{
						frame.Dispose();
					}
				}

				ArrayList frames = new ArrayList();
				foreach (Frame frame in page.Frames)
				{
					Frame copy = new Frame(page, null);
					copy.CopyFrameFrom(frame);
					frames.Add(copy);
				}
				layouts[page.LayoutID] = frames;
				mLastLayouts[page] = page.LayoutID;
			}
		}

		//
		// Puts the kept photos and texts back into the frames of the layout the page holds now:
		// the photos and texts of the layout just left, in order, into its picture and text frames,
		// and, where those run out, what was kept with this layout if it was placed on the page before
		//
		internal void RestorePageFrames(Page page)
		{
			lock(this)
			{
				Hashtable layouts = mPageLayouts[page] as Hashtable;
				if (layouts == null)
					return;

				ArrayList frames = layouts[page.LayoutID] as ArrayList;
				bool kept = frames != null && frames.Count == page.Frames.Count;
				if (kept)
				{
					// the same layout: the frames match one by one
					for (int i = 0; i < frames.Count; i++)
					{
						Frame frame = page.Frames[i] as Frame;
						frame.CopyFrameFrom(frames[i] as Frame);
						frame.Parent = page;
					}
				}

				if (mLastLayouts[page] == null)
					return;
				frames = layouts[(int)mLastLayouts[page]] as ArrayList;
				if (frames == null)
					return;

				// photos and texts of the layout just left
				Queue photos = new Queue();
				Queue texts = new Queue();
				foreach (Frame saved in frames)
				{
					// a placed photo: its master, or a copy of it made in the shoebox folder (not a layout's proxy)
					if (saved.IsPicture && saved.HasFileLocation &&
						saved.MasterFileLocation != null && saved.MasterFileLocation.Length > 0 &&
						(saved.FileLocation == saved.MasterFileLocation || saved.FileLocation.StartsWith(FM.ShoeBoxPath)))
					{
						photos.Enqueue(saved);
					}
					else if (saved.IsText && saved.DateIndex == 0 && saved.HasSourceText)
					{
						texts.Enqueue(saved.SourceText);
					}
				}

				ArrayList held = new ArrayList();
				foreach (Frame saved in photos)
					held.Add(saved.MasterFileLocation);

				foreach (Frame frame in page.Frames)
				{
					bool oldEditable = frame.Editable;
					frame.Editable = true;
					if (frame.IsPicture && photos.Count > 0)
					{
						Frame saved = photos.Dequeue() as Frame;

						// the original photo: a cropped copy made for the old frame does not fit the new one
						frame.NewImage();
						frame.MasterFileLocation = saved.MasterFileLocation;
						frame.FileLocation = saved.MasterFileLocation;
						frame.Rotation = saved.Rotation;
					}
					else if (frame.IsPicture && kept && held.Contains(frame.MasterFileLocation))
					{
						// a kept photo that the page holds now in another frame is not shown twice
						frame.MasterFileLocation = null;
						frame.NewImage();
					}
					else if (frame.IsPicture && !frame.HasFileLocation)
					{
						// no photo of an earlier layout stays behind in a reused frame
						frame.MasterFileLocation = null;
					}
					else if (frame.IsText && frame.DateIndex == 0)
					{
						// the texts in order; no text of an earlier layout stays behind in a reused frame
						frame.SourceText = (texts.Count > 0) ? texts.Dequeue() as string : (kept ? frame.SourceText : "");
					}
					frame.Editable = oldEditable;
				}
			}
		}
	}
}
