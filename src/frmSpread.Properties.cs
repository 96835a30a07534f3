/*
 * Holds the state properties of the spread editor form. These cover document-kind tests derived
 * from DocID, cover and spine settings whose setters raise the dirty flag, the dirty and save
 * flags themselves, and the scaling math that fits the working pages into pnlSpread. Most setters
 * write their backing field under lock(this), the same lock SpreadScale and ImageScale hold while
 * reading pnlSpread and the working pages. ImageScale builds on SpreadScale, which depends on
 * DisplayLandscape and on WorkingLeft or WorkingRight. Switching ExpertMode or PreviewMode
 * recomposes the spread with mPreventRedraw set for the whole switch.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms.VisualStyles;
using System.Resources;
using ExpTreeLib;
using AxSHDocVw;

namespace MimeVia 
{
    internal partial class frmSpread : Form
    {
        /// <summary>
        /// Bit flags stored under "HidePopups" through FM, combined with bitwise OR so that flags
        /// pile up rather than replace one another.
        /// </summary>
        internal int HidePopupValue
        {
            get
            {
                // Re-reads the stored value on every get and caches it in mHidePopupValue; a
                // missing value reads as 0.
                if (FM.GetRegValue("HidePopups") == null)
                {
                    mHidePopupValue = 0;
                }
                else
                {
                    // int.Parse throws if the stored text is not a whole number.
                    mHidePopupValue = int.Parse(FM.GetRegValue("HidePopups"));
                }

                return (mHidePopupValue);
            }
            set
            {
                // ORs into the field as last read or written, so bits can only be added here:
                // field 1, set 4, stores 5; a later set of 1 still stores 5.
                mHidePopupValue = value | mHidePopupValue;
                FM.SetRegValue("HidePopups", mHidePopupValue.ToString());
            }
        }
        

        private string HTTPUploadPage
        {
            get
            {
                // AppSettings returns null when the "data" key is absent, which selects the
                // built-in page name.
                if (ConfigurationSettings.AppSettings["data"] == null)
                    return ("image.php");

                return (ConfigurationSettings.AppSettings["data"]);
            }
        }
        
        private int HTTPErrorCount
        {
            get { return (mHTTPErrorCount); }
            set { mHTTPErrorCount = value; }
        }
        
        /// <summary>
        /// Reading returns the browse view's selected page; writing selects a page by one of two
        /// routes, depending on whether the browse view is visible.
        /// </summary>
        private Page SelectedPage
        {
            get { return (FM.BrowseView.SelectPage); }
            set
            {
                if (FM.BrowseView.Visible)
                {
                    // selection of thumb will fire event.
                    value.Focus();
                }
                else
                {
                    // update the selection directly
                    value.UpdatePageGotFocus();
                }
            }
        }
        internal Assistant Assistant { get { return (mAssistant); } }
        internal AxWebBrowser WebAssistant { get { return (axWebAssistant); } }

        internal Control.ControlCollection ControlsList
        {
            get { return (pnlSpread.Controls); }
        }
        
        internal int BuildID
        {
            get 
            { 
                // FileBuildPart is the third number of the executing assembly file's version, e.g.
                // 7 for version 2.1.7.0.
                return (FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).FileBuildPart);
            }
        }
        /// <summary>
        /// Gap kept around the spread on each side of the panel, in the same units as the panel
        /// size.
        /// </summary>
        double SpreadMargin { get { return (8); } }
        /// <summary>
        /// Space between the two pages of a spread, added once to the doubled page size in
        /// SpreadScale.
        /// </summary>
        double SpreadGutter { get { return (2); } }
        /// <summary>
        /// Starts from SpreadScale and switches to a height-based ratio when the tallest working
        /// page exceeds the panel height; WorkingLeft is checked first, so WorkingRight is used
        /// only when there is no left page.
        /// </summary>
        internal double ImageScale
        {
            get
            {
                double Scale = 1.0;
                lock (this)
                {
                    if ((pnlSpread != null) && (pnlSpread.Width > 0) && (pnlSpread.Height > 0))
                    {
                        // If the panel is at least as tall as the working page, the result stays
                        // at SpreadScale.
                        Scale = SpreadScale;

                        if (WorkingLeft != null)
                        {
                            // use left for portrait images
                            if (pnlSpread.Height < WorkingLeft.Height)
                            {
                                // Example: left page height 1200, panel height 600, SpreadScale
                                // 0.5 gives 1200 / 600 / 0.5 = 4.
                                Scale = (double)(WorkingLeft.Height) / (double)(pnlSpread.Height) / SpreadScale;
                            }
                        }
                        else if (WorkingRight != null)
                        {
                            // use right for single spread images
                            if (pnlSpread.Height < WorkingRight.Height)
                            {
                                Scale = (double)(WorkingRight.Height) / (double)(pnlSpread.Height) / SpreadScale;
                            }
                        }
                    }
                }

                // A hidden panel doubles whatever scale was chosen, e.g. 4 becomes 8.
                if (!pnlSpread.Visible)
                    Scale *= (2);
                

                return (Scale);
            }
        }
        /// <summary>
        /// Factor that fits two working pages plus the gutter inside the panel less its margins;
        /// returns 1.0 when the panel has no area.
        /// </summary>
        internal double SpreadScale
        {
            get
            {
                double Scale = 1.0;

                lock (this)
                {
                    if ((pnlSpread.Width > 0) && (pnlSpread.Height > 0))
                    {
                        // Landscape stacks the two pages vertically; otherwise they sit side by
                        // side.
                        if (DisplayLandscape)
                        {
                            double DestHeight;
                            double DestWidth;

                            // check the height                        
                            double Height = pnlSpread.Height;
                            // The margin-reduced size never goes below twice the margin, so a
                            // 10-unit panel yields 16 and the later ratios never divide by zero.
                            if (Height > SpreadMargin * 2)
                                DestHeight = Height - SpreadMargin * 2;
                            else
                                DestHeight = SpreadMargin * 2;

                            // check out the width
                            double Width = pnlSpread.Width;
                            if (Width > SpreadMargin * 2)
                                DestWidth = Width - SpreadMargin * 2;
                            else
                                DestWidth = SpreadMargin * 2;

                            // With no working page, the source is the panel itself.
                            double SourceWidth = pnlSpread.Width;
                            double SourceHeight = pnlSpread.Height;

                            // WorkingRight takes priority over WorkingLeft as the size model, and
                            // only one page's size is used, doubled.
                            if (WorkingRight != null)
                            {
                                // pages are stacked vertically
                                SourceHeight = WorkingRight.Height * 2 + SpreadGutter;
                                SourceWidth = WorkingRight.Width;
                            }
                            else if (WorkingLeft != null)
                            {
                                // pages are stacked vertically
                                SourceHeight = WorkingLeft.Height * 2 + SpreadGutter;
                                SourceWidth = WorkingLeft.Width;
                            }

                            // figure out what is more limiting
                            double DestRatio = DestWidth / DestHeight;
                            double SourceRatio = SourceWidth / SourceHeight;

                            // calcualte new scale
                            Scale = (DestRatio > SourceRatio) ? DestHeight / SourceHeight : DestWidth / SourceWidth;
                        }
                        else
                        {
                            double DestWidth;
                            double DestHeight;

                            // check the width
                            double Width = pnlSpread.Width;
                            if (Width > SpreadMargin * 2)
                                DestWidth = Width - SpreadMargin * 2;
                            else
                                DestWidth = SpreadMargin * 2;

                            // check out the height
                            double Height = pnlSpread.Height;
                            if (Height > SpreadMargin * 2)
                                DestHeight = Height - SpreadMargin * 2;
                            else
                                DestHeight = SpreadMargin * 2;

                            // With no working page, the source is the panel itself.
                            double SourceWidth = pnlSpread.Width;
                            double SourceHeight = pnlSpread.Height;

                            // WorkingRight takes priority over WorkingLeft as the size model, and
                            // only one page's size is used, doubled.
                            if (WorkingRight != null)
                            {
                                // pages are placed side by side
                                SourceWidth = WorkingRight.Width * 2 + SpreadGutter;
                                SourceHeight = WorkingRight.Height;
                            }
                            else if (WorkingLeft != null)
                            {
                                // pages are placed side by side
                                SourceWidth = WorkingLeft.Width * 2 + SpreadGutter;
                                SourceHeight = WorkingLeft.Height;
                            }

                            // figure out what is more limiting
                            double DestRatio = DestWidth / DestHeight;
                            double SourceRatio = SourceWidth / SourceHeight;

                            // calcualte new scale
                            Scale = (DestRatio > SourceRatio) ? DestHeight / SourceHeight : DestWidth / SourceWidth;
                        }
                    }
                }
                return (Scale);
            }
        }


        /// <summary>
        /// Getters read without the lock; only the writes are serialised with the scaling code.
        /// </summary>
        private Page SavedLeft
        {
            get { return (mSavedLeft); }
            set 
            {
                lock (this)
                {
                    mSavedLeft = value;
                }
            }
        }
        private Page SavedRight
        {
            get { return (mSavedRight); }
            set
            {
                lock (this)
                {
                    mSavedRight = value;
                }
            }
        }
        /// <summary>
        /// Left page currently shown in the spread; read by SpreadScale, ImageScale and
        /// PreviewMode, which forces it dirty on a mode change.
        /// </summary>
        internal Page WorkingLeft
        {
            get { return (mWorkingLeft); }
            set 
            {
                lock (this)
                {
                    mWorkingLeft = value;
                }
            }
        }
        internal Page WorkingRight
        {
            get { return (mWorkingRight); }
            set 
            {
                lock (this)
                {
                    mWorkingRight = value;
                }
            }
        }
        
        /// <summary>
        /// Fixed positions in pnlSpread.Controls: index 0 is the left slot and index 1 the right.
        /// The panel must hold at least two controls, and a control that is not a Page yields null.
        /// </summary>
        private Page SpreadLeft  
        { 
            get 
            {
                return (ControlsList [0] as Page);
            }
        }
        private Page SpreadRight 
        {
             get 
            {
                return (ControlsList [1] as Page);
            }
        }
        
        /// <summary>
        /// Setting hides the status bar in expert mode, makes the grid follow the mode, recomposes
        /// the spread, then refreshes status bar and toolbar.
        /// </summary>
        internal bool ExpertMode
        {
            get { return (mExpertMode); }
            set
            {
                FM.Cursor = Cursors.WaitCursor;

                mPreventRedraw = true;

                mExpertMode = value;
                if (mExpertMode)
                    FM.StsBar.Hide();
                else
                    FM.StsBar.Show();

                // The grid flag is set before ComposeSpread so that the new layout is drawn with
                // it.
                this.ShowGrid = mExpertMode;

                ComposeSpread();

                FM.UpdateStatusBar();
                FM.UpdateToolbar();

                mPreventRedraw = false;

                FM.Cursor = Cursors.Default;
            }
        }

        internal bool CoverCornersTabPopup
        {
            get { return (mCoverCornersTabPopup); }
            set { mCoverCornersTabPopup = value; }
        }
        internal bool AddPhotoWarning
        {
            get { return (mAddPhotoWarning); }
            set { mAddPhotoWarning = value; }
        }
        internal bool LayoutExpertModePopup
        {
            get { return (mLayoutExpertModePopup); }
            set { mLayoutExpertModePopup = value; }
        }
        internal bool PlacePhotoExpertModePopup
        {
            get { return (mPlacePhotoExpertModePopup); }
            set { mPlacePhotoExpertModePopup = value; }
        }


        internal bool ShowGrid
        {
            get { return (mShowGrid); }
            set { mShowGrid = value; }
        }
        
        /// <summary>
        /// True when no page reports content, including when Pages holds no controls at all.
        /// </summary>
        internal bool IsEmpty
        {
            get
            {
                foreach (Page page in Pages)
                {
                    if (!page.IsEmpty)
                        return (false);
                }

                return (true);
            }
        }
        internal bool IsUnsupported
        {
            get { return (mIsUnsupported); }
            set { mIsUnsupported = value; }
        }
        /// <summary>
        /// Sticky: once true it stays true, and later writes are ignored.
        /// </summary>
        internal bool IsV30Document
        {
            get { return (mIsV30Document); }
            set 
            {
                if (mIsV30Document == false)
                    mIsV30Document = value;
            }
        }
        
        /// <summary>
        /// Any of the four album families counts, the promo kind included.
        /// </summary>
        internal bool IsAlbum
        {
            get
            {
                return (
                    IsSmallAlbum  || 
                    IsMediumAlbum || 
                    IsLargeAlbum  ||
                    IsPromoAlbum);
            }
        }
        internal bool IsSmallAlbum
        {
            get
            {
                // Two DocID ranges are accepted, raw values 1 to 4 and the enum span S30 through
                // S120 inclusive; this relies on the enum's declared order.
                if (((int) DocID >= 1) && ((int) DocID <= 4))
                    return (true);

                if (((int) DocID >= (int) DocIDIndex.S30) && ((int) DocID <= (int) DocIDIndex.S120))
                    return (true);

                return (false);
            }
        }
        internal bool IsMediumAlbum
        {
            get
            {
                // Same pattern as the small albums: raw values 5 to 8 or the span M30 through
                // M120.
                if (((int) DocID >= 5) && ((int) DocID <= 8))
                    return (true);

                if ((int) DocID >= (int) DocIDIndex.M30 && ((int)DocID <= (int)DocIDIndex.M120))
                    return (true);

                return (false);
            }
        }
        internal bool IsLargeAlbum
        {
            get
            {
                // Raw values 9 to 12 or the span L30 through L120.
                if (((int) DocID >= 9) && ((int) DocID <= 12))
                    return (true);

                if ((int) DocID >= (int) DocIDIndex.L30 && ((int)DocID <= (int)DocIDIndex.L120))
                    return (true);

                return (false);
            }
        }
        internal bool IsPromoAlbum
        {
            get
            {
                return (DocID == DocIDIndex.PROMO);
            }
        }

        internal bool IsCalendar
        {
            get
            {
                if ((DocID == DocIDIndex.WCAL) || (DocID == DocIDIndex.DCAL))
                    return (true);

                return (false);
            }
        }
        internal bool IsWallCalendar
        {
            get
            {
                if ((DocID == DocIDIndex.WCAL))
                    return (true);

                return (false);
            }
        }
        internal bool IsDeskCalendar
        {
            get
            {
                if ((DocID == DocIDIndex.DCAL))
                    return (true);

                return (false);
            }
        }
        
        /// <summary>
        /// Covers both folded card orientations and the post card range.
        /// </summary>
        internal bool IsCard
        {
            get
            {
                if (IsFoldedCardPortrait)
                    return (true);

                if (IsFoldedCardLandscape)
                    return (true);

                if (IsPostCard)
                    return (true);

                return (false);            
            }
        }
        internal bool IsPostCard
        {
            get
            {
                // Inclusive range check that depends on PC01 through PC20 being declared in order.
                if ((DocID >= DocIDIndex.PC01) && (DocID <= DocIDIndex.PC20))
                    return (true);

                return (false);
            }
        }
        internal bool IsFoldedCard
        {
            get
            {
                if (IsFoldedCardPortrait)
                    return (true);

                if (IsFoldedCardLandscape)
                    return (true);
                
                return (false);            
            }
        }
        internal bool IsFoldedCardPortrait
        {
            get
            {
                if ((DocID >= DocIDIndex.FCP01) && (DocID <= DocIDIndex.FCP20))
                    return (true);
                
                return (false);
            }
        }
        internal bool IsFoldedCardLandscape
        {
            get
            {
                if ((DocID >= DocIDIndex.FCL01) && (DocID <= DocIDIndex.FCL20))
                    return (true);

                return (false);
            }
        }

        
        internal string CoverLabel
        {
            get { return (mCoverLabel); }
            set 
            {
                lock (this)
                {
                    mCoverLabel = value;
                }
            }
        }          
        internal string CoverProxy
        {
            get { return (mCoverProxy); }
            set 
            {
                lock (this)
                {
                    mCoverProxy = value;
                }
            }
        }          
        internal BindingIndex CoverBinding
        {
            get { return (mCoverBinding); }
            set 
            {
                lock (this)
                {
                    mCoverBinding = value;
                }
            }
        }          
        /// <summary>
        /// Zero unless FM.CoverHasSpine accepts the current binding; then it is looked up from
        /// DocID. A DocID not listed also gives 0, e.g. L120 with a spine gives 22.
        /// </summary>
        internal int CoverBindingWidth
        {
            get 
            {
                int nWidth = 0;
                if (FM.CoverHasSpine(CoverBinding))
                {
                    switch (DocID)
                    {
                        case DocIDIndex.DS40:
                        case DocIDIndex.DM40:
                        case DocIDIndex.S30:
                        case DocIDIndex.S40:
                        case DocIDIndex.S50:
                        case DocIDIndex.M30:
                        case DocIDIndex.M40:
                        case DocIDIndex.M50:
                            nWidth = 14;
                            break;
                        case DocIDIndex.DS60:
                        case DocIDIndex.DS80:
                        case DocIDIndex.DM60:
                        case DocIDIndex.DM80:
                        case DocIDIndex.S60:
                        case DocIDIndex.S70:
                        case DocIDIndex.S80:
                        case DocIDIndex.M60:
                        case DocIDIndex.M70:
                        case DocIDIndex.M80:
                            nWidth = 16;
                            break;
                        case DocIDIndex.S100:
                        case DocIDIndex.M100:
                            nWidth = 18;
                            break;
                        case DocIDIndex.S120:
                        case DocIDIndex.M120:
                            nWidth = 20;
                            break;
                        case DocIDIndex.DL40:
                        case DocIDIndex.L30:
                        case DocIDIndex.L40:
                        case DocIDIndex.L50:
                            nWidth = 16;
                            break;
                        case DocIDIndex.DL60:
                        case DocIDIndex.DL80:
                        case DocIDIndex.L60:
                        case DocIDIndex.L70:
                        case DocIDIndex.L80:
                            nWidth = 18;
                            break;
                        case DocIDIndex.L100:
                            nWidth = 20;
                            break;
                        case DocIDIndex.L120:
                            nWidth = 22;
                            break;
                    }
                }
                
                return (nWidth); 
            }
        }
        internal string CoverManifestName
        {
            get { return (mCoverManifestName);  }
            set 
            {
                lock (this)
                {
                    mCoverManifestName = value;
                }
            }
        }
        /// <summary>
        /// Counts non-cover pages that hold no user content; pages and each page's frames are
        /// locked while being enumerated.
        /// </summary>
        internal int BlankPages
        {
            get 
            {
                int nCount = 0;
                bool bCount;
                lock (Pages)
                {
                    foreach (Page page in Pages)
                    {
                        if (!page.IsCoverPage)
                        {
                            bCount = false;

                            // A non-editable card page is treated as having content and is never
                            // counted as blank.
                            if (IsCard && !page.Editable)
                            {
                                bCount = true;
                            }
                            else
                            {
                                lock (page.Frames)
                                {
                                    // A page with frames is filled only if some frame is editable
                                    // and either is a picture with a file location or is text with
                                    // source text. Example: one locked picture and one editable
                                    // empty text frame leave the page counted as blank.
                                    if (page.Frames.Count > 0)
                                    {
                                        foreach (Frame frame in page.Frames)
                                        {
                                            if  ((frame.IsPicture && frame.Editable && frame.HasFileLocation) ||
                                                 (frame.IsText && frame.Editable && frame.HasSourceText)){ 
                                                bCount = true;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A page with no frames at all is treated as filled, not
                                        // blank.
                                        bCount = true;
                                    }
                                }
                            }

                            if (!bCount)
                            {
                                nCount++;
                            }
                        }
                    }
                }
                
                return (nCount); 
            }
        }
        
        internal DocIDIndex NewDocID
        {
            get 
            { 
                return (mNewDocID);
            }
            set 
            {
                lock (this)
                {
                    mNewDocID = value;
                }
            }
        }
        internal DocIDIndex DocID
        {
            get 
            { 
                return (mDocID);
            }
            set 
            {
                lock (this)
                {
                    mDocID = value;
                }
            }
        }

        /// <summary>
        /// Does nothing while the form is disposing. Entering preview saves toolbar and browse
        /// visibility, then hides both. Leaving restores the values saved on the last entry.
        /// </summary>
        internal bool PreviewMode
        {
            get { return (mPreviewMode); }
            set
            {
                lock (this)
                {
                    if (!Disposing)
                    {
                        lock (this)
                        {
                            mPreviewMode = value;

                            FM.Cursor = Cursors.WaitCursor;

                            mPreventRedraw = true;

                            // The panel and navigation region are hidden and DoEvents lets that
                            // repaint before the slower relayout below.
                            pnlSpread.Visible = false;
                            
                            pnlNavRegion.Hide();

                            Application.DoEvents();

                            if (mPreviewMode)
                            {
                                // Folded landscape cards preview with stacked pages; leaving
                                // preview always sets back side-by-side display.
                                if (IsFoldedCardLandscape)
                                {
                                    DisplayLandscape = true;
                                }

                                // save away current state
                                mToolBarVisible = FM.OtherToolBar.Visible;
                                mBrowseVisible = FM.BrowseView.Visible;

                                FM.BrowseManager.HideContent(FM.Browse);
                                FM.OtherToolBar.Visible = false;
                            }
                            else
                            {
                                DisplayLandscape = false;

                                // force the editor to display the same items as before
                                FM.OtherToolBar.Visible = mToolBarVisible;
                                
                                // The selected page is focused again after Reset so that the
                                // browse view and the spread agree on the selection.
                                if (mBrowseVisible)
                                {
                                    FM.BrowseManager.ShowContent(FM.Browse);

                                    // reset the browse view and re-assert the selected page
                                    FM.BrowseView.Reset();

                                    SelectedPage.Focus();
                                }
                            }

                            // force a complete redraw
                            if (WorkingLeft != null)
                            {
                                // Both working pages are forced dirty so that ComposeSpread
                                // redraws them at the new orientation and scale.
                                WorkingLeft.ForceDirty(true);
                            }

                            if (WorkingRight != null)
                            {
                                WorkingRight.ForceDirty(true);
                            }

                            ComposeSpread();
                            pnlSpread.Visible = true;

                            pnlNavRegion.Show();
                        }

                        mPreventRedraw = false;

                        FM.Cursor = Cursors.Default;
                        
                    }
                }
            }
        }

        internal int TotalPictureAdded
        {
            get { return (mTotalPictureAdded); }
            set 
            {
                lock (this)
                {
                    mTotalPictureAdded = value;
                }
            }
        }

        int ThumbWidth { get { return (mThumbWidth); } }
        int ThumbHeight { get { return (mThumbHeight); } }
        
        internal bool ShowCoverNotAvailable
        {
            get { return (mShowCoverNotAvailable); }
            set { mShowCoverNotAvailable = value; }
        }

        internal bool Saving
        {
            get { return (mSaving); }
            set 
            {
                lock (this)
                {
                    mSaving = value;
                }
            }
        }
        /// <summary>
        /// Can only go from false to true here; once true, writes are ignored until
        /// ForceDirty(false) clears the field directly.
        /// </summary>
        internal bool NeedsSaving
        {
            get { return (mNeedsSaving); }
            set 
            {
                if (mNeedsSaving == false)
                {
                    mNeedsSaving = value;

                    // if we are a candid document then we
                    // dont have a save button so we must change
                    // the state of the editing now
                    if (mNeedsSaving)
                        FM.SetSaveButton();
                }
            }
        }
        /// <summary>
        /// Sticky like NeedsSaving: the first true write also sets NeedsSaving, and later writes,
        /// including false, are ignored while it is true.
        /// </summary>
        internal bool IsDirty
        {
            get { return (mIsDirty); }
            set 
            {
                lock (this)
                {
                    if (mIsDirty == false)
                    {
                        mIsDirty = value;
                        NeedsSaving = value;
                    }
                }
            }
        }
        /// <summary>
        /// The only path in this code that clears the dirty state; clearing also clears
        /// mNeedsSaving directly, since the NeedsSaving setter cannot. ForceDirty(true) sets only
        /// the dirty flag and does not touch the save button.
        /// </summary>
        internal void ForceDirty(bool state)
        {
            lock (this)
            {
                mIsDirty = state;
                if (!mIsDirty)
                    mNeedsSaving = false;
            }
        }
        
        /// <summary>
        /// Read by SpreadScale to choose stacked or side-by-side layout; set here without the lock.
        /// </summary>
        internal bool DisplayLandscape
        {
            get { return (mDisplayLandscape); }
            set 
            {
                mDisplayLandscape = value;
            }
        }        
        internal string FilePath
        {
            get 
            { 
                return (mFileName);
            }
            set 
            {
                lock (this)
                {
                    mFileName = value;
                }
            }
        }
        /// <summary>
        /// Both branches build the system temp folder, then the "webhost" setting or a built-in
        /// host name, then a leaf folder. The leaf is FM.JobID while uploading and otherwise the
        /// document's file name without extension, so FilePath "C:\Docs\Trip.abc" ends in "\Trip".
        /// </summary>
        internal string TempPath   
        { 
            get 
            {
                string tempPath;               
                string tempDirectory;

                if (this.Uploading)
                {
                    tempDirectory = (ConfigurationSettings.AppSettings["webhost"] != null) ? (ConfigurationSettings.AppSettings["webhost"]) : ("www.photo-upload.example");
                    tempPath = string.Format("{0}{1}{2}{3}", Path.GetTempPath(), tempDirectory, Path.DirectorySeparatorChar, FM.JobID);
                }
                else
                {
                    tempDirectory = (ConfigurationSettings.AppSettings["webhost"] != null) ? (ConfigurationSettings.AppSettings["webhost"]) : ("www.photo-upload.example");
                    tempPath = string.Format("{0}{1}{2}{3}", Path.GetTempPath(), tempDirectory, Path.DirectorySeparatorChar, Path.GetFileNameWithoutExtension(FilePath));    
                }

                return(tempPath);
            }
        }

        internal int StartYear
        {
            get
            {
                return (mStartYear);
            }
            set
            {
                lock (this)
                {
                    mStartYear = value;
                }
            }
        }
        internal int StartMonth
        {
            get
            {
                return (mStartMonth);
            }
            set
            {
                lock (this)
                {
                    mStartMonth = value;
                }
            }
        }
        internal int StartWeekday
        {
            get
            {
                return (mStartWeekday);
            }
            set
            {
                lock (this)
                {
                    mStartWeekday = value;
                }
            }
        }

        internal bool CoverRequired
        { 
            get 
            { 
                return (mCoverRequired); 
            }
            set 
            { 
                lock (this)
                {
                    mCoverRequired = value; 
                }
            }
        }
       
        internal Control.ControlCollection Pages
        {
            get 
            {
                return (FM.BrowseView.ControlsList);
            }
        } 
        
        internal int LoadedPageCount
        {
            get 
            { 
                return (mLoadedPageCount); 
            }
            
            set 
            { 
                mLoadedPageCount = value; 
            }
        }
        /// <summary>
        /// For non-albums every entry in Pages is counted as a page.
        /// </summary>
        internal int PageCount
        {
            get             
            {
                // minus control page
                if (IsAlbum)
                {
                    return (Pages.Count - 1);
                }

                return (Pages.Count);
            } 
        }
        
        
        internal byte CoverLine1Encoding
        {
            get { return (mCoverLine1Encoding); }
            set 
            {
                lock (this)
                {
                    // The comparison must run before the assignment so that it sees the old value.
                    // Because IsDirty is sticky, an unchanged value never clears an already dirty
                    // document.
                    IsDirty = (mCoverLine1Encoding != value) ? true : false;
                    mCoverLine1Encoding = value;
                }
            }
        }
        internal string CoverFont
        { 
            get 
            {
                // A null or empty font is replaced by "Arial", and the default is stored back in
                // the field.
                if ((mCoverFont == null) || (mCoverFont.Length == 0))
                {
                    mCoverFont = "Arial";
                }

                return (mCoverFont);
            }

            set { mCoverFont = value; }     
        }
        internal double CoverLine1FontHeight
        { 
            get { return(mCoverLine1FontHeight); }  
            set { mCoverLine1FontHeight = value; } 
        }
      
        internal bool PaperBetweenPages
        {
            get { return (mPaperBetweenPages); }
            set 
            { 
                lock (this)
                {
                    IsDirty = (mPaperBetweenPages != value) ? true : false;
                    mPaperBetweenPages = value; 
                }
            }
        }
        internal CoverCornersIndex CoverCorners
        {
            get { return (mCoverCorners); }
            set 
            { 
                lock (this)
                {
                    IsDirty = (mCoverCorners != value) ? true : false;
                    mCoverCorners = value; 
                }
            }
        }       
        internal string CoverLine1
        {
            get { return (mCoverLine1); }
            set 
            { 
                lock (this)
                {
                    // A null value is ignored and the previous text kept; only a differing string
                    // marks the document dirty.
                    if (value != null)
                    {
                        IsDirty = (mCoverLine1 != value) ? true : false;
                        mCoverLine1 = value;
                    }
                }
            }
        }     
        internal byte CoverLine2Encoding
        {
            get { return (mCoverLine2Encoding); }
            set 
            {
                lock (this)
                {
                    IsDirty = (mCoverLine2Encoding != value) ? true : false;
                    mCoverLine2Encoding = value;
                }
            }
        }
        internal double CoverLine2FontHeight
        { 
            get { return(mCoverLine2FontHeight); }  
            set { mCoverLine2FontHeight = value; } 
        }
        internal string CoverLine2
        {
            get { return (mCoverLine2); }
            set 
            { 
                lock (this)
                {
                    if (value != null)
                    {
                        IsDirty = (mCoverLine2 != value) ? true : false;
                        mCoverLine2 = value;
                    }
                }
            }
        }     
      
        internal byte SpineLineEncoding
        {
            get { return (mSpineLineEncoding); }
            set 
            {
                lock (this)
                {
                    IsDirty = (mSpineLineEncoding != value) ? true : false;
                    mSpineLineEncoding = value;
                }
            }
        }
        internal string SpineLine
        {
            get { return (mSpineLine); }
            set 
            { 
                lock (this)
                {
                    if (value != null)
                    {
                        IsDirty = (mSpineLine != value) ? true : false;
                        mSpineLine = value;
                    }
                }
            }
        }     
        internal byte SpineEditionEncoding
        {
            get { return (mSpineEditionEncoding); }
            set 
            {
                lock (this)
                {
                    IsDirty = (mSpineEditionEncoding != value) ? true : false;
                    mSpineEditionEncoding = value;
                }
            }
        }
        internal string SpineEdition
        {
            get { return (mSpineEdition); }
            set 
            { 
                lock (this)
                {
                    if (value != null)
                    {
                        IsDirty = (mSpineEdition != value) ? true : false;
                        mSpineEdition = value;
                    }
                }
            }
        }        

        internal CoverFoilIndex CoverFoil
        {
            get { return (mCoverFoilColor); }
            set 
            {
                lock (this)
                {
                    IsDirty = (mCoverFoilColor != value) ? true : false;
                    mCoverFoilColor = value;
                }
            }
        }     
        
        /// <summary>
        /// True when the right slot shows the cover page and the left slot is hidden; depends on
        /// SpreadLeft and SpreadRight both resolving to pages.
        /// </summary>
        internal bool CoverInPosition
        {
            get 
            {
                return (SpreadRight.IsCoverPage && !SpreadLeft.Visible);
            }
        }
      
        
        /// <summary>
        /// Reverse lookup that walks the CharSets values in Enum.GetValues order (ascending
        /// underlying value) and returns the first whose CharSetName matches exactly, with a
        /// case-sensitive compare. "Windows-1252" is shared by several values and resolves to the
        /// first of those; unknown names give ANSI_CHARSET.
        /// </summary>
        byte CharSetId(string charsetName)
        {
            foreach (CharSets charset in Enum.GetValues(typeof(CharSets)))
            {
                if (CharSetName((byte) charset) == charsetName)
                    return ((byte) charset);
            }
            return ((byte) CharSets.ANSI_CHARSET);
        }

        string CharSetName(byte charset)
        {
            switch ((CharSets) charset)
            {
                case CharSets.BALTIC_CHARSET:
                    return ("Windows-1257");
                case CharSets.EASTEUROPE_CHARSET:
                    return ("Windows-1250");
                case CharSets.OEM_CHARSET:
                    return ("Windows-OEM");
                case CharSets.RUSSIAN_CHARSET:
                    return ("Windows-1251");
                case CharSets.THAI_CHARSET:
                    return ("Windows-Thai");
                case CharSets.ARABIC_CHARSET:
                    return ("Windows-1256");
                case CharSets.CHINESEBIG5_CHARSET:
                    return ("Windows-950");
                case CharSets.GB2312_CHARSET:
                    return ("Windows-936");
                case CharSets.GREEK_CHARSET:
                    return ("Windows-1253");
                case CharSets.HANGUL_CHARSET:
                    return ("Windows-949");
                case CharSets.HEBREW_CHARSET:
                    return ("Windows-1255");
                case CharSets.MAC_CHARSET:
                    return ("Windows-Mac");
                case CharSets.SHIFTJIS_CHARSET:
                    return ("Windows-932");
                case CharSets.SYMBOL_CHARSET:
                    return ("Windows-Symbol");
                case CharSets.TURKISH_CHARSET:
                    return ("Windows-1254");
                case CharSets.VIETNAMESE_CHARSET:
                    return ("Windows-Vietnamese");

                // Any value not named above falls through to the same result as ANSI, DEFAULT and
                // JOHAB.
                default:
                case CharSets.ANSI_CHARSET:
                case CharSets.DEFAULT_CHARSET:
                case CharSets.JOHAB_CHARSET:
                    return ("Windows-1252");
            }
        }
    
        string ApplicationLanguage
        {
            get
            {
                // Only the exact culture names listed map to "eu"; "en-US" and every other
                // culture, e.g. "fr-CA", give "us".
                switch (Thread.CurrentThread.CurrentUICulture.Name)
                {
                    case "en-US":
                        return ("us");
                    case "en-CA":
                    case "en-GB":
                    case "fr-FR":
                    case "nl-NL":
                    case "it-IT":
                    case "de-DE":
                    case "es-ES":
                        return ("eu");
                }

                return ("us");
            }
        }

    }
}
