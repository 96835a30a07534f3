// Stand-in for Crownwood DotNetMagic (docking manager and tabs), written from how src/ calls it.
// Contents are docked at the top or bottom edge of the form (inside its tool and status bars) in a
// tabbed window with a resize bar; the rest of the form (the MDI client) keeps the remaining space.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Crownwood.DotNetMagic.Common { public enum VisualStyle { Office2003 } }
namespace Crownwood.DotNetMagic.Common.Serialization { internal class Placeholder { } }
namespace Crownwood.DotNetMagic.Forms { internal class Placeholder { } }
namespace Crownwood.DotNetMagic.Menus { public class MenuCommand : MenuItem { } }
namespace Crownwood.DotNetMagic.Controls
{
	public enum VisualAppearance { MultiForm, MultiDocument, MultiBox }

	public class TabControl : System.Windows.Forms.TabControl
	{
		private VisualAppearance mAppearance = VisualAppearance.MultiForm;

		public new VisualAppearance Appearance
		{
			get { return mAppearance; }
			set { mAppearance = value; }
		}

		public bool PositionTop
		{
			get { return Alignment == TabAlignment.Top; }
			set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; }
		}
	}
}
namespace Crownwood.DotNetMagic.Docking
{
	using Crownwood.DotNetMagic.Common;

	public enum State { DockTop, DockBottom }

	public class Content
	{
		private Control mControl;
		private string mTitle;
		private Size mDisplaySize = new Size(150, 150);
		private bool mCaptionBar = true;
		private bool mCloseButton = true;
		internal WindowContent mParentWindowContent;
		internal TabPage mPage;
		internal ImageList mImageList;
		internal bool mVisible;

		internal Content(Control control, string title, ImageList imageList, int imageIndex)
		{
			mControl = control;
			mTitle = title;
			Form form = control as Form;
			if (form != null)
			{
				form.TopLevel = false;
				form.FormBorderStyle = FormBorderStyle.None;
			}
			control.Dock = DockStyle.Fill;
			mPage = new TabPage(title);
			mPage.ImageIndex = imageIndex;
			mPage.Controls.Add(control);
			mPage.Tag = this;
			mImageList = imageList;
		}

		public Control Control
		{
			get { return mControl; }
		}

		public string Title
		{
			get { return mTitle; }
			set
			{
				mTitle = value;
				mPage.Text = value;
				if (mParentWindowContent != null)
				{
					mParentWindowContent.UpdateCaption();
				}
			}
		}

		public Size DisplaySize
		{
			get { return mDisplaySize; }
			set { mDisplaySize = value; }
		}

		// contents stay docked: there is no floating window to place
		public Point DisplayLocation
		{
			set { }
		}

		public bool CaptionBar
		{
			get { return mCaptionBar; }
			set
			{
				mCaptionBar = value;
				if (mParentWindowContent != null)
				{
					mParentWindowContent.UpdateCaption();
				}
			}
		}

		public bool CloseButton
		{
			get { return mCloseButton; }
			set
			{
				mCloseButton = value;
				if (mParentWindowContent != null)
				{
					mParentWindowContent.UpdateCaption();
				}
			}
		}

		public WindowContent ParentWindowContent
		{
			get { return mParentWindowContent; }
		}

		// selects the tab of this content in its window
		public void BringToFront()
		{
			if (mParentWindowContent != null)
			{
				mParentWindowContent.BringContentToFront(this);
			}
		}
	}

	public class ContentCollection : CollectionBase
	{
		public Content Add(Control control, string title, ImageList imageList, int imageIndex)
		{
			Content c = new Content(control, title, imageList, imageIndex);
			List.Add(c);
			return c;
		}
	}

	// the window docked at an edge of the form that holds the contents
	public abstract class WindowContent : Panel
	{
		internal DockingManager mManager;
		internal ArrayList mContents = new ArrayList();
		internal Splitter mResizeBar;
		private Panel mCaption;
		private Label mCaptionTitle;
		private Label mCaptionClose;

