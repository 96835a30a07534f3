/*
 * Numbers the assistant's help topics with explicit values, so each topic keeps its integer when
 * members are added.
 */
namespace MimeVia
{
    enum AssistantModeIndex
    {
        Start = 0,
        PromptCover = 1,
        AboutLayoutWText = 2,
        AboutCovers = 3,
        AboutBackgrounds = 4,
        AboutLayouts = 5,
        AboutExplorer = 6,
        AboutSave = 7,
        AboutOrder = 8,
        AboutBackgroundApply = 9,
        AboutCoverTextApply = 10,
        AboutUpload = 11,
        AboutBrowse = 12,
        AboutSpread = 13,
        AboutCoverText = 14,
        AboutLayoutWOText = 15,
        AboutPicture = 16,
        AboutText = 17,
        AboutEditMenu = 18,
        AboutMyPhotos = 19,
        AboutPhotos = 20,
        Blank = 21,
        /// <summary>
        /// Default, AboutTextLayouts and AboutLayoutProxies are aliases that share the values of
        /// Start, AboutLayoutWText and AboutLayoutWOText.
        /// </summary>
        Default = Start,
        AboutTextLayouts = AboutLayoutWText,
        AboutLayoutProxies = AboutLayoutWOText,
        /// <summary>
        /// The numbering continues at 22, right after Blank at 21.
        /// </summary>
        AboutPhotoBrowser = 22,
        AboutPhotoBrowserWallCalendar = 23,
        AboutWallCalendarBackgrounds = 24,
    }
}
