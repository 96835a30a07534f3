/*
 * Shows every page of the open document side by side in a scrolling panel, keeps track of the
 * selected page, and pushes that choice into the document's left and right working pages. Pages
 * are moved in from the document by AcquirePagesFromSpread, laid out by DistributeBrowsePages and
 * refreshed by Reset, which ends by starting a low-priority thread that draws pages still flagged
 * NeedsDrawing. Bulk edits (backgrounds, borders, print options, text, layouts) walk every page
 * under a lock on the page list, recompose each one, then call Reset and ComposeSpread on the
 * document. Any code that swaps or drops pages first calls KillDrawThread, because that thread
 * reads the same page list. Dragging a page with the mouse reorders the document through a chain
 * of adjacent content swaps.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

#endregion



namespace MimeVia
{
    /// <summary>
    /// Description de frmBrowse.
    /// </summary>
	internal class frmBrowse : System.Windows.Forms.Form, System.IDisposable
    {
        //Stores selected page on Album or Left page on Card/Other
        private static Page mSelectedPage = null;

        //Stores the page that was last selected
        private static Page mPreviousSelectedPage = null;

        /// <summary>
        /// Owner form that gives access to the document, menus, views and cursor; set once in the
        /// constructor and read through FM.
        /// </summary>
        private frmMain     mFormMain;    // Windows Form Main

        // Thread that will be used to draw frames of each page
        private Thread mDrawFramesThread;

        /// <summary>
        /// Its Controls collection is the page list (ControlsList); bulk operations switch its
        /// AutoScroll off while pages change and back on afterwards.
        /// </summary>
        private System.Windows.Forms.Panel pnlBrowse;

        // Stuff for Page drag and drop
        private bool mCanDrag = false;
        /// <summary>
        /// Panel coordinates of the mouse press that armed a drag; MouseMove measures the 5-pixel
        /// drag threshold from this point and mDragY.
        /// </summary>
        private int  mDragX   = 0;
        private int  mDragY   = 0;

        /// <summary>
        /// Disposed in Dispose(bool) when it is not null; the designer code here does not assign
        /// it.
        /// </summary>
        private System.ComponentModel.Container components = null;


        #region Initialization

        ///<summary>
        /// Forms Initializer
        ///</summary>
        internal frmBrowse( frmMain main )
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Together with the two styles below, this makes the form paint into an off-screen
            // buffer from WM_PAINT only, which avoids flicker when many pages repaint.
            SetStyle( ControlStyles.DoubleBuffer,     true );
            SetStyle( ControlStyles.UserPaint,        true );
            SetStyle( ControlStyles.AllPaintingInWmPaint, true );

            mFormMain = main;
            // With no border, Height equals the designer's client height of 200, so the form ends
            // 250 pixels tall and 800 wide.
            this.SetBounds( this.Left, this.Top, this.Width, this.Height + 50 );
		}


        private void UpdateUI()
        {
        }


        ///<summary>
        /// Finalizer
        ///</summary>
        ~frmBrowse()
        {
            // The finalizer passes false, so GC.SuppressFinalize is skipped, but components and
            // the base form are still disposed.
            Dispose( false );
        }


        ///<summary>
        /// Resource Cleanup
        ///</summary>
        public new void Dispose()
        {
            // The class lists IDisposable again, so IDisposable.Dispose and a using block map to
            // this method; a call through a Form reference reaches Component.Dispose, which also
            // ends in Dispose(true).
            Dispose( true );
        }


        ///<summary>
        /// Resource Cleanup
        ///</summary>
        protected override void Dispose( bool disposing )
        {
            // Finalization is cancelled only on an explicit Dispose, because then the finalizer
            // has nothing left to do.
            if (disposing) 
                                            GC.SuppressFinalize(this);

            if ( components != null ) components.Dispose();

                                            base.Dispose( disposing );
        }

		#endregion


        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            this.pnlBrowse = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            //
            // pnlBrowse
            //
            this.pnlBrowse.AllowDrop = true;
            this.pnlBrowse.AutoScroll = true;
            this.pnlBrowse.BackColor = System.Drawing.Color.FromArgb( (System.Byte)(247), (System.Byte)(245), (System.Byte)(247));
            this.pnlBrowse.CausesValidation = false;
            this.pnlBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBrowse.DockPadding.All = 24;
            this.pnlBrowse.Location = new System.Drawing.Point(0, 0);
            this.pnlBrowse.Name = "pnlBrowse";
            this.pnlBrowse.Size = new System.Drawing.Size(800, 200);
            this.pnlBrowse.TabIndex = 6;
            this.pnlBrowse.SizeChanged += new System.EventHandler(this.pnlBrowse_SizeChanged);
            this.pnlBrowse.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlBrowse_MouseUp);
            this.pnlBrowse.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlBrowse_Paint);
            this.pnlBrowse.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnlBrowse_DragDrop);
            this.pnlBrowse.DragOver += new System.Windows.Forms.DragEventHandler(this.pnlBrowse_DragOver);
            this.pnlBrowse.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlBrowse_MouseMove);
            this.pnlBrowse.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlBrowse_MouseDown);
            //
            // frmBrowse
            //
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(800, 200);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBrowse);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBrowse";
            this.ShowInTaskbar = false;
            this.Text = "Browse";
            this.Load += new System.EventHandler(this.frmBrowse_Load);
            this.ResumeLayout(false);
        }
        #endregion


        /// <summary>
        /// Returns the appropriate resource manager
        /// 
        /// Should be called if loading a resource that should be
        /// translated in the current language
        /// </summary>
        private ResourceManager RM
        {
            // Each access builds a new ResourceManager for the "MimeVia.MimeVia" resources of this
            // assembly; GetString reads the thread's CurrentUICulture, so UpdateCulture has to run
            // first for the text to come out in the application's language.
            get{ return new ResourceManager( "MimeVia.MimeVia",
                                            System.Reflection.Assembly.GetExecutingAssembly() ); }
        }


        /// <summary>
        /// Set culture for localization
        /// </summary>
        private void UpdateCulture()
        {
            // Copies the application culture onto the calling thread; Reset, the paint handler and
            // ComposePages call this before they read localized strings.
            Thread.CurrentThread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
        }


        /// <summary>
        /// Returns parent main form
        /// </summary>
        private frmMain FM { get { return mFormMain; } }


        /// <summary>
        /// Returns page offset for layout
        /// </summary>
        internal int PageOffset { get { return 4; } }


        /// <summary>
        /// Returns first page in the book
        /// </summary>
        internal Page FirstPage
        {
            // Null when no document is open or the panel holds no pages; in an album index 0 is
            // also the cover.
            get{ return ( FM.Doc != null && ControlsList.Count > 0 ) ? ControlsList[0] as Page : null; }
        }


        /// <summary>
        /// Returns first non-cover page in the book
        /// </summary>
        internal Page FirstNonCoverPage
        {
            get
            {
                // Only albums have a cover (see CoverPage), so for any other document this is the
                // same as FirstPage.
                Page p = ( FM.Doc != null && ControlsList.Count > 0 ) ? ControlsList[0] as Page : null;
                if ( p != null && p == CoverPage )
                {
                    // In an album that holds only its cover this returns null.
                    p = ( FM.Doc != null && ControlsList.Count > 1 ) ? ControlsList[1] as Page : null;
                }
                return p;
            }
        }


        /// <summary>
        /// Returns tallest page in the album spread
        /// </summary>
        internal Page TallestPage
        {
            get
            {
                // Starts from FirstPage and keeps a page only when it is strictly taller, so a tie
                // keeps the earlier page; heights 300, 420, 420 give the second page.
                Page p = FirstPage;

                if ( FM.Doc != null )
                {
                    foreach( Page item in FM.Doc.Pages )
                    {
                        if ( item.Height > p.Height )
                        {
                            p = item;
                        }
                    }
                }

                return p;
            }
        }



        internal Page CoverPage
        {
            // Non-null only for an album with at least one page, and then it is the page at index
            // 0.
            get{ return ( FM.Doc != null && FM.Doc.IsAlbum && ControlsList.Count > 0 ) ? ControlsList[0] as Page : null; }
        }

        /// <summary>
        /// Gets or sets the page that was last selected
        /// </summary>
        internal Page PreviousSelectPage
        {
            set
            {
                // The setter locks this form, as AcquirePagesFromSpread does; the getter takes no
                // lock.
                lock( this ) mPreviousSelectedPage = value;
            }
            get
            {
                // With nothing stored yet, the getter caches the current selection, so reading it
                // can also run the lazy first-page selection in SelectPage.
                if ( mPreviousSelectedPage == null )
                {
                    mPreviousSelectedPage = SelectPage;
                }

                return mPreviousSelectedPage;
            }
        }


        /// <summary>
        /// Gets or sets the selected page
        /// </summary>
        internal Page SelectPage
        {
            // The setter goes on only when pages exist, a document is open and value is not null;
            // it then sets mSelectedPage, switches card background tabs, sets the document's
            // WorkingLeft/WorkingRight pair and marks both dirty. Invalid input falls back to
            // index 0 without touching the pair.
            set
            {
                //check whether doc is open and whether the selection is a valid page object
                if ( ControlsList.Count > 0 && FM.Doc != null && value != null )
                {
                    //same page re-selected
                    if ( value == mSelectedPage )
                    {
                        // Choosing the already selected page returns at once, skipping the spread
                        // update and the clearing of the previous page's frame selection.
                        return;
                    }
                    //selection is a valid object
                    else if ( ControlsList.Contains( value ) )
                    {
                        mSelectedPage = value;
                    }
                    //selection is a "fake" page object
                    else if ( value.PageNo > 1000 )
                    {
                        if ( ControlsList.Count > 0 )
                        {
                            // A PageNo above 1000 is mapped onto a list index by subtracting 1101,
                            // so 1101 selects index 0 and 1103 selects index 2.
                            mSelectedPage = ControlsList[ value.PageNo - 1101 ] as Page;
                        }
                        else
                        {
                            return;
                        }
                    }
                    //page select is invalid for some reason
                    else
                    {
                        //force focus to page 1
                        if ( Visible )
                        {
                            // While the form is visible, an unknown page only moves focus to page
                            // 1 and returns with the selection unchanged; while hidden, the first
                            // page is selected and the spread is updated as usual.
                            FirstPage.Focus();
                            return;
                        }
                        //if browse is not active right now, simply select first page
                        else
                        {
                            mSelectedPage = FirstPage;
                        }
                    }

                    // For cards, when SelectSpecialBackgrounds(false) returns false and the
                    // backgrounds view is showing, the explorer tab is brought forward instead.
                    if ( FM.Doc.IsCard )
                    {
                        if ( !FM.BackgroundsView.SelectSpecialBackgrounds( false ) )
                        {
                            if ( FM.BackgroundsView.Visible )
                            {
                                FM.SelectExplorerTab();
                            }
                        }
                    }

                    //control the document positions
                    int n = mSelectedPage.PageNo;
                    //if album always have both pages dirty
                    if ( FM.Doc.IsAlbum )
                    {
                        // Album pairing: an odd PageNo goes on the left with the next control on
                        // the right, an even PageNo goes on the right with the previous control on
                        // the left, and the cover at index 0 sits alone on the right.
                        if ( ( n & 1 ) > 0 )
                        {    
                            //is the cover?
                            if( ControlsList.IndexOf( mSelectedPage ) == 0 )
                            {
                                // The cover has no facing page, so the left slot is emptied.
                                FM.Doc.WorkingLeft = null;
                                FM.Doc.WorkingRight = mSelectedPage;
                                FM.Doc.WorkingRight.ForceDirty( true );
                            }
                            else
                            {
                                FM.Doc.WorkingLeft = mSelectedPage;
                                FM.Doc.WorkingLeft.ForceDirty( true );

                                // When there is no later page (n at or past Count) the right slot
                                // wraps to index 0; with 5 pages, selecting PageNo 5 pairs it with
                                // the cover.
                                if ( n < ControlsList.Count )
                                {
                                    FM.Doc.WorkingRight = ControlsList[ ControlsList.IndexOf( mSelectedPage ) +1 ] as Page;
                                    FM.Doc.WorkingRight.ForceDirty( true );
                                }
                                else
                                {
                                    FM.Doc.WorkingRight = ControlsList[ 0 ] as Page;
                                    FM.Doc.WorkingRight.ForceDirty( true );
                                }
                            }
                        }
                        else
                        {
                            // Even pages never sit at index 0 here, so the previous control is
                            // always the left partner.
                            FM.Doc.WorkingLeft = ControlsList[ ControlsList.IndexOf( mSelectedPage ) -1 ] as Page;
                            FM.Doc.WorkingRight = mSelectedPage;
                            FM.Doc.WorkingLeft.ForceDirty( true );
                            FM.Doc.WorkingRight.ForceDirty( true );
                        }
                    }
                    //the cards
                    else if ( FM.Doc.IsFoldedCard )
                    {
                        /* O O | O O
                         * O O | O O
                         */
                        if ( ( n & 1 ) > 0 )
                        {    
                            //cover page?
                            if ( ControlsList.IndexOf( mSelectedPage ) == 0 )
                            {
                                // A folded card's first page also stands alone on the right.
                                FM.Doc.WorkingLeft = null;
                                FM.Doc.WorkingRight = mSelectedPage;
                                FM.Doc.WorkingRight.ForceDirty( true );
                            }
                            else
                            {
                                // On a folded card an odd non-cover page goes on the right and its
                                // predecessor on the left; when n is at or past Count, index 0 is
                                // used as the left page instead.
                                FM.Doc.WorkingRight = mSelectedPage;
                                FM.Doc.WorkingRight.ForceDirty( true );

                                if ( n < ControlsList.Count )
                                {
                                    FM.Doc.WorkingLeft = ControlsList[ ControlsList.IndexOf( mSelectedPage ) -1 ] as Page;
                                    FM.Doc.WorkingLeft.ForceDirty( true );
                                }
                                else
                                {
                                    FM.Doc.WorkingLeft = ControlsList[ 0 ] as Page;
                                    FM.Doc.WorkingLeft.ForceDirty( true );
                                }
                            }
                        }
                        else
                        {
                            // An even page on a folded card goes on the left; its right partner is
                            // the next control, or null when it is the last page.
                            if( n < ControlsList.Count )
                            {
                                FM.Doc.WorkingRight = ControlsList[ ControlsList.IndexOf( mSelectedPage ) +1 ] as Page;
                                FM.Doc.WorkingRight.ForceDirty( true );
                            }
                            else
                            {
                                FM.Doc.WorkingRight = null;
                            }

                            FM.Doc.WorkingLeft = mSelectedPage;
                            FM.Doc.WorkingLeft.ForceDirty( true );
                        }
                    }
                    //if current number odd, /* O O | next will be on the right */
                    else if ( ( n & 1 ) > 0 )
                    {    
                        //This page goes on the left
                        FM.Doc.WorkingLeft = mSelectedPage;
                        // Other documents: an odd page goes on the left; with 6 pages, PageNo 5
                        // pairs with PageNo 6, while with 7 pages PageNo 7 leaves the right slot
                        // null.
                        FM.Doc.WorkingLeft.ForceDirty( true );

                        //There is a next page?
                        if ( n < ControlsList.Count )
                        {
                            FM.Doc.WorkingRight = ControlsList[ ControlsList.IndexOf( mSelectedPage ) +1 ] as Page;
                            FM.Doc.WorkingRight.ForceDirty( true );
                        }
                        else
                        {
                            FM.Doc.WorkingRight = null;
                        }
                    }
                    else
                    {
                        /* O O | O N */
                        //There is a prev page then update it
                        if ( n > 1 ) 
                        {
                            // Only pages after the first have a left partner; PageNo 2 in a plain
                            // document pairs with the control before it.
                            FM.Doc.WorkingLeft = ControlsList[ ControlsList.IndexOf( mSelectedPage ) -1 ] as Page;
                            FM.Doc.WorkingLeft.ForceDirty( true );
                        }

                        FM.Doc.WorkingRight = mSelectedPage;
                        FM.Doc.WorkingRight.ForceDirty( true );
                    }

                    if ( ControlsList.Count == 2 )
                    {
                        // With exactly two pages the whole document view is also invalidated.
                        FM.Doc.Invalidate();
                    }
                }
                else if ( ControlsList.Count > 0 )
                {
                    // Reached when no document is open or value is null: the first page is stored
                    // without setting working pages.
                    mSelectedPage = ControlsList[ 0 ] as Page;
                }

                // Every setter path that gets here clears the frame selection on the previous page
                // and repaints it at once.
                if ( PreviousSelectPage != null )
                {
                    PreviousSelectPage.SelectedFrameIndex = -1;
                    PreviousSelectPage.Update();
                }
            }
            get
            {
                // The first read with no selection goes through the setter, so the working pages
                // are set up as a side effect before the page is returned.
                if ( ControlsList.Count > 0 && mSelectedPage == null )
                {
                    SelectPage = FirstPage;
                    return mSelectedPage.GetAsBrowsePage();
                }
                else if ( ControlsList.Count > 0 )
                {
                    return mSelectedPage.GetAsBrowsePage();
                }

                // Null only when the panel holds no pages.
                return null;
            }
        }


        /// <summary>
        /// Returns pageslist
        /// </summary>
        internal Control.ControlCollection ControlsList
        {
            // The pages are the panel's child controls; every cast and foreach in this form treats
            // each child as a Page.
            get { return pnlBrowse.Controls; }
        }


        /// <summary>
        /// Resets the browse view when the form loads
        /// </summary>
        private void frmBrowse_Load(object sender, EventArgs e)
        {
            // Loading the form runs a full Reset so the pages are refreshed and the background
            // draw thread starts.
            Reset();
        }


        /// <summary>
        /// Acquires pages from the spread
        /// </summary>
        internal void AcquirePagesFromSpread()
        {
            // Locks this form, the same lock the PreviousSelectPage setter takes.
            lock( this )
            {
                SuspendLayout();

                // the draw thread walks the pages that are dropped here
                KillDrawThread();
                // The draw thread is stopped before the list is emptied so it does not index into
                // a list that is shrinking.
                ControlsList.Clear();

                // Blocks until a full collection and all queued finalizers have run before the
                // pages are moved in.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // Transfer pages from Spread to BrowseView
                while( FM.Doc.ControlsList.Count > 0 ) 
                {
                    // The loop always takes index 0 and ends only because each Add moves the page
                    // out of the document's list, so pages keep their order.
                    ControlsList.Add( FM.Doc.ControlsList[0] );
                }

                ResumeLayout( false );

                //Handle doc page count change
                if ( (int)FM.Doc.NewDocID > 0 )
                {
                    // NewDocID above zero marks a pending document type. If it differs from DocID,
                    // the 20-page IDs show the page-count message and add pages, and the 40/60/80
                    // IDs only switch the ID; any other DocID leaves NewDocID set. If it equals
                    // DocID, the message-and-add path runs.
                    if( FM.Doc.DocID != FM.Doc.NewDocID )
                    {
                        switch ( FM.Doc.DocID )
                        {
                            case DocIDIndex.DS20:
                            case DocIDIndex.DM20:
                            case DocIDIndex.DL20:
                                // The count is taken before DocID changes, because AddXtraPages
                                // uses it as the number of pages already present.
                                int oldcount = ControlsList.Count;
                                MessageBox.Show( RM.GetString( "notcorrectpagecount" ) );
                                FM.Doc.DocID = FM.Doc.NewDocID;
                                AddXtraPages( oldcount );
                                FM.Doc.NewDocID = 0;
                                break;
                            case DocIDIndex.DS40:
                            case DocIDIndex.DS60:
                            case DocIDIndex.DS80:
                            case DocIDIndex.DM40:
                            case DocIDIndex.DM60:
                            case DocIDIndex.DM80:
                            case DocIDIndex.DL40:
                            case DocIDIndex.DL60:
                            case DocIDIndex.DL80:
                                // Only the ID changes here; no pages are added or removed.
                                FM.Doc.DocID = FM.Doc.NewDocID;
                                FM.Doc.NewDocID = 0;
                                break;
                        }
                    }
                    else
                    {
                        // Same sequence as the 20-page branch: remember the count, warn, adopt the
                        // new ID, add pages, clear the pending ID.
                        int oldcount = ControlsList.Count;
                        MessageBox.Show( RM.GetString( "notcorrectpagecount" ) );
                        FM.Doc.DocID = FM.Doc.NewDocID;
                        AddXtraPages( oldcount );
                        FM.Doc.NewDocID = 0;
                    }
                }

                // Every page, old or newly added, is placed in one row once the list is final.
                DistributeBrowsePages();
            }
        }


        /// <summary>
        /// Adds XtraPages from spread to browse
        /// </summary>
        internal void AddXtraPages( int oldpagecount )
        {
            // Layout stays suspended while new pages are added, and ResumeLayout at the end runs a
            // single layout pass.
            SuspendLayout();

            // Finds the definition of the current document type in FM.DocumentsXML by its name
            // attribute, using DocID's enum name.
            string path = string.Format( "//document[@name='{0}']", FM.Doc.DocID.ToString() );
            XmlNode node = FM.DocumentsXML.DocumentElement.SelectSingleNode( path );
            if ( node != null )
            {
                // The pagecount attribute only sets the progress range; with 40 defined and 20
                // present, the bar runs 20 steps.
                int newpagecount = XmlConvert.ToInt32( node.Attributes[ "pagecount" ].Value );
                using( frmProgressBar form = new frmProgressBar( 0, newpagecount-oldpagecount, 1, RM.GetString( "loading" ) + "..." ) )
                {
                    int c = 0;
                    foreach ( XmlNode item in node.ChildNodes )
                    {
                        Page p;
	
                        switch ( item.Name )
                        {
                            case "layout":
                                break;
                            case "page":
                                // Page nodes are counted in c and only those at positions at or
                                // beyond the present count make a page. From 20 pages: c 0..19 are
                                // skipped, c 20 makes PageNo 21, and oldpagecount rises with c, so
                                // each later node makes the next page up to PageNo 40.
                                if ( c >= oldpagecount )
                                {
                                    p = new Page( FM );
                                    if ( p != null )
                                    {
                                        p.Hide();
                                        p.LayoutID = XmlConvert.ToInt32( item.Attributes[ "layout" ].Value );
                                        // Pre-increment numbers the new page one past the current
                                        // count and advances the count in the same step.
                                        p.PageNo = ++oldpagecount;
                                        p.Reset();
                                        p.NeedsComposing = true;
                                        ControlsList.Add( p );
                                        form.Next();
                                    }
                                }

                                c++;
                                break;
                        }
                    }
                }
            }

            // Becomes the number of pages after adding; when no matching node exists it stays the
            // count passed in.
            FM.Doc.LoadedPageCount = oldpagecount;
            // The reference is cleared whether or not a node was found.
            FM.DocumentsXML = null;

            ResumeLayout();
        }


        /// <summary>
        /// Removes pages beyond the new page count from browse
        /// </summary>
        internal void RemovePages( int newpagecount )
        {
            // CoverPage is non-null only for albums with pages, so this method expects an album to
            // be open.
            CoverPage.UpdatePageGotFocus();
            
            //Saves any changes made to the pictures
            if ( FM.Doc != null ) FM.Doc.ComposeSpread();

            pnlBrowse.AutoScroll = false;
            SuspendLayout();

            // Pages are removed from the last index down to newpagecount, which keeps lower
            // indices steady while the list shrinks; 40 pages cut to 20 removes indices 39 to 20,
            // and the progress range is 19.
            int n = ControlsList.Count - 1;
            using( frmProgressBar form = new frmProgressBar( 0, n-newpagecount, 1, string.Empty  ) )
            {
                for ( ; n >= newpagecount; n-- )
                {
                    Page p = ControlsList[n] as Page;
                    p.Hide();
                    p.Reset();
                    // Disposing a control also takes it out of its parent's Controls, which is how
                    // each page leaves the panel.
                    p.Dispose();
                    form.Next();
                }
            }

            // The document's loaded count is set to the requested value, not recounted from the
            // list.
            FM.Doc.LoadedPageCount = newpagecount;

            ResumeLayout();
            pnlBrowse.AutoScroll = true;
        }


        /// <summary>
        /// Distribute pages for browse layout
        /// </summary>
        internal void DistributeBrowsePages()
        {
            // AutoScroll is off while locations are set, so the panel does not recompute scroll
            // bars after every move.
            pnlBrowse.AutoScroll = false;

            // Pages go in one row, each PageOffset*2 pixels after the previous one: with widths of
            // 100, the left edges fall at 4, 112 and 220, all with top 4.
            int offset = PageOffset;
            int left = offset;
            int top  = offset;

            foreach ( Page p in ControlsList )
            {
                p.Location = new Point( left, top );
                p.Show();
                left += p.Width + offset*2;
            }

            pnlBrowse.AutoScroll = true;
        }


        /// <summary>
        /// Gets a graphics object for the browse panel
        /// </summary>
        internal Graphics BrowseGraphics
        {
            // Each read creates a new Graphics on the panel's window; the caller owns it and has
            // to dispose it.
            get{ return Graphics.FromHwnd( pnlBrowse.Handle ); }
        }


        /// <summary>
        /// Update's pages on browse view
        /// </summary>
        internal bool Reset()
        {
            // The result is true only if every page has the same width and height and the number
            // of pages visited equals FM.Doc.LoadedPageCount.
            bool allsame = true;
            int count = 0;

            FM.Cursor = Cursors.WaitCursor;

            // Disable object-related menus
            FM.DisableMenus();
            FM.UpdateStatusBar();
            FM.UpdateToolbar();
            UpdateCulture();
            // Lets the message loop run so the wait cursor and disabled menus appear before the
            // long loop starts.
            Application.DoEvents();

            // Eliminates flashing effect
            if ( FM.Loaded && FM.Doc != null && pnlBrowse.Visible )
            {
                // When the panel is visible, pages are refreshed under a lock, with a progress bar
                // and with the main form's fields disabled. When hidden, the lighter branch below
                // runs instead.
                pnlBrowse.AutoScroll = false;
                int pagewidth  = 0;
                int pageheight = 0;

                // Disable all fields
                FM.DisableAll();

                lock( ControlsList )
                {
                    using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count, 1, RM.GetString( "finalizing" ) + "..." ) )
                    {
                        foreach ( Page p in ControlsList )
                        {
                            count++;

                            // The first page sets the reference width; any later page with a
                            // different width makes the result false. Height is checked the same
                            // way.
                            if ( pagewidth == 0 )
                            {
                                pagewidth = p.Width;
                            }
                            else if ( pagewidth != p.Width )
                            {
                                allsame = false;
                            }

                            if ( pageheight == 0 )
                            {
                                pageheight = p.Height;
                            }
                            else if ( pageheight != p.Height )
                            {
                                allsame = false;
                            }

                            p.SelectedFrameIndexNoUpdate = -1;
                            // A page is redrawn now unless it has only a proxy background; such
                            // pages are marked NeedsDrawing and left for the draw thread started
                            // at the end.
                            if ( p.BackgroundProxyImage == null || p.BackgroundImage != null )
                            {
                                p.Refresh();
                            }
                            else
                            {
                                p.NeedsDrawing = true;
                            }

                            // The cover is always recomposed; if the next test also matches, it is
                            // composed a second time.
                            if ( p == CoverPage )
                            {
                                p.ComposePictureBoxes();
                            }

                            // In the visible branch, frames with missing files also force a
                            // recompose; the hidden branch below does not check them.
                            if ( FM.Doc.IsV30Document || p.NeedsComposing || p.HasMissingFileFrame )
                            {
                                p.ComposePictureBoxes();
                            }

                            form.Next();
                        }
                    }

                    FM.UpdateStatusBar();
                }

                // For example 18 pages in the list against a LoadedPageCount of 20 also makes the
                // result false.
                if ( count != FM.Doc.LoadedPageCount )
                {
                    allsame = false;
                }

                pnlBrowse.AutoScroll = true;
                pnlBrowse.Refresh();

                // Re-enable fields
                FM.EnableAll();

                // Focus moves to the selected page; reading SelectPage selects the first page if
                // nothing was selected.
                if ( SelectPage != null ) SelectPage.Focus();
            }
            else if ( FM.Loaded && FM.Doc != null )
            {
                // Hidden branch: the same per-page refresh rules, but with no lock, no progress
                // form, no size check and no missing-file check.
                foreach ( Page p in ControlsList )
                {
                    p.SelectedFrameIndexNoUpdate = -1;
                    if ( p.BackgroundProxyImage == null || p.BackgroundImage != null )
                    {
                        p.Refresh();
                    }
                    else
                    {
                        p.NeedsDrawing = true;
                    }

                    if ( p == CoverPage )
                    {
                        p.ComposePictureBoxes();
                    }

                    if ( FM.Doc.IsV30Document || p.NeedsComposing )
                    {
                        p.ComposePictureBoxes();
                    }
                }

                FM.UpdateStatusBar();
            }

            //Enable menus again
            FM.EnableMenus();
            FM.UpdateToolbar();

            // Flushes pending messages after the menus and toolbar are re-enabled, before the draw
            // thread starts.
            Application.DoEvents();

            //Starts thinking thread for only 4.0 pages
            if ( FM.Loaded && FM.Doc != null && !FM.Doc.IsV30Document ) ThreadComposePages();

            // The cursor is restored whichever branch ran.
            FM.Cursor = Cursors.Default;

            return allsame;
        }


        ///<summary>
        /// Container size changed
        ///</summary>
        private void pnlBrowse_SizeChanged(object sender, EventArgs e)
        {
            // A resize repaints the panel and, through its Paint handler, every page.
            pnlBrowse.Refresh();
        }


        ///<summary>
        /// Paint method handler for the browse form
        ///</summary>
        private void pnlBrowse_Paint( object sender, PaintEventArgs e )
        {
            // Painting is skipped while the form is being disposed.
            if ( !this.Disposing )
            {
                UpdateCulture();

                lock( ControlsList )
                {
                    foreach ( Page p in ControlsList )
                    {
                        // Control.Update paints any invalid area of each page right away instead
                        // of waiting for later paint messages.
                        p.Update();
                    }
                }

                // The other toolbar is repainted after the pages, on every panel paint.
                FM.OtherToolBar.Refresh();
            }
        }


        /// <summary>
        /// Gets amount of free space in an album for placing pictures
        /// </summary>
        internal int PictureSpaceInAlbum
        {
            get
            {
                // Counts picture frames that are editable and have a positive width and height,
                // across every page; frames of zero size are ignored.
                int c = 0;
                lock ( ControlsList )
                {
                    foreach ( Page p in ControlsList )
                    {
                        //Check for pictures
                        lock( p.Frames )
                        {
                            foreach( Frame f in p.Frames )
                            {
                                //If there are pictures on the page
                                if ( f.FrameRect.Width > 0 &&
                                     f.FrameRect.Height > 0 )
                                {
                                    if ( f.IsPicture && f.Editable )
                                        c++;
                                }
                            }
                        }
                    }
                }

                return c;
            }
        }


        /// <summary>
        /// Replaces background on all pages
        /// </summary>
        internal void ReplaceAllBackgrounds( BackgroundItem item )
        {
            // One progress step per page, including pages that are skipped.
            using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count, 1, RM.GetString( "replacingbackgrounds" ) + "..." ) )
            {
                lock ( ControlsList )
                {
                    //Save background special index
                    int specialbgindex = SelectPage.SpecialBackgroundID;

                    foreach ( Page p in ControlsList )
                    {
                        // The selected page's SpecialBackgroundID is read before any page changes
                        // and written back to every page whose background is replaced.
                        if ( p.AllowsBackgroundChange )
                        {
                            //Show progress
                            p.Visible = false;

                            //Replace background
                            p.ReplaceBackground( item );

                            //Recompose
                            p.ComposePictureBoxes();

                            //restore index
                            p.SpecialBackgroundID = specialbgindex;

                            //Show progress
                            p.Visible = true;
                            p.Refresh();
                        }

                        form.Next();
                    }

                    if( FM.Doc != null ) FM.Doc.ComposeSpread();
                }
            }
        }


        /// <summary>
        /// Replaces background on all pages
        /// </summary>
        internal void ReplaceAllBackgroundColors( int start, int color )
        {
            using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count, 1, RM.GetString( "replacingbackgrounds" ) + "..." ) )
            {
                lock ( ControlsList )
                {
                    foreach ( Page p in ControlsList )
                    {
                        if ( p.AllowsBackgroundChange )
                        {
                            // Pages numbered at or below start, or numbered exactly start+1100,
                            // keep their background; with start 1, PageNo 1 and 1101 are skipped.
                            if ( p.PageNo <= start || p.PageNo == start+1100 ) continue;

                            //Show progress
                            p.Visible = false;

                            //Replace background
                            p.BackgroundProxyString = "";
                            // The proxy string is cleared before the color is set, and
                            // UpdateBackground then rebuilds the background from that color.
                            p.BackgroundColor = color;
                            p.UpdateBackground();

                            //Recompose
                            p.ComposePictureBoxes();

                            //Show progress
                            p.Visible = true;
                            p.Refresh();
                        }        

                        form.Next();
                    }

                    if( FM.Doc != null ) FM.Doc.ComposeSpread();
                }
            }
        }


        /// <summary>
        /// Removes background from all pages
        /// </summary>
        internal void RemoveAllBackgrounds()
        {
            using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count, 1, RM.GetString( "replacingbackgrounds" ) + "..." ) )
            {
                lock ( ControlsList )
                {
                    foreach ( Page p in ControlsList )
                    {
                        if ( p.AllowsBackgroundRemove )
                        {
                            //Show progress
                            p.Visible = false;

                            //Remove background
                            lock( p )
                            {
                                // The page is made editable only for the duration of
                                // RemoveBackground and then put back to its old state, under a
                                // lock on the page.
                                bool oldval = p.Editable;
                                p.Editable = true;
                                p.RemoveBackground();
                                p.Editable = oldval;
                            }
                            p.UpdateBackground();

                            //Recompose
                            p.ComposePictureBoxes();

                            //Show progress
                            p.Visible = true;
                            p.RefreshPage();
                        }

                        form.Next();
                    }

                    if( FM.Doc != null ) FM.Doc.ComposeSpread();
                }
            }
        }


        /// <summary>
        /// Updates borders of all pages
        /// </summary>
        internal void UpdateAllBorders( bool show, Frame src )
        {
            // The range is the page count plus 2: one step per page, one after Reset and one after
            // ComposeSpread.
            using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count+2, 1, RM.GetString( "pleasewait" ) + "..." ) )
            {
                lock ( ControlsList )
                {
                    foreach ( Page p in ControlsList )
                    {
                        //Show progress
                        p.Visible = false;

                        lock( p.Frames )
                        {
                            bool old_editable;
                            foreach ( Frame f in p.Frames )
                            {
                                // Full-page frames and calendar squares keep their borders; every
                                // other frame gets the show flag from the argument and width,
                                // color and edge from src.
                                if ( !f.IsFullPageFrame && f.GroupType != Frame.GroupTypeIndex.CalendarSquare )
                                {
                                    // Editable is forced true while the properties are set and
                                    // restored afterwards, so locked frames are changed too.
                                    old_editable = f.Editable;
                                    f.Editable = true;
                                    f.ShowPictureBorder = show;
                                    f.PictureBorderWidth = src.PictureBorderWidth;
                                    f.PictureBorderColor = src.PictureBorderColor;
                                    f.ShowPictureEdge = src.ShowPictureEdge;
                                    f.Editable = old_editable;
                                }
                            }
                        }

                        //Recompose
                        p.ComposePictureBoxes();

                        //Show progress
                        p.Visible = true;
                        p.Refresh();

                        //Progress form
                        form.Next();
                    }
                }

                //refresh smaller pages
                FM.BrowseView.Reset();
                // Each of the last two stages advances the bar once, which uses up the two extra
                // steps.
                form.Next();

                //refresh home view
                FM.Doc.ComposeSpread();
                form.Next();
            }
        }


        /// <summary>
        /// Updates advanced print options of all pages
        /// </summary>
        internal void UpdateAllAdvancedPrintOptions( Frame src )
        {
            // Unlike the border update, no frame is skipped: every frame on every page takes the
            // resolution, subsampling, intent, JPEG quality and enhance settings from src.
            using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count+2, 1, RM.GetString( "pleasewait" ) + "..." ) )
            {
                lock ( ControlsList )
                {
                    foreach ( Page p in ControlsList )
                    {
                        //Show progress
                        p.Visible = false;

                        lock( p.Frames )
                        {
                            bool old_editable;
                            foreach ( Frame f in p.Frames )
                            {
                                //Change image options on all frames
                                    old_editable = f.Editable;
                                    f.Editable = true;
                                    f.ImageResolution = src.ImageResolution;
                                    f.SubsampleRate = src.SubsampleRate;
                                    f.RenderingIntent = src.RenderingIntent;
                                    f.JPEGQuality = src.JPEGQuality;
                                    f.EnhanceImage = src.EnhanceImage;
                                    f.Editable = old_editable;
                            }
                        }

                        //Recompose
                        p.ComposePictureBoxes();

                        //Show progress
                        p.Visible = true;
                        p.Refresh();

                        //Progress form
                        form.Next();
                    }
                }

                //refresh smaller pages
                FM.BrowseView.Reset();
                form.Next();

                //refresh home view
                FM.Doc.ComposeSpread();
                form.Next();
            }
        }


        /// <summary>
        /// Updates text setting of all pages
        /// </summary>
        internal void UpdateAllTextSettings( Frame src )
        {
            // Only editable text frames without source text take the style from src.
            using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count+2, 1, RM.GetString( "pleasewait" ) + "..." ) )
            {
                lock ( ControlsList )
                {
                    bool docompose;
                    foreach ( Page p in ControlsList )
                    {
                        // Tracks per page whether any frame changed, so untouched pages are not
                        // recomposed.
                        docompose = false;
                        //Show progress
                        p.Visible = false;

                        lock( p.Frames )
                        {
                            foreach ( Frame f in p.Frames )
                            {
                                //Change text options on all frames
                                if ( f.Editable && f.IsText && !f.HasSourceText )
                                {
                                    docompose = true;
                                    f.TextFont            = src.TextFont;
                                    f.TextSize            = src.TextSize;
                                    f.TextColor           = src.TextColor;
                                    f.TextBackgroundColor = src.TextBackgroundColor;
                                    f.TextBold            = src.TextBold;
                                    f.TextItalic          = src.TextItalic;
                                    f.HAlign              = src.HAlign;
                                }
                            }
                        }

                        //Recompose
                        if ( docompose )   p.ComposePictureBoxes();

                        //Show progress
                        p.Visible = true;
                        p.Refresh();

                        //Progress form
                        form.Next();
                    }
                }

                //refresh smaller pages
                FM.BrowseView.Reset();
                form.Next();

                //refresh home view
                FM.Doc.ComposeSpread();
                form.Next();
            }
        }


        /// <summary>
        /// Updates layout of all pages
        /// </summary>
        internal void UpdateAllLayouts( int newlayoutid )
        {
            using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count+2, 1, RM.GetString( "pleasewait" ) + "..." ) )
            {

                lock ( ControlsList )
                {
                    // The progress form is kept out of the top-most layer until the first new
                    // layout has been placed, then made top-most for the rest.
                    form.TopMost = false;
                    foreach ( Page p in ControlsList )
                    {
                        // Pages that do not allow a layout change are left alone but still count
                        // one progress step.
                        if ( p.AllowsLayoutChange )
                        {
                            //Show progress
                            p.Visible = false;

                            //Place new layout
                            p.PlaceALayout( newlayoutid );

                            //Show progress
                            p.Visible = true;

                            form.TopMost = true;
                        }

                        form.Next();
                    }
                }

                // For cards, the backgrounds tab is shown when SelectSpecialBackgrounds(true)
                // reports true, otherwise the explorer tab.
                if ( FM.Doc.IsCard )
                {
                    if ( FM.BackgroundsView.SelectSpecialBackgrounds( true ) )
                    {
                        FM.SelectBackgroundsTab();
                    }
                    else
                    {
                        FM.SelectExplorerTab();
                    }
                }

                //refresh pages
                FM.BrowseView.Reset();
                form.Next();
                // After Reset, the first frame of the selected page is selected; reading
                // SelectPage picks page 1 if nothing is selected.
                SelectPage.SelectedFrameIndex = 0;

                form.Next();

                //refresh home view
                FM.Doc.ComposeSpread();
            }
        }

        #region Drag and Drop


        /// <summary>
        /// Mouse down
        /// </summary>
        private void pnlBrowse_MouseDown(object sender, MouseEventArgs e)
        {
            //Initialize for drag
            mCanDrag = false;

            // Every press first disarms dragging; only a left click that lands in the middle third
            // of the selected page arms it again.
            switch ( e.Button )
            {
                case MouseButtons.Left:
                    Point pt = new Point( e.X, e.Y );
                    Point cpt = pt;

                    foreach( Page p in ControlsList )
                    {
                        // Only X is tested, in panel coordinates: a page at X 100 with width 90 is
                        // hit for 130 < X < 160, and the first page hit wins.
                        if ( cpt.X > p.Location.X + p.Size.Width/3 && cpt.X < p.Location.X+p.Size.Width-p.Size.Width/3 )
                        {
                            // The current selection is saved as the previous page before the
                            // clicked page takes focus.
                            PreviousSelectPage = SelectPage;

                            p.UpdatePageGotFocus();

                            // The document view is recomposed as soon as the clicked page takes
                            // focus.
                            FM.Doc.ComposeSpread();
                            //Select first frame
                            if ( SelectPage != null && SelectPage.SelectedFrame != null &&
                                SelectPage.SelectedFrame.Parent != SelectPage )
                            {
                                // If the selected frame belongs to another page, the new page's
                                // first frame is selected instead.
                                SelectPage.SelectedFrameIndex = 0;
                            }
                            //Select first frame on cover
                            if ( SelectPage != null && SelectPage.SelectedFrame == null &&
                                 FM.Doc.IsAlbum && SelectPage != CoverPage )
                            {
                                SelectPage.SelectedFrameIndex = 0;
                            }
                            break;
                        }
                    }

                    // The drag test uses the selection after the click, so a click on a page's
                    // outer thirds still selects nothing new and cannot start a drag.
                    Page selectpage = SelectPage;
                    if( selectpage != null && cpt.X > selectpage.Location.X+selectpage.Size.Width/3 && cpt.X < selectpage.Location.X+selectpage.Size.Width-selectpage.Size.Width/3 )
                    {
                        mDragX = e.X;
                        mDragY = e.Y;
                        // The start point is stored so MouseMove can apply the 5-pixel threshold.
                        mCanDrag = true;
                    }

                break;

                case MouseButtons.Right:
                break;
            }
        }


        /// <summary>
        /// Mouse Up
        /// </summary>
        private void pnlBrowse_MouseUp(object sender, MouseEventArgs e)
        {
            switch ( e.Button )
            {
                case MouseButtons.Left:
                    Point pt  = new Point( e.X, e.Y );
                    Point cpt = pt;
                break;

                case MouseButtons.Right:
                break;
            }
        }


        /// <summary>
        /// Mouse move
        /// </summary>
        private void pnlBrowse_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only on a single left-button move in an album, not on the cover, and
            // only after MouseDown armed it.
            if ( e.Button == MouseButtons.Left && e.Clicks < 2 && FM.Doc != null && FM.Doc.IsAlbum && SelectPage != CoverPage && mCanDrag )
            {                
                //minimum drag distance is 5 pixels
                if ( Math.Abs( e.X-mDragX ) > 5 || Math.Abs( e.Y-mDragY ) > 5 )
                {
                    mCanDrag = false;

                    //get last clicked page for drag
                    Page src  = SelectPage;
                    // The selected frame is remembered because the drag can change the selection
                    // through DragOver.
                    Frame selectedFrame = src.SelectedFrame;
                    // Wait for return, if failed, it still has focus
                    if ( DoDragDrop( src, DragDropEffects.Move ) == DragDropEffects.None &&
                        src.SelectedFrame != selectedFrame )
                    {
                        // DoDragDrop blocks until the drag ends; if nothing was dropped and the
                        // frame selection moved, the old frame is selected again.
                        src.SelectedFrameIndex = src.Frames.IndexOf( selectedFrame );
                    }
                }
            }
        }


        /// <summary>
        /// Item is in drag
        /// </summary>
        private void pnlBrowse_DragOver(object sender, DragEventArgs e) 
        {
            // Only drags that carry a Page are handled; any other data keeps the default effect.
            if ( e.Data.GetDataPresent( typeof( Page ) ) )
            {
                Point pt = new Point( e.X, e.Y );
                // Drag events report screen coordinates, so they are converted to panel
                // coordinates before the hit test.
                Point cpt = pnlBrowse.PointToClient( pt );

                foreach( Page p in ControlsList )
                {
                    // The hit area runs from PageOffset pixels left of a page to its right edge,
                    // so the gap before a page counts as that page.
                    if ( cpt.X > p.Location.X-PageOffset && cpt.X < p.Location.X + p.Size.Width )
                    {
                        if ( p != SelectPage )
                        {
                            PreviousSelectPage = SelectPage;

                            p.UpdatePageGotFocus();

                            //Select first frame
                            if ( SelectPage != null && SelectPage.SelectedFrame != null &&
                                 SelectPage.SelectedFrame.Parent != SelectPage )
                            {
                                SelectPage.SelectedFrameIndex = 0;
                            }   
                            //Select first frame on cover
                            if ( SelectPage.SelectedFrame == null )
                            {
                                SelectPage.SelectedFrameIndex = 0;
                            }
                        }

                        break;
                    }
                }

                //can't drag to cover
                bool candrag = false;
                // The cursor shows Move everywhere except over the cover.
                if ( SelectPage != CoverPage ) candrag = true;
                e.Effect = candrag ? DragDropEffects.Move : DragDropEffects.None;
            }
        }


        /// <summary>
        /// Item is dropped
        /// </summary>
        private void pnlBrowse_DragDrop( object sender, DragEventArgs e)
        {
            if ( e.Data.GetDataPresent( typeof( Page ) ) ) 
            {
                // The dragged page is the SelectPage read when the drag started.
                Page frompage = e.Data.GetData( typeof( Page ) ) as Page;

                if ( frompage != SelectPage )
                {
                    //source page
                    int frompageindex = frompage.PageNo;
                    // PageNo values above 1000 are brought back to normal numbering by subtracting
                    // 1100, so 1105 becomes 5.
                    if ( frompageindex > 1000 ) frompageindex -= 1100;

                    //dest page
                    Page topage = SelectPage;
                    int topageindex = topage.PageNo;
                    if ( topageindex > 1000 ) topageindex -= 1100;

                    Point pt  = new Point( e.X, e.Y );
                    Point cpt = pnlBrowse.PointToClient( pt );

                    //landed on first half of page?
                    if ( cpt.X < topage.Location.X+topage.Size.Width/2 )
                    {
                        // A drop on the left half targets the position before the page, never
                        // lower than the cover's PageNo; dropping on the left half of PageNo 5
                        // gives 4.
                        topageindex = topage.PageNo-1;
                        if ( topageindex <= CoverPage.PageNo ) topageindex = CoverPage.PageNo;
                    }
                    //landed on second half of page?
                    else if ( cpt.X < topage.Location.X+topage.Size.Width )
                    {
                        // A drop on the right half targets the page itself, capped at the number
                        // of pages.
                        topageindex = topage.PageNo;
                        if ( topageindex > ControlsList.Count ) topageindex = ControlsList.Count;
                    }


                    // The question names the target by this value, and 0 is shown as the cover.
                    int newpageindex = topageindex-1;
                    
                    string tmpname = RM.GetString( "page" ) + " " + newpageindex.ToString(); //default
                    if ( newpageindex == 0 ) tmpname = RM.GetString( "cover" );

                    string msg = string.Format( RM.GetString( "insertpagesquestion" ),
                                                frompage.PageNo-1,
                                                tmpname,
                                                topageindex );

                    // Dropping at the last position switches the question to the insert-after
                    // wording.
                    if ( topageindex == ControlsList.Count )
                    {
                        msg = string.Format( RM.GetString( "insertafterquestion" ), frompage.PageNo-1, topageindex-1 );
                    }

                    if ( MessageBox.Show( msg, RM.GetString( "pages" ), MessageBoxButtons.YesNo ) == DialogResult.Yes )
                    {
                        FM.Cursor = Cursors.WaitCursor;

                        // Insert pages...

                        // Insert this one backwards
                        if ( frompageindex > topageindex )
                        {
                            // A scratch page that holds content during each swap; it is never
                            // added to the panel.
                            Page temp = new Page( FM );
                            
                            int n = frompageindex-1;
                            // Moving back is a chain of neighbour swaps: from 6 to 3, n runs 5
                            // then 4, swapping indices 5/4 and 4/3, so the dragged content ends at
                            // index 3.
                            for ( ; n > topageindex; n-- )
                            {
                                //Swap with each page up
                                frompage = ControlsList[n] as Page;
                                topage   = ControlsList[n-1] as Page;
                                // Swaps are made with update false, so Reset and ComposeSpread run
                                // once after the loop instead of after each swap.
                                SwapPages( frompage, topage, temp, false );
                            }

                            pnlBrowse.AutoScroll = true;
                            temp = null;
                            // The last page swapped in the loop becomes the selection and its
                            // first frame is selected.
                            SelectPage = topage;
                            topage.SelectedFrameIndex = 0;
 
                            Reset();
                            FM.Doc.ComposeSpread();
                        }
                        // Insert this one forward
                        else if ( topageindex > frompageindex )
                        {
                            Page temp = new Page( FM );
                            
                            int n = frompageindex-1;
                            // Moving forward mirrors it: from 2 to 5, n runs 1 to 3, swapping 1/2,
                            // 2/3 and 3/4, so the content from index 1 ends at index 4.
                            for ( ; n < topageindex-1; n++ )
                            {
                                //Swap with each page up
                                frompage = ControlsList[n] as Page;
                                topage   = ControlsList[n+1] as Page;
                                SwapPages( frompage, topage, temp, false );
                            }

                            pnlBrowse.AutoScroll = true;
                            temp = null;
                            SelectPage = topage;
                            topage.SelectedFrameIndex = 0;

                            Reset();
                            FM.Doc.ComposeSpread();
                        }
                    }
                }
            }

            // The cursor is reset even when nothing was dropped or the user answered No.
            FM.Cursor = Cursors.Default;
        }


        /// <summary>
        /// Moves one page from one position to another
        /// </summary>
        internal void SwapPages( Page from, Page to )
        {
            // Both pages are looked up again by their PageNo, so the swap always uses the controls
            // currently in the list.
            if ( from != to )
            {
                FM.Cursor = Cursors.WaitCursor;

                Page temp = new Page( FM );
                temp.Visible = false;

                //source page
                int tmpfromindex = from.PageNo;
                // The same 1100 adjustment as in the drop handler, then PageNo 1103 maps to index
                // 2.
                if ( tmpfromindex > 1000 ) tmpfromindex -= 1100;

                Page frompage = ControlsList[tmpfromindex-1] as Page;

                //dest page
                int tmptoindex = to.PageNo;
                if ( tmptoindex > 1000 ) tmptoindex -= 1100;

                Page topage = ControlsList[tmptoindex-1] as Page;
                SwapPages( frompage, topage, temp, true );
            }

            FM.Cursor = Cursors.Default;
        }


        /// <summary>
        /// Swaps pages, locations and page numbers
        /// </summary>
        private void SwapPages( Page frompage, Page topage, Page temppage, bool update )
        {
            // Only the content moves between the two controls; each keeps its own PageNo and
            // Location, which are saved here and written back after each copy.
            if ( frompage != topage )
            {
                // the draw thread walks the frames swapped here; Reset starts it again
                KillDrawThread();
                pnlBrowse.AutoScroll = false;

                //Save info
                int topageno = topage.PageNo;
                Point topagepnt = topage.Location;

                //Save info
                int frompageno = frompage.PageNo;
                Point frompagepnt = frompage.Location;

                // The cached previous page is dropped, so the next read of PreviousSelectPage
                // takes the current selection.
                mPreviousSelectedPage = null;

                //Swap page
                frompage.CopyPageTo( temppage );
                // The scratch page and the source are hidden while the content moves through them.
                temppage.Visible = false;
                frompage.Visible = false;

                // The target's content is copied into the source control, which then gets back its
                // own number and position and is recomposed before it is shown.
                topage.CopyPageTo( frompage );
                frompage.PageNo = frompageno;
                frompage.Location = frompagepnt;
                topage.Visible = false;
                frompage.ComposePictureBoxes();
                frompage.Visible = true;

                // The saved source content ends in the target control, which completes the
                // three-way exchange.
                temppage.CopyPageTo( topage );
                topage.PageNo = topageno;
                topage.Location = topagepnt;
                topage.ComposePictureBoxes();
                topage.Visible = true;

                // The drop handler passes false and switches AutoScroll back on itself after its
                // last swap; a single swap from the public overload passes true and also
                // recomposes and resets.
                pnlBrowse.AutoScroll = update;
                if ( update )
                {
                    temppage = null;

                    FM.Doc.ComposeSpread();
                    Reset();
                }
            }
        }

        #endregion


        #region Thread / Think-about-compositing


        /// <summary>
        /// Any running draw thread is stopped first, so at most one draw thread from this form runs
        /// at a time.
        /// </summary>
        public void ThreadComposePages()
        {
            KillDrawThread();

            mDrawFramesThread = new Thread( new ThreadStart( DrawPages ) );
            mDrawFramesThread.Priority = ThreadPriority.Lowest;
            mDrawFramesThread.Start();
        }


        /// <summary>
        /// Walks the list from both ends at once: with 6 pages, step 0 visits indices 0 and 5 and
        /// step 1 visits 1 and 4. Every page is reached twice, but the NeedsDrawing flag is cleared
        /// after the first draw.
        /// </summary>
        private void DrawPages()
        {
            for ( int n = 0; n < ControlsList.Count; n++ )
            {
                //check if form closed
                if ( this.Disposing ) break;

                Page p1 = ControlsList[n] as Page;
                // The mirror index counts down from the last page while n counts up.
                Page p2 = ControlsList[ControlsList.Count-1-n] as Page;

                // Frames are drawn one by one with a 50 ms pause each, so a page of 4 frames takes
                // at least 200 ms on this thread.
                if ( p1.NeedsDrawing )
                {
                    foreach ( Frame f in p1.Frames )
                    {
                        f.DrawFrame();
                        Thread.Sleep(50);
                    }

                    p1.NeedsDrawing = false;
                }

                if ( p2.NeedsDrawing )
                {
                    foreach ( Frame f in p2.Frames )
                    {
                        f.DrawFrame();
                        Thread.Sleep( 50 );
                    }
                    
                    p2.NeedsDrawing = false;
                }
            }

            FM.UpdateStatusBar();
        }


        /// <summary>
        /// Aborts the draw thread, then polls every 100 ms for up to 20 rounds, about 2 seconds,
        /// and returns after that even if the thread is still alive.
        /// </summary>
        public void KillDrawThread()
        {
            //kill thinking thread
            if ( mDrawFramesThread != null )
            {
                // Thread.Abort raises ThreadAbortException inside DrawPages, wherever that thread
                // is.
                if ( mDrawFramesThread.IsAlive ) 
                    mDrawFramesThread.Abort();
            }

            int i = 0;
            //wait until it's dead
            while ( mDrawFramesThread != null && mDrawFramesThread.IsAlive )
            {
                i++;
                if ( i >= 20 ) break;
                Thread.Sleep( 100 );
            }
        }


        /// <summary>
        /// Composes every page on the calling thread with a progress bar, stopping the draw thread
        /// first; unlike Reset, it does not restart it.
        /// </summary>
        public void ComposePages()
        {
            FM.Cursor = Cursors.WaitCursor;

            KillDrawThread();

            FM.DisableMenus();
            
            UpdateCulture();
            if ( FM.Doc != null )
            {
                pnlBrowse.AutoScroll = false;

                lock ( ControlsList )
                {
                    using( frmProgressBar form = new frmProgressBar( 0, ControlsList.Count, 1, RM.GetString( "finalizing" ) + "..." ) )
                    {
                        foreach ( Page p in ControlsList )
                        {
                            // Frame selection is cleared without the per-page redraw that
                            // SelectedFrameIndex would trigger.
                            p.ComposePictureBoxes();
                            p.SelectedFrameIndexNoUpdate = -1;
                            form.Next();
                        }
                    }
                }

                FM.UpdateMenus();
                FM.UpdateStatusBar();

                pnlBrowse.AutoScroll = true;
                pnlBrowse.Refresh();
            }

            FM.EnableMenus();
            Application.DoEvents();

            FM.Cursor = Cursors.Default;
        }

        #endregion


        /// <summary>
        /// Shows popup for browse view
        /// </summary>
        public void ShowBrowseViewPopup()
        {
            // The popup is shown only while the BrowseMessage bit of the document's HidePopupValue
            // is clear.
            if ( ( FM.Doc.HidePopupValue & (int)HidePopupIndex.BrowseMessage ) == 0 )
            {
                using ( frmNoBorder form = new frmNoBorder( FM ) )
                {
                    form.WindowText = RM.GetString( "popupbrowseviewinfo" );
                    // When the resource lookup returns null, the built-in French text is used; the
                    // title falls back to "Browse View" the same way.
                    if ( RM.GetString( "popupbrowseviewinfo" ) == null )
                    {
                        form.WindowText = "Pour avoir une vue d'ensemble sur les cartes que vous creez, il vous suffit de choisir dans le menu principal:\r\n\r\nOutils\r\n> Voir vue d'ensemble (1)\r\nUne previsualisation des carts apparaitra (2).\r\n\r\nPour la faire disparaire:\r\nOutils\r\n> Cacher vue d'ensemble";
                    }

                    form.HideValue = (int)HidePopupIndex.BrowseMessage;
                    form.WindowTitle = RM.GetString( "browseview" );
                    if ( RM.GetString( "browseview" ) == null )
                    {
                        form.WindowTitle = "Browse View";
                    }

                    // The image name is built from the current culture's two-letter language code,
                    // such as icons.popup-browse-fr.jpg.
                    string currentculture = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                    string filename = "icons.popup-browse-"+ currentculture.ToLower() +".jpg";
                    try
                    {
                        // The bitmap is loaded from the resources next to this form's type only to
                        // check that it exists, and is disposed at once.
                        Image t = new Bitmap( this.GetType(), filename );
                        form.ImageFilename = filename;
                        t.Dispose();
                        t = null;
                    }
                    catch
                    {
                        // Any failure to load the localized image falls back to the English one.
                        form.ImageFilename = "icons.popup-browse-en.jpg";
                    }

                    form.ShowOKButton = true;
                    form.ShowDialog();
                }
            }
        }
    }
}