		internal WindowContent(DockingManager manager)
		{
			mManager = manager;
			mCaption = new Panel();
			mCaption.Dock = DockStyle.Top;
			mCaption.Height = 18;
			mCaption.BackColor = SystemColors.ActiveCaption;
			mCaption.Visible = false;
			mCaptionTitle = new Label();
			mCaptionTitle.Dock = DockStyle.Fill;
			mCaptionTitle.ForeColor = SystemColors.ActiveCaptionText;
			mCaptionTitle.TextAlign = ContentAlignment.MiddleLeft;
			mCaptionClose = new Label();
			mCaptionClose.Dock = DockStyle.Right;
			mCaptionClose.Width = 18;
			mCaptionClose.ForeColor = SystemColors.ActiveCaptionText;
			mCaptionClose.TextAlign = ContentAlignment.MiddleCenter;
			mCaptionClose.Text = "X";
			mCaptionClose.Click += new EventHandler(OnCaptionClose);
			mCaption.Controls.Add(mCaptionTitle);
			mCaption.Controls.Add(mCaptionClose);
			Controls.Add(mCaption);
		}

		internal virtual void AddContent(Content c)
		{
			mContents.Add(c);
			c.mParentWindowContent = this;
		}

		internal virtual void ShowContent(Content c)
		{
			c.mVisible = true;
			c.Control.Show();
			UpdateVisible();
		}

		internal virtual void HideContent(Content c)
		{
			c.mVisible = false;
			c.Control.Hide();
			UpdateVisible();
		}

		public abstract void BringContentToFront(Content c);

		internal abstract Content SelectedContent { get; }

		// the window and its resize bar are shown while it has a visible content
		internal void UpdateVisible()
		{
			bool visible = false;
			foreach (Content c in mContents)
			{
				visible |= c.mVisible;
			}
			mResizeBar.Visible = visible;
			Visible = visible;
			UpdateCaption();
		}

		internal void UpdateCaption()
		{
			Content c = SelectedContent;
			mCaption.Visible = (c != null && (c.CaptionBar || c.CloseButton));
			if (c != null)
			{
				mCaptionTitle.Text = c.Title;
				mCaptionTitle.Visible = c.CaptionBar;
				mCaptionClose.Visible = c.CloseButton;
			}
		}

		private void OnCaptionClose(object sender, EventArgs e)
		{
			Content c = SelectedContent;
			if (c != null && mManager.OnContentHiding(c) == false)
			{
				mManager.HideContent(c);
			}
		}
	}

	public class WindowContentTabbed : WindowContent
	{
		private Crownwood.DotNetMagic.Controls.TabControl mTabControl;

		internal WindowContentTabbed(DockingManager manager) : base(manager)
		{
			mTabControl = new Crownwood.DotNetMagic.Controls.TabControl();
			mTabControl.Dock = DockStyle.Fill;
			mTabControl.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
			Controls.Add(mTabControl);
			mTabControl.BringToFront();
		}

		public Crownwood.DotNetMagic.Controls.TabControl TabControl
		{
			get { return mTabControl; }
		}

		internal override void AddContent(Content c)
		{
			base.AddContent(c);
			if (mTabControl.ImageList == null)
			{
				mTabControl.ImageList = c.mImageList;
			}
			c.mPage.BackColor = BackColor;
		}

		// Mono's tab control shows the wrong page when the selected tab is removed or a tab is inserted
		// before it: the selection is moved off the tab to remove and put back after an insert
		internal override void ShowContent(Content c)
		{
			if (!c.mVisible)
			{
				// keep the tabs in the order the contents were added
				int index = 0;
				foreach (Content other in mContents)
				{
					if (other == c)
					{
						break;
					}
					if (other.mVisible)
					{
						index++;
					}
				}
				TabPage selected = mTabControl.SelectedTab;
				mTabControl.TabPages.Insert(index, c.mPage);
				if (selected != null)
				{
					mTabControl.SelectedTab = selected;
				}
			}
			base.ShowContent(c);
		}

		internal override void HideContent(Content c)
		{
			if (c.mVisible)
			{
				if (mTabControl.SelectedTab == c.mPage)
				{
					int index = mTabControl.TabPages.IndexOf(c.mPage);
					if (mTabControl.TabPages.Count > 1)
					{
						mTabControl.SelectedIndex = (index == 0 ? 1 : index - 1);
					}
					else
					{
						mTabControl.SelectedIndex = -1;
					}
				}
				mTabControl.TabPages.Remove(c.mPage);
			}
			base.HideContent(c);
		}

