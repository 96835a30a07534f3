/*
 * Handles what happens when something is dropped on an album page or on one of its frames, and
 * adds calendar date helpers, keyboard editing and frame alignment commands. Page_Drop maps the
 * drop point into the page and hands the drop to PictureBox_Drop when it lands on a frame.
 * Otherwise Page_Drop handles page swaps, backgrounds, layouts and cover choices itself.
 * PictureBox_Drop picks a branch by the type of the dragged data, and a frame dropped on a frame
 * goes to SwapFrames, which updates the browse page and, when it exists, the matching spread page.
 * All of these work on the shared SelectedPage and the form's document (FM.Doc), set a wait cursor
 * while busy, and end by recomposing the spread and refreshing the status bar and toolbar.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MimeVia
{
    /// <summary>
    /// Page represents an album page.
    /// It handles drag-n-drop operations and passes the operations off to the Frame objects.
    /// </summary>
    internal partial class Page : UserControl, IDisposable
    {
        #region Events
        //Image dragdrop events used when dropped onto an Album Page
        private void Page_Drop(object sender, DragEventArgs e)
        {
            // sent here if something dropped on this bitmap (the page)
            // check if it's a photo or another page (move page operation)

            if (FM.Doc != null)
            {
                // local var for the page asking to recieve the foreign object
                Page destPage = SelectedPage;

                // point for testing if dropped on a frame
                Point ptScreen = new Point(e.X, e.Y);
                // DragEventArgs gives X and Y in screen coordinates, so they are converted to this
                // page's client coordinates before the frames are hit-tested.
                Point ptFrame = PointToClient(ptScreen);

                // A result of zero or more is the index of the frame under the point. A negative
                // result means the drop landed on the page surface outside every frame.
                int droppedOnFrameIndex = MouseInFrame(ptFrame.X, ptFrame.Y);

                // test if dropped on a frame (throw it to the frame functions in such a case)
                if (droppedOnFrameIndex >= 0)
                {
                    // send to the frame_dragdrop functions
                    PictureBox_Drop(Frames[droppedOnFrameIndex], e);
                    // Returning here skips this handler's closing ComposeSpread and status bar and
                    // toolbar refresh, because PictureBox_Drop runs its own. The frame is passed
                    // as sender, and PictureBox_Drop's page-swap branch casts it back to a Frame.
                    return;
                }
                else
                {
                    // The data-type tests below run in order and the first match wins. File drops,
                    // list-view items and frames have no branch here, so dropping them beside a
                    // frame only reaches the final refresh.
                    FM.Cursor = Cursors.WaitCursor;

                    // send notice of dropping to mainform
                    if (e.Data.GetDataPresent(typeof(Page)))
                    {
                        // test to be sure the source (dragged) page isn't the same as the recieving (dest) page
                        Page Page1 = SelectedPage;
                        // Page1 is the page under the drop and Page2 is the page being dragged.
                        Page Page2 = e.Data.GetData(typeof(Page)) as Page;

                        // Dropping a page onto itself shows no question and swaps nothing.
                        if (Page1 != Page2)
                        {
                            // The question shows each page number one lower than PageNo; for
                            // example PageNo 3 and 5 are offered as 2 and 4.
                            string label = String.Format(RM.GetString("swappagesquestion"), Page2.PageNo - 1, Page1.PageNo - 1);
                            if (MessageBox.Show(label, RM.GetString("pages"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                // swap the pages
                                FM.BrowseView.SwapPages(Page2, Page1);

                                // this is the page that becomes the selected page after the
                                // paste operation. Set its selected frame index to 0
                                Page1.SelectedFrameIndex = 0;
                                Page1.Focus();
                            }
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(BackgroundItem)))
                    {
                        // The cast yields null if the payload is not a BackgroundItem, and then
                        // nothing in this branch runs.
                        BackgroundItem backgroundItem = e.Data.GetData(typeof(BackgroundItem)) as BackgroundItem;

                        if (backgroundItem != null)
                        {
                            // The assistant switches to the background-apply topic before the
                            // question. Once the choice has been applied, it is moved to a topic
                            // that suits the document type.
                            FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutBackgroundApply;
                            
                            DialogResult res = MessageBox.Show(
                                RM.GetString("allbackgroundsthesame?"), 
                                RM.GetString("background"), 
                                MessageBoxButtons.YesNo);
                            
                            // update all the spreads if yes
                            if (res == DialogResult.Yes)
                            {
                                FM.BrowseView.ReplaceAllBackgrounds(backgroundItem);
                            }
                            else  // just update this spread
                            {
                                // With a No answer only the page under the drop gets the
                                // background, and it is refreshed at once so the change shows.
                                destPage.ReplaceBackground(backgroundItem);
                                destPage.RefreshPage();
                            }
                            //Application's going to crash if focus is on WebAssistant
                            if (FM.Doc.IsDeskCalendar || FM.Doc.IsCard)
                            {
                                FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
                            }
                            else
                            {
                                // Desk calendars and cards always go back to the explorer topic.
                                // Wall calendars go to their own background topic, and every other
                                // document goes to the general background topic.
                                FM.Doc.Assistant.AssistantMode = FM.Doc.IsWallCalendar
                                    ? AssistantModeIndex.AboutWallCalendarBackgrounds
                                    : AssistantModeIndex.AboutBackgrounds;
                            }

                            // DoEvents lets pending paint and input messages run before the
                            // closing ComposeSpread redraws the album.
                            Application.DoEvents();
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(string)))
                    {
                        string dataString = e.Data.GetData(typeof(string)) as string;

                        if (dataString != null && FM.Doc != null)
                        {
                            // The string payload is a layout index. A string that is not a whole
                            // number makes int.Parse throw.
                            int layoutIndexFromExplorer = int.Parse(dataString);

                            // Because && short-circuits, the all-pages question appears only for
                            // an empty document. A non-empty document, or a No answer, tries the
                            // layout on this page's browse copy alone.
                            if (FM.Doc.IsEmpty &&
                                MessageBox.Show(RM.GetString("alllayoutsthesame"),
                                                RM.GetString("layout"),
                                                MessageBoxButtons.YesNo) ==
                                DialogResult.Yes)
                            {
                                //all Pages recieve the same new layout
                                FM.BrowseView.UpdateAllLayouts(layoutIndexFromExplorer);

                                FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
                            }
                            else if (GetAsBrowsePage().PlaceALayout(layoutIndexFromExplorer))
                            {
                                // The first frame becomes selected only when PlaceALayout reports
                                // success; after a failed placement nothing else changes.
                                SelectedPage.SelectedFrameIndex = 0; // the zero selected frame

                                if (FM.Doc.IsCard)
                                {
                                    // For cards, the backgrounds tab opens when
                                    // SelectSpecialBackgrounds(true) returns true; otherwise the
                                    // explorer tab opens.
                                    if (FM.BackgroundsView.SelectSpecialBackgrounds(true)) 
                                        FM.SelectBackgroundsTab();
                                    else
                                        FM.SelectExplorerTab();
                                }
                                
                                FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
                            }
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(CoverItem)))
                    {
                        CoverItem coveritem = e.Data.GetData(typeof(CoverItem)) as CoverItem;

                        if (coveritem != null)
                        {
                            //remember the original state just in case
                            bool originalHasCoverCondition = FM.Doc.HasCover;

                            FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCovers;

                            // The cover item's name, proxy, binding and manifest name are written
                            // into the document first, because the cover page updates and the
                            // paper and text checks below read them back from FM.Doc.
                            FM.Doc.CoverLabel = coveritem.Name;
                            FM.Doc.CoverProxy = coveritem.Proxy;
                            FM.Doc.CoverBinding = coveritem.Binding;
                            FM.Doc.CoverManifestName = coveritem.ManifestName;

                            // set up a way to bypass the Editable true/false on the browse tray
                            bool oldCoverPageEditable = FM.BrowseView.CoverPage.Editable;
                            // Editable is forced to true only for the next updates and is set back
                            // to its saved value right after them. This way a cover page that is
                            // not editable still takes the new background, proxy string and ID.
                            FM.BrowseView.CoverPage.Editable = true;

                            FM.BrowseView.CoverPage.UpdateBackground();
                            FM.BrowseView.CoverPage.BackgroundProxyString = FM.Doc.CoverProxy;
                            FM.BrowseView.CoverPage.ID = FM.Doc.CoverLabel;
                            FM.BrowseView.CoverPage.Editable = oldCoverPageEditable;

                            // set to special destination page to show the cover being dropped
                            // only show the cover in the cover tab

                            SelectedPage = FM.BrowseView.CoverPage;

                            // Paper between pages is turned on or off by what FM reports for the
                            // newly chosen binding.
                            FM.Doc.EnablePaperBetweenPages(FM.CoverHasPaperInPages(FM.Doc.CoverBinding));

                            // HasCover is compared with its value from before the drop. Only a
                            // change leads to the cover text and corner questions; an unchanged
                            // state falls to the font adjustment for text the user has already
                            // typed.
                            if (originalHasCoverCondition != FM.Doc.HasCover)
                            {
                                FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCoverTextApply;

                                if (FM.CoversView.CoverTextAllowedByFilename(FM.Doc.CoverProxy))
                                {
                                    // The corner question is armed only when no corners are chosen
                                    // yet. Accepting cover text disarms it, so the corner dialog
                                    // appears only when corners are None and the cover text offer
                                    // was declined.
                                    bool cornersAsk = (FM.Doc.CoverCorners == CoverCornersIndex.None);

                                    using (frmNoBorder frmAsk = new frmNoBorder(FM))
                                    {
                                        // The price line is added only when the option price
                                        // string is not empty, giving the question, a blank line,
                                        // then "label = price".
                                        if (FM.Doc.OptionPriceCoverText.Length > 0)
                                        {
                                            frmAsk.WindowText = String.Format("{0}\r\n\r\n{1} = {2}",
                                                RM.GetString("addcovertext?"),
                                                RM.GetString("priceforcovertext"),
                                                FM.Doc.OptionPriceCoverText);
                                        }
                                        else
                                        {
                                            frmAsk.WindowText = RM.GetString("addcovertext?");
                                        }

                                        frmAsk.WindowTitle = RM.GetString("covertext");
                                        frmAsk.ImageFilename = "icons.covertext.jpg";

                                        // The dialog's image is hidden for bindings that FM
                                        // reports as not offering multiple fonts.
                                        if (!FM.CoverHasMultipleFonts(FM.Doc.CoverBinding))
                                            frmAsk.HideImage = true;

                                        if (frmAsk.ShowDialog() == DialogResult.Yes)
                                        {
                                            cornersAsk = false;

                                            FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCoverText;
                                            // Accepting cover text opens text entry at the first
                                            // cover line.
                                            FM.Doc.GetCoverText(CoverLineIndex.Line1);
                                        }
                                    }

                                    if (cornersAsk)
                                    {
                                        using (frmNoBorder frmAsk = new frmNoBorder(FM))
                                        {
                                            if (FM.Doc.OptionPriceCoverCorners.Length > 0)
                                            {
                                                frmAsk.WindowText = String.Format("{0}\r\n\r\n{1} = {2}",
                                                    RM.GetString("addcovercorners"),
                                                    RM.GetString("thepriceofoption"),
                                                    FM.Doc.OptionPriceCoverCorners);
                                            }
                                            else
                                            {
                                                frmAsk.WindowText = RM.GetString("addcovercorners");
                                            }

                                            frmAsk.WindowTitle = RM.GetString("covercorners");
                                            frmAsk.ImageFilename = "icons.covercorners.jpg";
                                            frmAsk.ShowCornersText = true;

                                            if (frmAsk.ShowDialog() == DialogResult.Yes)
                                            {
                                                // Corners already chosen are kept; only None is
                                                // replaced with RoundGold before text entry opens at
                                                // Line3.
                                                if (FM.Doc.CoverCorners == CoverCornersIndex.None)
                                                {
                                                    FM.Doc.CoverCorners = CoverCornersIndex.RoundGold;
                                                }

                                                FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutCoverText;
                                                FM.Doc.GetCoverText(CoverLineIndex.Line3);
                                            }
                                        }
                                    }
                                }

                                SelectedPage.ComposePictureBoxes(true); // forced creation of frames when no frames present
                                FM.Doc.ComposeSpread();
                                // When the web assistant is visible, FM.Backgrounds is brought to
                                // the front after the cover has been composed.
                                if (FM.Doc.WebAssistant.Visible) FM.Backgrounds.BringToFront();
                                Application.DoEvents();
                            }
                            else if (FM.Doc.CoverLine1.Length > 0 || FM.Doc.CoverLine2.Length > 0)
                            {
                                // only do something if user has text
                                if (FM.CoverHasMultipleFonts(FM.Doc.CoverBinding) && FM.Doc.CoverFont.IndexOf("Serif") > 0)
                                {
                                    // This branch is for bindings with multiple fonts whose
                                    // CoverFont name contains "Serif" after its first character
                                    // (IndexOf > 0). It resets the line heights to 7 and 5 and
                                    // moves the cover text to bold Arial.
                                    FM.Doc.CoverLine1FontHeight = 7d;
                                    FM.Doc.CoverLine2FontHeight = 5d;

                                    // These Font objects are used only to read a family name and a
                                    // GDI character set. Each point size is the line height
                                    // divided by PFLToMMMultiplier, plus 12; with a multiplier of
                                    // 0.5, height 7 gives 7 / 0.5 + 12 = 26 points.
                                    Font arial1 = new Font("Arial", (float)(FM.Doc.CoverLine1FontHeight / FM.Doc.PFLToMMMultiplier + 12), FontStyle.Bold);
                                    Font arial2 = new Font("Arial", (float)(FM.Doc.CoverLine2FontHeight / FM.Doc.PFLToMMMultiplier + 12), FontStyle.Bold);

                                    FM.Doc.CoverFont = arial1.FontFamily.Name;
                                    FM.Doc.CoverLine1Encoding = arial1.GdiCharSet;
                                    FM.Doc.CoverLine2Encoding = arial2.GdiCharSet;
                                }
                                else if (!FM.CoverHasMultipleFonts(FM.Doc.CoverBinding))
                                {
                                    // Hard Cover needs all caps and has less letters

                                    FM.Doc.CoverLine1FontHeight = 9d;
                                    // Bindings without multiple fonts use heights 9 and 7 and the
                                    // generic sans-serif family, bold when that family offers a
                                    // bold style.
                                    FM.Doc.CoverLine2FontHeight = 7d;

                                    Font condensedCaptionFont1 = FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold) ?
                                        new Font(FontFamily.GenericSansSerif, (float)(FM.Doc.CoverLine1FontHeight / FM.Doc.PFLToMMMultiplier + 12), FontStyle.Bold) :
                                        new Font(FontFamily.GenericSansSerif, (float)(FM.Doc.CoverLine1FontHeight / FM.Doc.PFLToMMMultiplier + 12));
                                    Font condensedCaptionFont2 = FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Bold) ?
                                        new Font(FontFamily.GenericSansSerif, (float)(FM.Doc.CoverLine2FontHeight / FM.Doc.PFLToMMMultiplier + 12), FontStyle.Bold) :
                                        new Font(FontFamily.GenericSansSerif, (float)(FM.Doc.CoverLine2FontHeight / FM.Doc.PFLToMMMultiplier + 12));

                                    FM.Doc.CoverLine1 = FM.Doc.CoverLine1.ToUpper();
                                    if (FM.Doc.CoverLine1.Length > 19) FM.Doc.CoverLine1 = FM.Doc.CoverLine1.Substring(0, 19);
                                    if (FM.Doc.CoverLine2.Length > 25) FM.Doc.CoverLine2 = FM.Doc.CoverLine2.Substring(0, 25);

                                    FM.Doc.CoverFont = condensedCaptionFont1.FontFamily.Name;
                                    FM.Doc.CoverLine1Encoding = condensedCaptionFont1.GdiCharSet;
                                    FM.Doc.CoverLine2Encoding = condensedCaptionFont2.GdiCharSet;
                                }
                            }

                            // Every cover drop ends here, whichever branch ran: frames are forced
                            // onto the cover page that is now selected, and the spread is
                            // recomposed.
                            SelectedPage.ComposePictureBoxes(true); // forced creation of frames when no frames present
                            ComposeSpread();
                            Application.DoEvents();
                        }
                    }
                }

                // update the album as a whole
                ComposeSpread();
                // The refresh runs after every drop that reaches this point, whether or not a
                // branch matched. The whole handler sits inside the FM.Doc null check, so a drop
                // with no open document does nothing, not even a cursor change.
                FM.UpdateStatusBar();
                FM.UpdateToolbar();

                FM.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Trades the contents of two frames, while each frame keeps its own GroupID, GroupType and
        /// Parent. The same change is copied to the matching frames of the spread pages when they
        /// exist. Both arguments are looked up again by ZPosition in their browse pages, so each
        /// ZPosition must be a valid index into that browse page's Frames. Nothing is swapped
        /// unless the source has a file location longer than one character, and the cursor returns
        /// to default on every path.
        /// </summary>
        private void SwapFrames(Frame source, Frame dest)
        {
            // check for bad data
            if (source == null || dest == null)
            {
                // A null frame only resets the wait cursor that the calling drop handler set, and
                // leaves both pages untouched.
                FM.Cursor = Cursors.Default;
                return;
            }

            // stash my current SelectedFrameIndex
            int destSelectedFrameIndex = dest.ZPosition;
            int sourceSelectedFrameIndex = source.ZPosition;

            // get all page objects
            Page sourcePage = source.Parent.GetAsBrowsePage();
            // Browse frames are indexed directly by ZPosition with no range check; only the spread
            // lookups below are bounds-checked.
            Frame browseSourceFrame = sourcePage.Frames[sourceSelectedFrameIndex] as Frame;

            Page destPage = dest.Parent.GetAsBrowsePage();
            Frame browseDestFrame = destPage.Frames[destSelectedFrameIndex] as Frame;

            // one local variable to see if the recieving picture has a picture already
            string sourceFileLocation = browseSourceFrame.FileLocation;

            // gets the browsepage with the drop to figure out the spread page they are on
            Page sourceSpreadPage = sourcePage.GetAsSpreadPage();
            Page destSpreadPage = destPage.GetAsSpreadPage();

            // these "should be" the same as the browsepage's frames
            Frame spreadSourceFrame = null;
            Frame spreadDestFrame = null;

            // A spread page that is missing, or too short for the index, leaves its frame null. In
            // that case only the browse frames change and the spread-side copies are skipped.
            if (sourceSpreadPage != null && sourceSelectedFrameIndex >= 0 &&
                sourceSelectedFrameIndex < sourceSpreadPage.Frames.Count)
                spreadSourceFrame = sourceSpreadPage.Frames[sourceSelectedFrameIndex] as Frame;

            if (destSpreadPage != null && destSelectedFrameIndex >= 0 && destSelectedFrameIndex < destSpreadPage.Frames.Count)
                spreadDestFrame = destSpreadPage.Frames[destSelectedFrameIndex] as Frame;

            // The destination's picture state is read before any copying, because the source frame
            // is overwritten next and the choice of branch depends on this value.
            bool recievingPictureIsPicture = browseDestFrame.HasFileLocation;

            // An empty or single-character source location skips the whole swap, so dragging an
            // empty frame changes nothing.
            if (sourceFileLocation.Length > 1)
            {
                // SWAP the source into the destination

                // MOVE THESE FRAMES TO AVOID THE CROPPING PLACEMENT FEATURE
                FM.Cursor = Cursors.WaitCursor;

                // set up a tempDestFrame to hold the fromFrame
                Frame tempSourceFrame = new Frame(this, null);
                // The temporary frame keeps the source's content before the source is overwritten.
                // It feeds the destination below and is disposed once both pages are repainted.
                tempSourceFrame.CopyFrameFrom(browseSourceFrame);

                // set up a tempDestination frame to hold the destination
                int oSourceID = browseSourceFrame.GroupID;
                // Group IDs and types are saved and written back after every CopyFrameFrom, so
                // each frame keeps its own group values whatever the copy brings across.
                Frame.GroupTypeIndex oSourceGroupType = browseSourceFrame.GroupType;

                int oDestID = browseDestFrame.GroupID;
                Frame.GroupTypeIndex oDestGroupType = browseDestFrame.GroupType;

                // copy the destination into the tempDestination
                if (recievingPictureIsPicture)
                {
                    // When the destination holds a picture, the source takes it over, so the two
                    // pictures trade places and the source is set not to fit.
                    browseSourceFrame.CopyFrameFrom(browseDestFrame);

                    browseSourceFrame.GroupID = oSourceID;
                    browseSourceFrame.GroupType = oSourceGroupType;

                    browseSourceFrame.Parent = sourcePage;
                    browseSourceFrame.FitFrame = false;

                    browseSourceFrame.UpdateImage();
                    browseSourceFrame.DrawFrame();

                    if (spreadSourceFrame != null)
                    {
                        spreadSourceFrame.CopyFrameFrom(browseDestFrame);

                        spreadSourceFrame.GroupID = oSourceID;
                        spreadSourceFrame.GroupType = oSourceGroupType;

                        spreadSourceFrame.Parent = sourceSpreadPage;
                        spreadSourceFrame.UpdateImage();
                        spreadSourceFrame.DrawFrame();
                    }
                }
                else
                {
                    // When the destination is empty, the source is emptied instead: the master
                    // location is cleared, a new image is made and FitFrame is set. The picture
                    // therefore moves rather than swaps.
                    browseSourceFrame.MasterFileLocation = null;  // forces new image creation
                    browseSourceFrame.NewImage();

                    browseSourceFrame.GroupID = oSourceID;
                    browseSourceFrame.GroupType = oSourceGroupType;

                    browseSourceFrame.Parent = sourcePage;
                    browseSourceFrame.FitFrame = true;

                    browseSourceFrame.UpdateImage();
                    browseSourceFrame.DrawFrame();

                    if (spreadSourceFrame != null)
                    {
                        spreadSourceFrame.MasterFileLocation = null;  // forces new image creation
                        spreadSourceFrame.NewImage();

                        spreadSourceFrame.GroupID = oSourceID;
                        spreadSourceFrame.GroupType = oSourceGroupType;

                        spreadSourceFrame.Parent = sourceSpreadPage;
                        spreadSourceFrame.FitFrame = true;

                        spreadSourceFrame.UpdateImage();
                        spreadSourceFrame.DrawFrame();
                    }
                }

                // copy the tempDestination into destination
                browseDestFrame.CopyFrameFrom(tempSourceFrame);

                browseDestFrame.GroupID = oDestID;
                browseDestFrame.GroupType = oDestGroupType;

                browseDestFrame.Parent = destPage;
                browseDestFrame.FitFrame = false;

                browseDestFrame.UpdateImage();
                browseDestFrame.DrawFrame();

                if (spreadDestFrame != null)
                {
                    spreadDestFrame.CopyFrameFrom(tempSourceFrame);

                    spreadDestFrame.GroupID = oDestID;
                    spreadDestFrame.GroupType = oDestGroupType;

                    spreadDestFrame.Parent = destSpreadPage;
                    spreadDestFrame.UpdateImage();
                    spreadDestFrame.DrawFrame();
                }

                // redraw the pages
                if (sourceSpreadPage != null) sourceSpreadPage.PaintPage();
                if (destSpreadPage != null) destSpreadPage.PaintPage();

                // Both browse pages are repainted and marked dirty. When source and destination
                // sit on the same page, that page is painted and flagged twice.
                sourcePage.PaintPage();
                destPage.PaintPage();

                sourcePage.ForceDirty(true);
                destPage.ForceDirty(true);

                tempSourceFrame.Dispose();
                Application.DoEvents();
            }

            // This line is reached whether or not a swap happened, so the wait cursor never stays
            // set after this method.
            FM.Cursor = Cursors.Default;
        }

        //Image dragdrop events used when dropped onto an Album Page
        private void PictureBox_Drop(object sender, DragEventArgs e)
        {
            // The page and its selected frame are captured on entry. The background branch applies
            // to this page, and the list-view branch sets FitFrame on this frame before placing
            // the photo.
            Page page = SelectedPage;

            Frame frame = SelectedPage.SelectedFrame;

            FM.Cursor = Cursors.WaitCursor;

            // sent here if something dropped on the frame
            if (e.Data.GetDataPresent(typeof(Page)))
            {
                Page sourcePage = e.Data.GetData(typeof(Page)) as Page;
                Frame destinationFrame = sender as Frame;
                // Here sender must be a Frame, as Page_Drop passes it. The destination is that
                // frame's parent mapped to its browse page.
                Page destinationPage = destinationFrame.Parent.GetAsBrowsePage();

                String label = String.Format(RM.GetString("swappagesquestion"), sourcePage.PageNo - 1, destinationPage.PageNo - 1);

                if (MessageBox.Show(label, RM.GetString("pages"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // swap the pages
                    FM.BrowseView.SwapPages(sourcePage, destinationPage);

                    // this is the page that becomes the selected page after the
                    // paste operation. Set its selected frame index to 0
                    destinationPage.SelectedFrameIndex = 0;
                    destinationPage.Focus();
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // When several files are dropped, only the first one in the list is placed in the
                // frame.
                Array FileDropList = e.Data.GetData(DataFormats.FileDrop) as Array;

                string imageFilename = FileDropList.GetValue(0) as string;

                FM.Cursor = Cursors.WaitCursor;

                PlaceAPhoto(imageFilename);
                // After the photo is placed, the explorer view re-tags its active images so the
                // change shows there.
                FM.ExplorerView.RedTagActiveImages();
                Application.DoEvents();

                FM.Cursor = Cursors.Default;
            }
            else if (e.Data.GetDataPresent(typeof(BackgroundItem)))
            {
                BackgroundItem backgroundItem = e.Data.GetData(typeof(BackgroundItem)) as BackgroundItem;
                if (backgroundItem != null)
                {
                    FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutBackgroundApply;
                    
                    DialogResult res = MessageBox.Show(
                        RM.GetString("allbackgroundsthesame?"),
                        RM.GetString("background"),
                        MessageBoxButtons.YesNo);
                    
                    // update all the spreads if yes
                    if (res == DialogResult.Yes)
                    {
                        FM.BrowseView.ReplaceAllBackgrounds(backgroundItem);
                    }
                    else // just update this spread
                    {
                        // With a No answer only the page captured on entry gets the background,
                        // and it is refreshed at once.
                        page.ReplaceBackground(backgroundItem);
                        page.RefreshPage();
                    }
                    //Application's going to crash if focus is on WebAssistant
                    if (FM.Doc.IsDeskCalendar || FM.Doc.IsCard)
                    {
                        FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
                    }
                    else
                    {
                        FM.Doc.Assistant.AssistantMode = FM.Doc.IsWallCalendar
                            ? AssistantModeIndex.AboutWallCalendarBackgrounds
                            : AssistantModeIndex.AboutBackgrounds;
                    }

                    Application.DoEvents();
                }
            }
            else if (e.Data.GetDataPresent(typeof(ListViewItem)))
            {
                // The list item's Tag is turned into a string and passed to PlaceAPhoto. The
                // selected frame is set to fit before the photo is placed.
                ListViewItem lvItem = e.Data.GetData(typeof(ListViewItem)) as ListViewItem;
                if (lvItem != null)
                {
                    FM.Cursor = Cursors.WaitCursor;

                    // fit the frame to the image
                    frame.FitFrame = true;

                    // place the image, updating the frame
                    PlaceAPhoto(lvItem.Tag.ToString());
                    FM.ExplorerView.RedTagActiveImages();

                    // make sure the item is DE-Selected in the frame
                    lvItem.Selected = false;
                    lvItem.Focused = false;
                    Application.DoEvents();

                    FM.Cursor = Cursors.Default;
                }
            }
            else if (e.Data.GetDataPresent(typeof(Frame)))
            {
                Frame sourceFrame = e.Data.GetData(typeof(Frame)) as Frame;

                // Dropping a frame onto the selected frame itself does nothing. Otherwise the
                // source is mapped to its browse-page frame by ZPosition, so SwapFrames always
                // receives browse frames.
                if (sourceFrame != null && sourceFrame != SelectedPage.SelectedFrame)
                {
                    Page sourceFramePage = sourceFrame.Parent.GetAsBrowsePage();

                    Frame browseSourceFrame = sourceFramePage.Frames[sourceFrame.ZPosition] as Frame;

                    Frame browseDestFrame = SelectedPage.SelectedFrame;

                    SwapFrames(browseSourceFrame, browseDestFrame);
                }
            }
            else if (e.Data.GetDataPresent(typeof(string)))
            {
                string dataString = e.Data.GetData(typeof(string)) as string;

                if (dataString != null && FM.Doc != null)
                {
                    // As in Page_Drop, the payload is a layout index, and a string that is not a
                    // whole number makes int.Parse throw.
                    int layoutIndexFromExplorer = int.Parse(dataString);

                    // The all-pages question appears only for an empty document. Otherwise the
                    // layout goes to this page's browse copy alone, and selection and tab changes
                    // follow only on success.
                    if (FM.Doc.IsEmpty &&
                        MessageBox.Show(RM.GetString("alllayoutsthesame"), 
                                        RM.GetString("layout"),
                                        MessageBoxButtons.YesNo) ==
                        DialogResult.Yes)
                    {
                        //All Pages recieve the same new layout
                        FM.BrowseView.UpdateAllLayouts(layoutIndexFromExplorer);
                        FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
                    }
                    else if (GetAsBrowsePage().PlaceALayout(layoutIndexFromExplorer))
                    {
                        SelectedPage.SelectedFrameIndex = 0; // the zero selected frame

                        if (FM.Doc.IsCard)
                        {
                            if (FM.BackgroundsView.SelectSpecialBackgrounds(true)) 
                                FM.SelectBackgroundsTab();
                            else
                                FM.SelectExplorerTab();
                        }
                                
                        FM.Doc.Assistant.AssistantMode = AssistantModeIndex.AboutExplorer;
                    }
                }
            }

            // update the album as a whole
            ComposeSpread();
            // This refresh runs after every branch, including a drop whose data type matched
            // nothing.
            FM.UpdateStatusBar();
            FM.UpdateToolbar();

            FM.Cursor = Cursors.Default;
        }


        #endregion //Events

        /// <summary>
        /// An 8-point generic sans-serif font made on first use and kept in mLabelFont, so every
        /// later label draw reuses the same instance.
        /// </summary>
        private Font LabelFont
        {
            get
            {
                if (mLabelFont == null)
                {
                    mLabelFont = new Font(FontFamily.GenericSansSerif, 8f);
                }
                return mLabelFont;
            }
        }

        /// <summary>
        /// Draws a 2-pixel border around the page on the browse view's graphics for browse pages,
        /// or on the document's graphics otherwise. The border is red for the selected page and
        /// dark gray for others. Browse pages also get their page label centred below the border.
        /// The Graphics object is disposed when the using block ends.
        /// </summary>
        internal void Update()
        {
            using (Graphics g = IsBrowsePage ? FM.BrowseView.BrowseGraphics : FM.Doc.DocGraphics)
            {
                // The rectangle extends one pixel beyond each edge of the page, so the border sits
                // around the page rather than on it.
                Rectangle rect = new Rectangle(Left - 1, Top - 1, Width + 2, Height + 2);
                if (this == SelectedPage)
                    g.DrawRectangle(new Pen(Color.Red, 2), rect);
                else
                    g.DrawRectangle(new Pen(Color.DarkGray, 2), rect);

                if (IsBrowsePage)
                {
                    // Draw page number
                    SizeF size = g.MeasureString(PageLabel, LabelFont);
                    // The label is centred under the rectangle; for example, Left 9, Width 102 and
                    // a label 40 wide give xStart = 9 + 51 - 20 = 40, with the top 2 pixels below
                    // the bottom edge.
                    int xStart = rect.Left + (int)(rect.Width / 2f) - (int)(size.Width / 2f);
                    RectangleF textRect = new RectangleF(new Point(xStart, rect.Bottom + 2), size);
                    // The selected page's label is drawn white on black and other labels black on
                    // white, so the selection shows on the label too.
                    if (this == SelectedPage)
                    {
                        g.FillRectangle(Brushes.Black, textRect);
                        g.DrawString(PageLabel, LabelFont, Brushes.White, textRect);
                    }
                    else
                    {
                        g.FillRectangle(Brushes.White, textRect);
                        g.DrawString(PageLabel, LabelFont, Brushes.Black, textRect);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the correct "day" given a year and month, and 
        /// if the dayofmonth exceeds then days in the given month, the
        /// function will return the day index for the date of the following month
        /// </summary>
        /// <param name="dateindex"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public int GetDayDate(int dateindex, int month, int year)
        {
            // Subtracts the month length once. For a 31-day month, 31 stays 31, 33 becomes 2 and
            // 64 becomes 33; zero or negative values are returned unchanged. DateTime.DaysInMonth
            // throws for a month outside 1 to 12.
            int daysinmonth = DateTime.DaysInMonth(year, month);

            if (dateindex <= daysinmonth)
            {
                return dateindex;
            }
            return dateindex - daysinmonth;
        }

        /// <summary>
        /// Calculates the correct "date" given a year and month, and 
        /// if the dayofmonth exceeds then days in the given month, the
        /// function will return the date of the following month
        /// </summary>
        /// <param name="dayofmonth"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public int GetDate(int dayofmonth, int month, int year)
        {
            // Same computation as GetDayDate: in a 30-day month 30 stays 30 and 31 becomes 1, the
            // first day of the following month.
            int daysinmonth = DateTime.DaysInMonth(year, month);

            if (dayofmonth <= daysinmonth)
            {
                return dayofmonth;
            }
            return dayofmonth - daysinmonth;
        }

        /// <summary>
        /// Given an int 1-12, this function returns the localized version of that month name
        /// </summary>
        /// <param name="month"></param>
        /// <returns></returns>
        public string GetMonthName(int month)
        {
            String s = "";
            // A month outside 1 to 12 matches no case and returns an empty string.
            switch (month)
            {
                case 1:
                    s = RM.GetString("january");
                    break;
                case 2:
                    s = RM.GetString("february");
                    break;
                case 3:
                    s = RM.GetString("march");
                    break;
                case 4:
                    s = RM.GetString("april");
                    break;
                case 5:
                    s = RM.GetString("may");
                    break;
                case 6:
                    s = RM.GetString("june");
                    break;
                case 7:
                    s = RM.GetString("july");
                    break;
                case 8:
                    s = RM.GetString("august");
                    break;
                case 9:
                    s = RM.GetString("september");
                    break;
                case 10:
                    s = RM.GetString("october");
                    break;
                case 11:
                    s = RM.GetString("november");
                    break;
                case 12:
                    s = RM.GetString("december");
                    break;
            }
            return s;
        }

        /// <summary>
        /// Given an int 1-7, this function returns the localized version of the day name, sunday = 1
        /// </summary>
        /// <param name="daynumber"></param>
        /// <returns></returns>
        public string GetWeekdayName(int daynumber)
        {
            string s = "";
            // Day 1 is Sunday and day 7 is Saturday; any other number returns an empty string.
            switch (daynumber)
            {
                case 1:
                    s = RM.GetString("sun");
                    break;
                case 2:
                    s = RM.GetString("mon");
                    break;
                case 3:
                    s = RM.GetString("tue");
                    break;
                case 4:
                    s = RM.GetString("wed");
                    break;
                case 5:
                    s = RM.GetString("thu");
                    break;
                case 6:
                    s = RM.GetString("fri");
                    break;
                case 7:
                    s = RM.GetString("sat");
                    break;
            }
            return s;
        }

        /// <summary>
        /// Given the month and year parameters, this function determines the weekday offset for the 1st
        /// of the month, so that Sunday = 0 ... Saturday = 6
        /// </summary>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <returns>Returns int from 0 -> 6</returns>
        public int GetFirstDayOfMonthOffset(int month, int year)
        {
            // The text "month/1/year" is parsed with the en-US culture, so the month is always
            // read first whatever the user's culture; for month 3 the text begins "3/1/". A month
            // outside 1 to 12 makes Parse throw.
            DateTime testday = DateTime.Parse((string.Format("{0}/1/{1}", month, year)), new CultureInfo("en-US"));

            int firstdayoffset = 0;

            // The switch gives the same numbers as the DayOfWeek value itself, which runs from
            // Sunday as 0 to Saturday as 6.
            switch (testday.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    firstdayoffset = 0;
                    break;
                case DayOfWeek.Monday:
                    firstdayoffset = 1;
                    break;
                case DayOfWeek.Tuesday:
                    firstdayoffset = 2;
                    break;
                case DayOfWeek.Wednesday:
                    firstdayoffset = 3;
                    break;
                case DayOfWeek.Thursday:
                    firstdayoffset = 4;
                    break;
                case DayOfWeek.Friday:
                    firstdayoffset = 5;
                    break;
                case DayOfWeek.Saturday:
                    firstdayoffset = 6;
                    break;
            }
            return firstdayoffset;
        }

        #region Keyboard Functions

        /// <summary>
        /// Keys are acted on only in expert mode: Delete (46), Enter (13), plus on the numpad or
        /// main keyboard (107, 187) and minus (109, 189). Every path passes the key to
        /// base.OnKeyDown, but the crop early returns skip the status bar and toolbar refresh.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs ke)
        {
            // Each crop step moves the left and right edges by a fifth of the image's pixel width,
            // and the top and bottom edges by that amount times FrameAspect.
            int cropfactor = 5;

            if (FM.Doc.ExpertMode)
            {
                if (ke.KeyValue == 46)
                {
                    //Delete Key pressed (only gets here if it's a picture frame)
                    Frame existingFrame = SelectedPage.SelectedFrame;
                    // In frame-edit mode, a moveable frame is removed from the spread through its
                    // menu handler. Otherwise a picture frame only loses its picture through
                    // mnuRemove_Click, and the page is repainted.
                    if (InFrameEditMode && existingFrame.Moveable)
                    {
                        // remove the frame in the spread
                        SelectedPage.GetAsSpreadPage().mnuRemoveFrame_Click(existingFrame, new EventArgs());
                    }
                    else if (existingFrame.IsPicture)
                    {
                        SelectedPage.mnuRemove_Click(existingFrame, new EventArgs());
                        SelectedPage.PaintPage();
                    }
                }
                else if (ke.KeyValue == 13)
                {
                    //Enter Key pressed (only gets here if it's a picture frame)
                    Frame existingFrame = SelectedPage.SelectedFrame;
                    // A frame that does not fit enters edit mode only when CropAPhoto can load its
                    // file; the test image is disposed right away. A fitting frame calls
                    // EditFrame(false) instead.
                    if (!existingFrame.FitFrame)
                    {
                        // test for the validity of the file
                        Image tempImage = CropAPhoto(existingFrame, existingFrame.FileLocation);

                        if (tempImage != null)
                        {
                            SelectedPage.EditFrame(true);

                            tempImage.Dispose();
                            tempImage = null;
                        }
                    }
                    else
                    {
                        SelectedPage.EditFrame(false);
                    }
                }
                else if (ke.KeyValue == 107 || ke.KeyValue == 187)
                {
                    //Plus, Equal Key pressed...crop in
                    if (SelectedPage.SelectedFrame != null)
                    {
                        Frame existingFrame = SelectedPage.SelectedFrame;
                        if (existingFrame != null && existingFrame.IsPicture)
                        {
                            // A crop rectangle with Right at 0 means the frame is empty, so plus
                            // does nothing and the key passes straight to the base handler.
                            if (existingFrame.CropRect.Right == 0) //empty picturebox; wait for Enter key press
                            {
                                base.OnKeyDown(ke);
                                return;
                            }
                            // Worked example: ImagePixelWidth 1000, CropRect (0,0,1000,750),
                            // FrameAspect 0.75. The step is 1000 / 5 = 200 by integer division, so
                            // newX 200, newWidth 600, newY 150 and newHeight 750 - 300 = 450.
                            int newX = existingFrame.CropRect.Left + existingFrame.ImagePixelWidth / cropfactor;
                            int newWidth = existingFrame.CropRect.Width - (existingFrame.ImagePixelWidth / cropfactor) * 2;
                            int newY = existingFrame.CropRect.Top + (int)(existingFrame.ImagePixelWidth / cropfactor * existingFrame.FrameAspect);
                            int newHeight = existingFrame.CropRect.Height - (int)(existingFrame.ImagePixelWidth / cropfactor * 2 * existingFrame.FrameAspect);

                            // A crop that would leave a width or height of zero or less is
                            // refused; the page is repainted either way.
                            if (newWidth > 0 && newHeight > 0)
                            {
                                existingFrame.CropRect = new Rectangle(newX, newY, newWidth, newHeight);
                                existingFrame.Update();
                            }

                            SelectedPage.PaintPage();
                        }
                    }
                }
                else if (ke.KeyValue == 109 || ke.KeyValue == 189)
                {
                    //Minus, Dash pressed
                    if (SelectedPage.SelectedFrame != null)
                    {
                        Frame existingFrame = SelectedPage.SelectedFrame;
                        if (existingFrame != null && existingFrame.IsPicture)
                        {
                            // Minus reverses plus. From (200,150,600,450) with the same image, the
                            // result is (0,0,1000,750).
                            int newX = existingFrame.CropRect.Left - (existingFrame.ImagePixelWidth / cropfactor);
                            int newWidth = existingFrame.CropRect.Width + (existingFrame.ImagePixelWidth / cropfactor) * 2;
                            int newY = existingFrame.CropRect.Top - (int)(existingFrame.ImagePixelWidth / cropfactor * existingFrame.FrameAspect);
                            int newHeight = existingFrame.CropRect.Height + (int)(existingFrame.ImagePixelWidth / cropfactor * 2 * existingFrame.FrameAspect);
                            // Zooming out is refused when the new left or top edge would fall
                            // below zero, or the crop width is zero. The key then passes to the
                            // base handler unchanged.
                            if (newX < 0 || newY < 0 || existingFrame.CropRect.Width == 0)
                            {
                                base.OnKeyDown(ke);
                                return;
                            }

                            existingFrame.CropRect = new Rectangle(newX, newY, newWidth, newHeight);
                            existingFrame.Update();

                            SelectedPage.PaintPage();
                        }
                    }
                }
            }

            // Every key, handled or not, reaches the base handler, and the status bar and toolbar
            // are refreshed.
            base.OnKeyDown(ke);
            FM.UpdateStatusBar();
            FM.UpdateToolbar();
        }

        /// <summary>
        /// The alignment and rotation handlers all share one guard: a selected frame exists, is
        /// editable, is a picture and has a file location. Otherwise only the cursor changes. Each
        /// one sets a single property and then calls Update to redraw the frame.
        /// </summary>
        internal void mnuLeft_Click(object sender, EventArgs e)
        {
            FM.Cursor = Cursors.WaitCursor;

            Frame f = SelectedPage.SelectedFrame;
            if (f != null && f.Editable && f.IsPicture && f.HasFileLocation)
            {
                f.HAlign = Frame.HorizontalAlignmentIndex.Left;
                f.Update();
            }

            FM.Cursor = Cursors.Default;
        }

        internal void mnuLRCenter_Click(object sender, EventArgs e)
        {
            FM.Cursor = Cursors.WaitCursor;

            Frame f = SelectedPage.SelectedFrame;
            if (f != null && f.Editable && f.IsPicture && f.HasFileLocation)
            {
                f.HAlign = Frame.HorizontalAlignmentIndex.Center;
                f.Update();
            }

            FM.Cursor = Cursors.Default;
        }

        internal void mnuRight_Click(object sender, EventArgs e)
        {
            FM.Cursor = Cursors.WaitCursor;

            Frame f = SelectedPage.SelectedFrame;
            if (f != null && f.Editable && f.IsPicture && f.HasFileLocation)
            {
                f.HAlign = Frame.HorizontalAlignmentIndex.Right;
                f.Update();
            }

            FM.Cursor = Cursors.Default;
        }

        /// <summary>
        /// These are the vertical counterparts of the left, centre and right handlers. They use the
        /// same guard and set VAlign instead of HAlign.
        /// </summary>
        internal void mnuTop_Click(object sender, EventArgs e)
        {
            FM.Cursor = Cursors.WaitCursor;

            Frame f = SelectedPage.SelectedFrame;
            if (f != null && f.Editable && f.IsPicture && f.HasFileLocation)
            {
                f.VAlign = Frame.VerticalAlignmentIndex.Top;
                f.Update();
            }

            FM.Cursor = Cursors.Default;
        }

        internal void mnuTBCenter_Click(object sender, EventArgs e)
        {
            FM.Cursor = Cursors.WaitCursor;

            Frame f = SelectedPage.SelectedFrame;
            if (f != null && f.Editable && f.IsPicture && f.HasFileLocation)
            {
                f.VAlign = Frame.VerticalAlignmentIndex.Center;
                f.Update();
            }

            FM.Cursor = Cursors.Default;
        }

        internal void mnuBottom_Click(object sender, EventArgs e)
        {
            FM.Cursor = Cursors.WaitCursor;

            Frame f = SelectedPage.SelectedFrame;
            if (f != null && f.Editable && f.IsPicture && f.HasFileLocation)
            {
                f.VAlign = Frame.VerticalAlignmentIndex.Bottom;
                f.Update();
            }

            FM.Cursor = Cursors.Default;
        }

        internal void mnuRotateLeft_Click(object sender, EventArgs e)
        {
            FM.Cursor = Cursors.WaitCursor;

            Frame f = SelectedPage.SelectedFrame;
            if (f != null && f.Editable && f.IsPicture && f.HasFileLocation)
            {
                // Rotation is lowered by 90 on each click, and this code does not wrap it, so
                // repeated clicks give 0, -90, -180 and so on.
                f.Rotation -= 90;
                f.Update();
            }

            FM.Cursor = Cursors.Default;
        }

        internal void mnuRotateRight_Click(object sender, EventArgs e)
        {
            FM.Cursor = Cursors.WaitCursor;

            Frame f = SelectedPage.SelectedFrame;
            if (f != null && f.Editable && f.IsPicture && f.HasFileLocation)
            {
                // Rotation is raised by 90 on each click without wrapping, so four clicks from 0
                // reach 360.
                f.Rotation += 90;
                f.Update();
            }

            FM.Cursor = Cursors.Default;
        }

        #endregion //Keyboard Functions
    }
}
