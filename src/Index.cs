// *************************************************************
// Table of Contents:
//		1. BackgroundTypes
//		2. IconIndex
//		3. HidePopupIndex
//		4. DocumentTypeIndex
//		5. BuiltInCropIndex
//		6. CoverFoilIndex
//		7. CoverCornersIndex
//		8. BindingIndex
//		9. CharSets
//      10. DocIDIndex
//      11. CoverLineIndex
// *************************************************************

using System;

namespace MimeVia
{
    #region BackgroundTypes Enumeration

    enum BackgroundTypes
    {
        Photo = 0,
        Grid = 1,
        User = 2,
        Color = 3,
        /// <summary>
        /// Solid and Default share Photo's value 0, so they compare equal to Photo and cannot be
        /// told apart once stored.
        /// </summary>
        Solid = Photo,
        Default = Photo,
    }
    #endregion

    #region IconIndex Enumeration
    
    enum IconIndex
    {
        Browse = 0,
        Covers = 1,
        Backgrounds = 5,
        Layouts = 7,
        LayoutsText = 9,
        Explorer = 13,
    }
    #endregion

    #region HidePopupIndex

    enum HidePopupIndex
    {
        /// <summary>
        /// Each member is a separate bit, so several can be combined in one mask with |. A new
        /// member needs the next unused bit, 0x40.
        /// </summary>
        CornersHelp				= 0x01,
        BrowseMessage			= 0x02,
        WallCalendarSquares     = 0x04,
        PlacePhotoExpertMode    = 0x08,
        LayoutExpertMode        = 0x10,
        PictureQualityWarning   = 0x20,
    }
    #endregion

    #region DocumentTypeIndex

    enum DocumentTypeIndex
    {
        /// <summary>
        /// Unknown is -1, so a zero value, the default of an unset field, reads as Album rather
        /// than Unknown.
        /// </summary>
        Unknown = -1,
        Album = 0,
        Calendar = 1,
        PostCard = 2,
        FoldedCard = 3,
        Default = Album,
    }
    #endregion

    #region BuiltInCropIndex

    enum BuiltInCropIndex
    {
        None = 0,
        Rectangle = 1,
        RoundedCorners = 2,
        Circle = 3,
        Ellipse = 4,
    }
    #endregion

    #region CoverFoilIndex

    enum CoverFoilIndex
    {
        /// <summary>
        /// Zero is Gold, so an unset value means Gold foil, not None.
        /// </summary>
        Gold = 0,
        Silver = 1,
        None = 2,
        Default = Gold,
    }
    #endregion

    #region CoverCornersIndex

    enum CoverCornersIndex
    {
        None = 0,
        RoundGold = 1,
        RoundSilver = 2,
        SquareGold = 3,
        SquareSilver = 4,
        Default = None,
    }
    #endregion

    #region BindingIndex

    enum BindingIndex
    {
        None = 0,
        Clamp = 1,
        WireO = 2,
        Perfect = 3,
        Case = 4,
        Jacket = 5,
        Special = 99,
        Default = None,
    }

    #endregion

    #region CharSet Enumeration
    /* Type of characterset for a text object */

    enum CharSets
    {
        /// <summary>
        /// Values match the Windows GDI charset constants of the same names, so they must not be
        /// renumbered.
        /// </summary>
        ANSI_CHARSET = 0,
        DEFAULT_CHARSET = 1,
        SYMBOL_CHARSET = 2,
        MAC_CHARSET = 77,
        SHIFTJIS_CHARSET = 128,
        HANGUL_CHARSET = 129,
        JOHAB_CHARSET = 130,
        GB2312_CHARSET = 134,
        CHINESEBIG5_CHARSET = 136,
        GREEK_CHARSET = 161,
        TURKISH_CHARSET = 162,
        VIETNAMESE_CHARSET = 163,
        HEBREW_CHARSET = 177,
        ARABIC_CHARSET = 178,
        BALTIC_CHARSET = 186,
        RUSSIAN_CHARSET = 204,
        THAI_CHARSET = 222,
        EASTEUROPE_CHARSET = 238,
        OEM_CHARSET = 255,
    }

    #endregion

    #region DocIDIndex
    /* Docs should be sorted by size type, ascending, and then small to
     * large, ascending.  New sizes added to any type should also be added
     * on a size type boundary.  New sizes added on odd boundaries can cause
     * the layout engine to mistakenly treat a smaller size as if it were
     * a larger one.
     */
    
    enum DocIDIndex
    {
        /// <summary>
        /// Each group keeps its own numeric range. Perfect-bound sizes run in hundreds (S 101–108,
        /// M 201–208, L 301–308) and cards in thousands, so a new size takes the next number inside
        /// its group, e.g. S 109, never one in the next group's range. 13 is unused.
        /// </summary>
        Unknown = 0,

        // Case-Bound
        DS20 = 1,
        DS40 = 2,
        DS60 = 3,
        DS80 = 4,

        // Mid-Size Case-Bound
        DM20 = 5,
        DM40 = 6,
        DM60 = 7,
        DM80 = 8,

        // Large Case-Bound
        DL20 = 9,
        DL40 = 10,
        DL60 = 11,
        DL80 = 12,

        // Wall Calendar Sizes
        WCAL = 14,

        // Desk Top Calendar
        DCAL = 15,

        // Perfect-Bound Small
        S30 = 101,
        S40 = 102,
        S50 = 103,
        S60 = 104,
        S70 = 105,
        S80 = 106,
        S100 = 107,
        S120 = 108,

        // Perfect-Bound Medium
        M30 = 201,
        M40 = 202,
        M50 = 203,
        M60 = 204,
        M70 = 205,
        M80 = 206,
        M100 = 207,
        M120 = 208,

        // Perfect-Bound Large
        L30 = 301,
        L40 = 302,
        L50 = 303,
        L60 = 304,
        L70 = 305,
        L80 = 306,
        L100 = 307,
        L120 = 308,

        // Promotional Photo Book
        PROMO = 401,

        // Post Cards - Rounded Corners
        PC01 = 3001,
        PC02 = 3002,
        PC05 = 3003,
        PC10 = 3004,
        PC20 = 3005,

        // Portrait Post Cards - Folded
        FCP01 = 4001,
        FCP02 = 4002,
        FCP05 = 4003,
        FCP10 = 4004,
        FCP20 = 4005,

        // Landscape Post Cards - Folded
        FCL01 = 5001,
        FCL02 = 5002,
        FCL05 = 5003,
        FCL10 = 5004,
        FCL20 = 5005,
    }

    #endregion

    #region CoverLineIndex
    /* Starting tab of the cover editor (frmSpread.GetCoverText) */

    static class CoverLineIndex
    {
        /// <summary>
        /// Tab indices are zero-based: Line1 is tab 0 and Line3 is tab 2.
        /// </summary>
        internal const int Line1 = 0;
        internal const int Line3 = 2;
    }

    #endregion
}