		public override void BringContentToFront(Content c)
		{
			if (c.mVisible)
			{
				mTabControl.SelectedTab = c.mPage;
			}
		}

		internal override Content SelectedContent
		{
			get { return mTabControl.SelectedTab == null ? null : (Content)mTabControl.SelectedTab.Tag; }
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateCaption();
		}
	}

	public class DockingManager
	{
		public delegate void ContentHidingHandler(Content c, CancelEventArgs cea);
		public delegate void TabControlCreatedHandler(Crownwood.DotNetMagic.Controls.TabControl tabControl);

		public event ContentHidingHandler ContentHiding;
		public event TabControlCreatedHandler TabControlCreated;

		private ContainerControl mContainer;
		private ContentCollection mContents;
		private Color mBackColor = SystemColors.Control;
		private Color mResizeBarColor = SystemColors.Control;
		private bool mZoneMinMax = true;
		private bool mPlainTabBorder = false;

		// the windows are plain Windows Forms controls: the visual style is not used
		public DockingManager(ContainerControl container, VisualStyle style)
		{
			mContainer = container;
			mContents = new ContentCollection();
		}

		public ContentCollection Contents
		{
			get { return mContents; }
		}

		public Color BackColor
		{
			get { return mBackColor; }
			set { mBackColor = value; }
		}

		public Color ResizeBarColor
		{
			set { mResizeBarColor = value; }
		}

		// contents stay docked: there are no floating windows
		public bool AllowFloating
		{
			set { }
		}

		public bool AllowRedocking
		{
			set { }
		}

		public bool ZoneMinMax
		{
			get { return mZoneMinMax; }
			set { mZoneMinMax = value; }
		}

		public bool PlainTabBorder
		{
			get { return mPlainTabBorder; }
			set { mPlainTabBorder = value; }
		}

		// docks the content at an edge of the form in a new tabbed window and shows it
		public WindowContent AddContentWithState(Content c, State state)
		{
			WindowContentTabbed wc = new WindowContentTabbed(this);
			wc.BackColor = mBackColor;
			wc.mResizeBar = new Splitter();
			wc.mResizeBar.BackColor = mResizeBarColor;
			if (state == State.DockTop)
			{
				wc.Dock = DockStyle.Top;
				wc.mResizeBar.Dock = DockStyle.Top;
			}
			else
			{
				wc.Dock = DockStyle.Bottom;
				wc.mResizeBar.Dock = DockStyle.Bottom;
			}
			wc.Height = c.DisplaySize.Height;

			// lay the window out inside the tool and status bars, next to the control that fills the form
			Control fill = null;
			foreach (Control ctl in mContainer.Controls)
			{
				if (ctl.Dock == DockStyle.Fill)
				{
					fill = ctl;
				}
			}
			mContainer.Controls.Add(wc);
			mContainer.Controls.Add(wc.mResizeBar);
			mContainer.Controls.SetChildIndex(wc, 0);
			mContainer.Controls.SetChildIndex(wc.mResizeBar, 0);
			if (fill != null)
			{
				mContainer.Controls.SetChildIndex(fill, 0);
			}

			if (TabControlCreated != null)
			{
				TabControlCreated(wc.TabControl);
			}
			AddContentToWindowContent(c, wc);
			return wc;
		}

		// adds the content as another tab of the window and shows it
		public WindowContent AddContentToWindowContent(Content c, WindowContent wc)
		{
			wc.AddContent(c);
			wc.ShowContent(c);
			return wc;
		}

		public void ShowContent(Content c)
		{
			if (c.ParentWindowContent != null)
			{
				c.ParentWindowContent.ShowContent(c);
			}
		}

		public void HideContent(Content c)
		{
			if (c.ParentWindowContent != null)
			{
				c.ParentWindowContent.HideContent(c);
			}
		}

		// asks the handlers whether the user may close the content; true when one cancels it
		internal bool OnContentHiding(Content c)
		{
			CancelEventArgs cea = new CancelEventArgs();
			if (ContentHiding != null)
			{
				ContentHiding(c, cea);
			}
			return cea.Cancel;
		}
	}
}
