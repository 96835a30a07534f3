using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace MimeVia
{
	/// <summary>
	/// A picture or text frame of a page. Geometry is held in page units (PFL),
	/// the display state (pb*) in screen pixels; the Page draws pbImage and hit-tests pb* itself.
	/// </summary>
	internal class Frame : IDisposable
	{
		internal enum ColorSpaceIndex { RGB, sRGB, CMYK, K }
		internal enum HorizontalAlignmentIndex { Left, Center, Right }
		internal enum VerticalAlignmentIndex { Top, Center, Bottom }
		internal enum PictureQualityIndex { NoPicture, Bad, Moderate, Good }
		internal enum GroupTypeIndex { None = 0, CalendarSquare = 1 }
		// the value is the print resolution in pixels per inch
		internal enum ImageResolutionIndex { Normal = 150, Professional = 300 }
		internal enum ImageEnhanceIndex { Enhance, NotEnhanced }
		internal enum RenderingIntentIndex { Perceptual, AbsoluteColorimetric, RelativeColorimetric, Saturation }
		internal enum ContainerTypeIndex { Picture, Text }
		internal class FrameEventArgs : EventArgs { }
		internal delegate void FrameEventHandler(object sender, FrameEventArgs args);

		internal event FrameEventHandler FrameEvent;

		// longest side of the working copy of the photo kept for the screen
		private const int DisplayImageSize = 1600;

		private Page mParent;
		private bool mEditable = true;
		private bool mMoveable = true;
		private bool mIsDirty;
		private ContainerTypeIndex mContainerType = ContainerTypeIndex.Picture;
		private Rectangle mFrameRect;

		// display state
		private int mpbLeft, mpbTop, mpbWidth, mpbHeight;
		private Image mpbImage;
		private BorderStyle mpbBorderStyle = BorderStyle.None;

		// split frames
		private Frame mLeftHalf, mRightHalf;

		// picture
		private string mFileLocation = "";
		private string mMasterFileLocation = "";
		private string mSavedFileLocation = "";
		private Rectangle mImageRect;
		private Rectangle mCropRect;
		private bool mFitFrame = true;
		private int mRotation;
		private HorizontalAlignmentIndex mHAlign = HorizontalAlignmentIndex.Center;
		private VerticalAlignmentIndex mVAlign = VerticalAlignmentIndex.Center;
		private BuiltInCropIndex mBuiltInCrop = BuiltInCropIndex.None;
		private BuiltInCropIndex mBuiltInCropDefault = BuiltInCropIndex.None;
		private bool mShowPictureBorder;
		private bool mShowPictureEdge;
		private double mPictureBorderWidth;
		private Color mPictureBorderColor = Color.White;
		private ImageResolutionIndex mImageResolution = ImageResolutionIndex.Normal;
		private double mSubsampleRate = 1.5;
		private int mJPEGQuality = 85;
		private RenderingIntentIndex mRenderingIntent = RenderingIntentIndex.RelativeColorimetric;
		private ImageEnhanceIndex mEnhanceImage = ImageEnhanceIndex.Enhance;

		// working copy of the photo: cropped, rotated, reduced for the screen
		private Image mFrameImage;
		private string mFrameImageKey;
		private int mImagePixelWidth, mImagePixelHeight;

		// text
		private string mSourceText = "";
		private string mTextFont = "Arial";
		private float mTextSize = 12f;
		private Color mTextColor = Color.Black;
		private bool mTextBold, mTextItalic;
		private byte mTextEncoding;
		private Color mTextBackgroundColor = Color.Transparent;
		private int mDateIndex;
		private string mDateAction = "";

		// path
		private Color mFillColor = Color.White;
		private Color mStrokeColor = Color.Black;
		private ColorSpaceIndex mFillColorSpace = ColorSpaceIndex.K;
		private ColorSpaceIndex mStrokeColorSpace = ColorSpaceIndex.K;
		private ColorSpaceIndex mTextColorSpace = ColorSpaceIndex.K;
		private bool mFill, mStroke, mClip;
		private double mStrokeWidth = 0.5;
		private double mBleed;

		// grouping
		private GroupTypeIndex mGroupType = GroupTypeIndex.None;
		private int mGroupID;

		/// <summary>
		/// A null fileLocation keeps both paths empty; otherwise the master path starts as the same
		/// file.
		/// </summary>
		internal Frame(Page parent, string fileLocation)
		{
			mParent = parent;
			if (fileLocation != null)
			{
				mFileLocation = fileLocation;
				mMasterFileLocation = fileLocation;
			}
		}

		// Setters of the frame's content take no effect while the frame is not editable;
		// callers switch Editable on around their changes.
		private void Set<T>(ref T field, T value)
		{
			// Values written while not editable are dropped without notice, and an equal value
			// leaves IsDirty as it is.
			if (mEditable)
			{
				if (!Equals(field, value))
				{
					field = value;
					IsDirty = true;
				}
			}
		}

		#region Geometry (page units)

		internal Rectangle FrameRect
		{
			get { return mFrameRect; }
			set { Set(ref mFrameRect, value); }
		}

		internal void SetBounds(int x, int y, int width, int height)
		{
			FrameRect = new Rectangle(x, y, width, height);
		}

		internal int Left { get { return mFrameRect.Left; } }
		internal int Top { get { return mFrameRect.Top; } }
		internal int Width { get { return mFrameRect.Width; } }
		internal int Height { get { return mFrameRect.Height; } }

		/// <summary> height / width </summary>
		internal double FrameAspect
		{
			// A zero width gives 1.0 instead of dividing by zero; AspectRatio does the same for a
			// zero height.
			get { return (mFrameRect.Width == 0) ? 1.0 : (double)mFrameRect.Height / (double)mFrameRect.Width; }
		}

		/// <summary> width / height </summary>
		internal double AspectRatio
		{
			get { return (mFrameRect.Height == 0) ? 1.0 : (double)mFrameRect.Width / (double)mFrameRect.Height; }
		}

		/// <summary> The index of the frame in its page's frames. </summary>
		internal int ZPosition
		{
			// -1 for a frame without a page or not found among its page's frames.
			get { return (mParent != null && mParent.Frames != null) ? mParent.Frames.IndexOf(this) : -1; }
		}

		internal bool IsFullPageFrame
		{
			get
			{
				if (mParent == null)
					return false;
				Page page = mParent.GetAsBrowsePage();
				// Sizes are compared with the browse page's, so a frame that reaches past the page
				// edges counts as full-page too.
				return (mFrameRect.Left <= 0 && mFrameRect.Top <= 0 &&
					mFrameRect.Right >= page.Width && mFrameRect.Bottom >= page.Height);
			}
		}

		#endregion

		#region Display state (screen pixels)

		internal int pbLeft { get { return mpbLeft; } set { mpbLeft = value; } }
		internal int pbTop { get { return mpbTop; } set { mpbTop = value; } }
		internal int pbWidth { get { return mpbWidth; } set { mpbWidth = value; } }
		internal int pbHeight { get { return mpbHeight; } set { mpbHeight = value; } }
		internal Size pbSize { get { return new Size(mpbWidth, mpbHeight); } }
		internal Image pbImage { get { return mpbImage; } }
		internal BorderStyle pbBorderStyle { get { return mpbBorderStyle; } set { mpbBorderStyle = value; } }

		/// <summary> The photo as cropped and rotated, reduced for the screen. </summary>
		internal Image FrameImage { get { return mFrameImage; } }

		#endregion

		#region Kind, state, ownership

		internal ContainerTypeIndex ContainerType
		{
			set { Set(ref mContainerType, value); }
		}

		internal bool IsPicture { get { return mContainerType == ContainerTypeIndex.Picture; } }
		internal bool IsText { get { return mContainerType == ContainerTypeIndex.Text; } }

		internal bool Editable
		{
			get { return mEditable; }
			// callers switch it on and back around their changes, so it does not mark the frame dirty
			set { mEditable = value; }
		}

		internal bool Moveable
		{
			get { return mMoveable; }
			set { Set(ref mMoveable, value); }
		}

		internal bool IsEmpty
		{
			// A picture frame whose file has gone from disk counts as empty.
			get { return IsPicture ? !HasFileLocation : !HasSourceText; }
		}

		// a change is passed on to the page, which passes it on to the document
		internal bool IsDirty { get { return mIsDirty; } set { mIsDirty = value; if (mParent != null) mParent.IsDirty = value; } }

		internal void ForceDirty(bool state)
		{
			lock (this)
			{
				// Only this frame's flag changes; unlike IsDirty, the page is not told.
				mIsDirty = state;
			}
		}

		internal Page Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}

		private frmSpread Doc
		{
			get { return (mParent != null && mParent.FM != null) ? mParent.FM.Doc : null; }
		}

		#endregion

		#region Split frames

		internal Frame LeftHalf { get { return mLeftHalf; } set { mLeftHalf = value; } }
		internal Frame RightHalf { get { return mRightHalf; } set { mRightHalf = value; } }

		internal bool IsSplit
		{
			// Both halves must be set and distinct; a frame linked to the same frame twice is not
			// split.
			get { return mLeftHalf != null && mRightHalf != null && mLeftHalf != mRightHalf; }
		}

		private Frame OtherHalf
		{
			get
			{
				if (!IsSplit)
					return null;
				// Any frame that is not the left half gets the left half back.
				return (this == mLeftHalf) ? mRightHalf : mLeftHalf;
			}
		}

		/// <summary> Gives this half the photo and its settings of the other half. </summary>
		internal void SyncSplitFrame()
		{
			Frame other = OtherHalf;
			if (other == null)
				return;
			lock (this)
			{
				// Fields are written directly, so the copy happens even while this half is not
				// editable; its place, ImageRect, text and built-in crop stay its own.
				mContainerType = other.mContainerType;
				mFileLocation = other.mFileLocation;
				mMasterFileLocation = other.mMasterFileLocation;
				mCropRect = other.mCropRect;
				mRotation = other.mRotation;
				mFitFrame = other.mFitFrame;
				mHAlign = other.mHAlign;
				mVAlign = other.mVAlign;
				mShowPictureBorder = other.mShowPictureBorder;
				mShowPictureEdge = other.mShowPictureEdge;
				mPictureBorderWidth = other.mPictureBorderWidth;
				mPictureBorderColor = other.mPictureBorderColor;
				mImageResolution = other.mImageResolution;
				mSubsampleRate = other.mSubsampleRate;
				mJPEGQuality = other.mJPEGQuality;
				mRenderingIntent = other.mRenderingIntent;
				mEnhanceImage = other.mEnhanceImage;
				// Marks only this half; the page is not told here.
				mIsDirty = true;
			}
		}

		#endregion

		#region Picture content

		internal string FileLocation
		{
			get { return mFileLocation; }
			// Null becomes "" so HasFileLocation and the image key never see null.
			set { Set(ref mFileLocation, (value == null) ? "" : value); }
		}

		/// <summary>
		/// Checks the disk on every call, so the answer can change without any setter running.
		/// </summary>
		internal bool HasFileLocation { get { return mFileLocation != null && mFileLocation.Length > 0 && File.Exists(mFileLocation); } }

		internal string MasterFileLocation
		{
			get { return mMasterFileLocation; }
			set { Set(ref mMasterFileLocation, value); }
		}

		internal string SavedFileLocation
		{
			get { return mSavedFileLocation; }
			// Bypasses Set: it is kept even while not editable and never marks the frame dirty.
			set { mSavedFileLocation = (value == null) ? "" : value; }
		}

		/// <summary> Where the image sits in the frame, in page units relative to the frame. </summary>
		internal Rectangle ImageRect
		{
			get { return mImageRect; }
			set { Set(ref mImageRect, value); }
		}

		/// <summary> The part of the photo shown, in pixels of the source photo; empty for none. </summary>
		internal Rectangle CropRect
		{
			get { return mCropRect; }
			set { Set(ref mCropRect, value); }
		}

		internal bool HasCrop { get { return mCropRect.Width > 0 && mCropRect.Height > 0; } }

		internal int ImagePixelWidth { get { return mImagePixelWidth; } }

		internal bool FitFrame
		{
			get { return mFitFrame; }
			set { Set(ref mFitFrame, value); }
		}

		/// <summary> Clockwise rotation of the photo: 0, 90, 180 or 270. </summary>
		internal int Rotation
		{
			get { return mRotation; }
			// Normalised into 0..359: -90 becomes 270 and 450 becomes 90; any angle but 90, 180 or
			// 270 is drawn unrotated.
			set { Set(ref mRotation, ((value % 360) + 360) % 360); }
		}

		internal HorizontalAlignmentIndex HAlign
		{
			get { return mHAlign; }
			set { Set(ref mHAlign, value); }
		}

		internal VerticalAlignmentIndex VAlign
		{
			get { return mVAlign; }
			set { Set(ref mVAlign, value); }
		}

		internal BuiltInCropIndex BuiltInCrop
		{
			get { return mBuiltInCrop; }
			set { Set(ref mBuiltInCrop, value); }
		}

		internal BuiltInCropIndex BuiltInCropDefault
		{
			get { return mBuiltInCropDefault; }
			set { Set(ref mBuiltInCropDefault, value); }
		}

		internal bool ShowPictureBorder
		{
			get { return mShowPictureBorder; }
			set { Set(ref mShowPictureBorder, value); }
		}

		internal bool ShowPictureEdge
		{
			get { return mShowPictureEdge; }
			set { Set(ref mShowPictureEdge, value); }
		}

		/// <summary> Width of the picture border in mm. </summary>
		internal double PictureBorderWidth
		{
			get { return mPictureBorderWidth; }
			set { Set(ref mPictureBorderWidth, value); }
		}

		internal Color PictureBorderColor
		{
			get { return mPictureBorderColor; }
			set { Set(ref mPictureBorderColor, value); }
		}

		/// <summary> Width of the picture edge line in mm (1 point, the stroke width written for the edge). </summary>
		internal double PictureEdgeWidth { get { return 25.4 / 72.0; } }

		internal bool AllowPictureBorder { get { return IsPicture && !IsFullPageFrame; } }

		internal ImageResolutionIndex ImageResolution
		{
			get { return mImageResolution; }
			set { Set(ref mImageResolution, value); }
		}

		internal double SubsampleRate
		{
			get { return mSubsampleRate; }
			set { Set(ref mSubsampleRate, value); }
		}

		internal double SubsampleRateDefault { get { return 1.5; } }

		internal int JPEGQuality
		{
			get { return mJPEGQuality; }
			set { Set(ref mJPEGQuality, value); }
		}

		internal int JPEGQualityDefault { get { return 85; } }

		internal RenderingIntentIndex RenderingIntent
		{
			get { return mRenderingIntent; }
			set { Set(ref mRenderingIntent, value); }
		}

		internal ImageEnhanceIndex EnhanceImage
		{
			get { return mEnhanceImage; }
			set { Set(ref mEnhanceImage, value); }
		}

		#endregion

		#region Text, colours, groups

		internal string SourceText
		{
			// A date frame shows the computed date once a document is reachable, while
			// HasSourceText and IsEmpty still look at the stored text.
			get { return (mDateIndex > 0 && Doc != null) ? DateText : mSourceText; }
			set { Set(ref mSourceText, (value == null) ? "" : value); }
		}

		internal bool HasSourceText { get { return mSourceText != null && mSourceText.Trim().Length > 0; } }

		internal string TextFont
		{
			get { return mTextFont; }
			set { Set(ref mTextFont, value); }
		}

		/// <summary> Text size in points. </summary>
		internal float TextSize
		{
			get { return mTextSize; }
			set { Set(ref mTextSize, value); }
		}

		/// <summary> Line distance in points. </summary>
		internal float TextLead { get { return mTextSize * 1.2f; } }

		internal Color TextColor
		{
			get { return mTextColor; }
			set { Set(ref mTextColor, value); }
		}

		internal bool TextBold
		{
			get { return mTextBold; }
			set { Set(ref mTextBold, value); }
		}

		internal bool TextItalic
		{
			get { return mTextItalic; }
			set { Set(ref mTextItalic, value); }
		}

		internal byte TextEncoding
		{
			get { return mTextEncoding; }
			set { Set(ref mTextEncoding, value); }
		}

		internal Color TextBackgroundColor
		{
			get { return mTextBackgroundColor; }
			set { Set(ref mTextBackgroundColor, value); }
		}

		internal int DateIndex
		{
			get { return mDateIndex; }
			set { Set(ref mDateIndex, value); }
		}

		internal string DateAction
		{
			get { return mDateAction; }
			set { Set(ref mDateAction, value); }
		}

		// The text of a calendar's date frame, from the document's start and the page's place:
		// the first page holds the year, the next pages one month each.
		private string DateText
		{
			get
			{
				frmSpread doc = Doc;
				// Pages 1 and 2 both give the start month, page 3 the next: with StartMonth 11,
				// page 4 counts 12 months, so month 1 of StartYear + 1.
				int months = doc.StartMonth - 1 + Math.Max(0, mParent.GetAsBrowsePage().PageNo - 2);
				int month = months % 12 + 1, year = doc.StartYear + months / 12;
				// The cell of the 1st is the month's first-day offset counted from StartWeekday;
				// the + 7 keeps the remainder from going negative. With that at 3, DateIndex 1 to
				// 3 give a day below 1 and show nothing, and 4 shows 1.
				int day = mDateIndex - (mParent.GetFirstDayOfMonthOffset(month, year) - doc.StartWeekday + 7) % 7;
				switch (mDateAction)
				{
					case "year":
						return year.ToString();
					case "month":
						return mParent.GetMonthName(month);
					case "weekday":
						// Wraps into 1..7: StartWeekday 2 with DateIndex 7 gives 2 again.
						return mParent.GetWeekdayName((doc.StartWeekday + mDateIndex - 1) % 7 + 1);
					case "day":
						return (day < 1) ? "" : mParent.GetDayDate(day, month, year).ToString();
				}
				// An unknown action falls back to the stored text.
				return mSourceText;
			}
		}

		internal Color FillColor
		{
			get { return mFillColor; }
			set { Set(ref mFillColor, value); }
		}

		internal Color StrokeColor
		{
			get { return mStrokeColor; }
			set { Set(ref mStrokeColor, value); }
		}

		internal ColorSpaceIndex FillColorSpace
		{
			get { return mFillColorSpace; }
			set { Set(ref mFillColorSpace, value); }
		}

		internal ColorSpaceIndex StrokeColorSpace
		{
			get { return mStrokeColorSpace; }
			set { Set(ref mStrokeColorSpace, value); }
		}

		internal ColorSpaceIndex TextColorSpace
		{
			get { return mTextColorSpace; }
			set { Set(ref mTextColorSpace, value); }
		}

		internal bool Fill
		{
			get { return mFill; }
			set { Set(ref mFill, value); }
		}

		internal bool Stroke
		{
			get { return mStroke; }
			set { Set(ref mStroke, value); }
		}

		internal bool Clip
		{
			get { return mClip; }
			set { Set(ref mClip, value); }
		}

		/// <summary> Stroke width in points. </summary>
		internal double StrokeWidth
		{
			get { return mStrokeWidth; }
			set { Set(ref mStrokeWidth, value); }
		}

		internal double Bleed
		{
			get { return mBleed; }
			set { Set(ref mBleed, value); }
		}

		internal GroupTypeIndex GroupType
		{
			get { return mGroupType; }
			set { Set(ref mGroupType, value); }
		}

		internal int GroupID
		{
			get { return mGroupID; }
			set { Set(ref mGroupID, value); }
		}

		#endregion

		#region Lifecycle

		/// <summary>
		/// Copies the properties of src. The frame keeps its own place (FrameRect, pb*) and split links:
		/// SwapFrames exchanges the contents of frames on different pages, and CopyPageTo sets FrameRect itself.
		/// </summary>
		internal void CopyFrameFrom(Frame src)
		{
			if (src == null || ReferenceEquals(src, this))
				return;
			lock (this)
			{
				// Assigned directly, so src's values arrive even while this frame is not editable;
				// Editable itself comes from src.
				mEditable = src.mEditable;
				mMoveable = src.mMoveable;
				mContainerType = src.mContainerType;
				mFileLocation = src.mFileLocation;
				mMasterFileLocation = src.mMasterFileLocation;
				mSavedFileLocation = src.mSavedFileLocation;
				mImageRect = src.mImageRect;
				mCropRect = src.mCropRect;
				mFitFrame = src.mFitFrame;
				mRotation = src.mRotation;
				mHAlign = src.mHAlign;
				mVAlign = src.mVAlign;
				mBuiltInCrop = src.mBuiltInCrop;
				mBuiltInCropDefault = src.mBuiltInCropDefault;
				mShowPictureBorder = src.mShowPictureBorder;
				mShowPictureEdge = src.mShowPictureEdge;
				mPictureBorderWidth = src.mPictureBorderWidth;
				mPictureBorderColor = src.mPictureBorderColor;
				mImageResolution = src.mImageResolution;
				mSubsampleRate = src.mSubsampleRate;
				mJPEGQuality = src.mJPEGQuality;
				mRenderingIntent = src.mRenderingIntent;
				mEnhanceImage = src.mEnhanceImage;
				mSourceText = src.mSourceText;
				mTextFont = src.mTextFont;
				mTextSize = src.mTextSize;
				mTextColor = src.mTextColor;
				mTextBold = src.mTextBold;
				mTextItalic = src.mTextItalic;
				mTextEncoding = src.mTextEncoding;
				mTextBackgroundColor = src.mTextBackgroundColor;
				mDateIndex = src.mDateIndex;
				mDateAction = src.mDateAction;
				mFillColor = src.mFillColor;
				mStrokeColor = src.mStrokeColor;
				mFillColorSpace = src.mFillColorSpace;
				mStrokeColorSpace = src.mStrokeColorSpace;
				mTextColorSpace = src.mTextColorSpace;
				mFill = src.mFill;
				mStroke = src.mStroke;
				mClip = src.mClip;
				mStrokeWidth = src.mStrokeWidth;
				mBleed = src.mBleed;
				mGroupType = src.mGroupType;
				mGroupID = src.mGroupID;
				// The working image is not copied; UpdateImage replaces it only if file, crop or
				// rotation now differ from its key.
				IsDirty = true;
			}
		}

		/// <summary> Resets the frame to a new, empty picture frame. </summary>
		internal void Clear()
		{
			lock (this)
			{
				// Editable, FrameRect and the pb* display state are left as they are; pbImage
				// keeps showing the old content until DrawFrame runs.
				DropImages();
				mContainerType = ContainerTypeIndex.Picture;
				mMoveable = true;
				mLeftHalf = null;
				mRightHalf = null;
				mFileLocation = "";
				mMasterFileLocation = "";
				mSavedFileLocation = "";
				mImageRect = Rectangle.Empty;
				mCropRect = Rectangle.Empty;
				mFitFrame = true;
				mRotation = 0;
				mHAlign = HorizontalAlignmentIndex.Center;
				mVAlign = VerticalAlignmentIndex.Center;
				mBuiltInCrop = BuiltInCropIndex.None;
				mBuiltInCropDefault = BuiltInCropIndex.None;
				mShowPictureBorder = false;
				mShowPictureEdge = false;
				mPictureBorderWidth = 0.0;
				mPictureBorderColor = Color.White;
				mImageResolution = ImageResolutionIndex.Normal;
				mSubsampleRate = SubsampleRateDefault;
				mJPEGQuality = JPEGQualityDefault;
				mRenderingIntent = RenderingIntentIndex.RelativeColorimetric;
				mEnhanceImage = ImageEnhanceIndex.Enhance;
				ClearTextFields();
				mTextFont = "Arial";
				mTextSize = 12f;
				mTextColor = Color.Black;
				mTextBold = false;
				mTextItalic = false;
				mTextEncoding = 0;
				mTextBackgroundColor = Color.Transparent;
				mFillColor = Color.White;
				mStrokeColor = Color.Black;
				mFillColorSpace = ColorSpaceIndex.K;
				mStrokeColorSpace = ColorSpaceIndex.K;
				mTextColorSpace = ColorSpaceIndex.K;
				mFill = false;
				mStroke = false;
				mClip = false;
				mStrokeWidth = 0.5;
				mBleed = 0.0;
				mGroupType = GroupTypeIndex.None;
				mGroupID = 0;
				IsDirty = true;
			}
		}

		/// <summary> Drops the image data and the crop; the rotation and alignment stay. </summary>
		internal void ClearImage()
		{
			lock (this)
			{
				// MasterFileLocation and SavedFileLocation are kept.
				DropImages();
				mFileLocation = "";
				mImageRect = Rectangle.Empty;
				mCropRect = Rectangle.Empty;
				IsDirty = true;
			}
		}

		/// <summary> Removes the photo so that a new one can be placed. </summary>
		internal void NewImage()
		{
			lock (this)
			{
				ClearImage();
				mRotation = 0;
			}
		}

		/// <summary> Makes the frame a new, empty text frame. </summary>
		internal void NewText()
		{
			lock (this)
			{
				ClearImage();
				// Font, size, colours and encoding of the last text are kept.
				mContainerType = ContainerTypeIndex.Text;
				mHAlign = HorizontalAlignmentIndex.Left;
				mVAlign = VerticalAlignmentIndex.Top;
				ClearTextFields();
			}
		}

		internal void ClearText()
		{
			lock (this)
			{
				ClearTextFields();
				IsDirty = true;
			}
		}

		private void ClearTextFields()
		{
			mSourceText = "";
			mDateIndex = 0;
			mDateAction = "";
		}

		private void DropImages()
		{
			if (mFrameImage != null)
			{
				mFrameImage.Dispose();
				mFrameImage = null;
			}
			// Zero sizes make GetPictureQuality load the photo again before judging it.
			mFrameImageKey = null;
			mImagePixelWidth = 0;
			mImagePixelHeight = 0;
		}

		/// <summary>
		/// Reloads the working copy of the photo (cropped, rotated, reduced for the screen)
		/// when the photo, its crop or its rotation changed.
		/// </summary>
		internal void UpdateImage()
		{
			lock (this)
			{
				if (!IsPicture || !HasFileLocation || !File.Exists(mFileLocation))
				{
					DropImages();
					return;
				}
				// Only file, crop and rotation make up the key; alignment, fit and borders act
				// when placing, not in the working image.
				string key = string.Format("{0}|{1}|{2}", mFileLocation, mCropRect, mRotation);
				if (mFrameImage != null && key == mFrameImageKey)
					return;

				DropImages();
				Bitmap source = LoadSource();
				// An unreadable file leaves no working image and no key, so the next call tries
				// again.
				if (source == null)
					return;
				try
				{
					mImagePixelWidth = source.Width;
					mImagePixelHeight = source.Height;
					Rectangle crop = SourceCrop(source.Size);
					// A 4000 x 3000 crop gives 0.4 and 1600 x 1200; smaller crops are never
					// enlarged.
					double reduce = Math.Min(1.0, (double)DisplayImageSize / Math.Max(crop.Width, crop.Height));
					int w = Math.Max(1, (int)Math.Round(crop.Width * reduce));
					// At least 1 pixel, for crops far longer than wide.
					int h = Math.Max(1, (int)Math.Round(crop.Height * reduce));
					Bitmap work = new Bitmap(w, h, PixelFormat.Format32bppArgb);
					using (Graphics g = Graphics.FromImage(work))
					{
						g.InterpolationMode = InterpolationMode.HighQualityBicubic;
						g.PixelOffsetMode = PixelOffsetMode.HighQuality;
						g.DrawImage(source, new Rectangle(0, 0, w, h), crop, GraphicsUnit.Pixel);
					}
					// Rotated after reducing, so the 1600 limit holds for the longer side either
					// way; the crop is taken in unrotated source pixels.
					work.RotateFlip(RotateType);
					mFrameImage = work;
					mFrameImageKey = key;
				}
				finally
				{
					source.Dispose();
				}
			}
		}

		/// <summary> Cleans up the frame after a change and lets the page refresh it and its twin. </summary>
		internal void Update()
		{
			lock (this)
			{
				UpdateImage();
				DrawFrame();
			}

			// The other half copies this half's settings, so the half just edited wins; its event
			// fires before this one's.
			Frame other = OtherHalf;
			if (other != null)
			{
				other.SyncSplitFrame();
				other.UpdateImage();
				other.DrawFrame();
				other.OnFrameEvent();
			}

			OnFrameEvent();
		}

		private void OnFrameEvent()
		{
			// Read once so an unsubscribe between test and call cannot leave a null handler.
			FrameEventHandler handler = FrameEvent;
			if (handler != null)
				handler(this, new FrameEventArgs());
		}

		public void Dispose()
		{
			lock (this)
			{
				DropImages();
				if (mpbImage != null)
				{
					mpbImage.Dispose();
					mpbImage = null;
				}
			}
		}

		#endregion

		#region Drawing

		private RotateFlipType RotateType
		{
			get
			{
				switch (mRotation)
				{
					case 90:
						return RotateFlipType.Rotate90FlipNone;
					case 180:
						return RotateFlipType.Rotate180FlipNone;
					case 270:
						return RotateFlipType.Rotate270FlipNone;
					default:
						return RotateFlipType.RotateNoneFlipNone;
				}
			}
		}

		private Bitmap LoadSource()
		{
			try
			{
				// read through a stream copy so that the file is not kept locked
				using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(mFileLocation)))
				using (Image img = Image.FromStream(ms))
				{
					return new Bitmap(img);
				}
			}
			catch (Exception)
			{
				// Any read or decode error means no photo; callers test for null.
				return null;
			}
		}

		// The crop in source pixels, limited to the photo; the whole photo without a crop.
		private Rectangle SourceCrop(Size source)
		{
			Rectangle all = new Rectangle(Point.Empty, source);
			if (!HasCrop)
				return all;
			Rectangle crop = Rectangle.Intersect(mCropRect, all);
			// A crop wholly outside the photo falls back to the whole photo.
			return (crop.Width > 0 && crop.Height > 0) ? crop : all;
		}

		// Where an image of size img goes in box: filling the box when fitted to the frame,
		// else shown whole; aligned by HAlign and VAlign.
		private RectangleF PlaceImage(SizeF img, RectangleF box)
		{
			double sx = box.Width / img.Width;
			double sy = box.Height / img.Height;
			// Fitting takes the larger scale so the box is covered and the excess clipped, else
			// the smaller so all of it shows: a 400 x 300 image in a 200 x 200 box becomes 267 x
			// 200 fitted, 200 x 150 not.
			double s = mFitFrame ? Math.Max(sx, sy) : Math.Min(sx, sy);
			float w = (float)(img.Width * s);
			float h = (float)(img.Height * s);
			float x = box.Left, y = box.Top;
			switch (mHAlign)
			{
				case HorizontalAlignmentIndex.Center:
					x += (box.Width - w) / 2f;
					break;
				case HorizontalAlignmentIndex.Right:
					x += box.Width - w;
					break;
			}
			switch (mVAlign)
			{
				case VerticalAlignmentIndex.Center:
					y += (box.Height - h) / 2f;
					break;
				case VerticalAlignmentIndex.Bottom:
					y += box.Height - h;
					break;
			}
			return new RectangleF(x, y, w, h);
		}

		// The box the photo is placed in, in the units of this half's width w: a split photo
		// spans both halves, this half shows its part of it.
		private RectangleF SplitBox(float w, float h)
		{
			Frame other = OtherHalf;
			if (other == null || mFrameRect.Width <= 0)
				return new RectangleF(0, 0, w, h);
			// With halves of 100 and 150 page units at 2 pixels per unit, both boxes are 500 wide:
			// the left half's starts at 0, the right half's at -200.
			float unit = w / mFrameRect.Width;
			float otherWidth = other.mFrameRect.Width * unit;
			if (this == mLeftHalf)
				return new RectangleF(0, 0, w + otherWidth, h);
			return new RectangleF(-otherWidth, 0, w + otherWidth, h);
		}

		// pixels (of an image w wide for this frame) per mm on the page
		private double PixelsPerMM(int w)
		{
			frmSpread doc = Doc;
			// The document's scale comes first; without it a screen-sized image counts at 96 dpi
			// and any other at the print resolution, e.g. Normal 150 x 1.5 = 225 per inch, about
			// 8.86 per mm.
			if (doc != null && mFrameRect.Width > 0)
				return w / (mFrameRect.Width * doc.PFLToMMMultiplier);
			if (mpbWidth > 0 && w == mpbWidth)
				return 96.0 / 25.4;
			return ((int)mImageResolution * mSubsampleRate) / 25.4;
		}

		// The shape of the built-in crop over rect.
		private GraphicsPath CropPath(Rectangle rect)
		{
			switch (mBuiltInCrop)
			{
				case BuiltInCropIndex.RoundedCorners:
					return GetRoundedRectanglePath(rect);
				case BuiltInCropIndex.Circle:
					return GetCirclePath(rect);
				case BuiltInCropIndex.Ellipse:
					return GetEllipsePath(rect);
				default:
					GraphicsPath path = new GraphicsPath();
					path.AddRectangle(rect);
					return path;
			}
		}

		internal GraphicsPath GetEllipsePath(Rectangle rect)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(rect);
			return path;
		}

		internal GraphicsPath GetCirclePath(Rectangle rect)
		{
			int d = Math.Min(rect.Width, rect.Height);
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(rect.Left + (rect.Width - d) / 2, rect.Top + (rect.Height - d) / 2, d, d);
			return path;
		}

		internal GraphicsPath GetRoundedRectanglePath(Rectangle rect)
		{
			// the corner size the album writer uses: a twentieth of the longer side
			int arc = Math.Max(1, Math.Max(rect.Width, rect.Height) / 20) * 2;
			arc = Math.Min(arc, Math.Min(rect.Width, rect.Height));
			GraphicsPath path = new GraphicsPath();
			// Only a rect with zero width or height gets here.
			if (arc <= 0)
			{
				path.AddRectangle(rect);
				return path;
			}
			path.AddArc(rect.Left, rect.Top, arc, arc, 180, 90);
			path.AddArc(rect.Right - arc, rect.Top, arc, arc, 270, 90);
			path.AddArc(rect.Right - arc, rect.Bottom - arc, arc, arc, 0, 90);
			path.AddArc(rect.Left, rect.Bottom - arc, arc, arc, 90, 90);
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Renders pbImage (pbWidth x pbHeight) from the frame's state and sets ImageRect.
		/// </summary>
		internal void DrawFrame()
		{
			lock (this)
			{
				if (IsPicture && HasFileLocation && mFrameImage == null)
					UpdateImage();

				// where the photo sits in the frame, in page units
				if (IsPicture && mFrameImage != null)
				{
					// Assigned directly and before the size check below, so ImageRect stays
					// current without a bitmap, regardless of Editable, and without marking the
					// frame dirty.
					RectangleF place = PlaceImage(mFrameImage.Size, SplitBox(mFrameRect.Width, mFrameRect.Height));
					mImageRect = Rectangle.Round(place);
				}
				else if (IsText)
				{
					mImageRect = new Rectangle(0, 0, mFrameRect.Width, mFrameRect.Height);
				}

				int w = mpbWidth;
				int h = mpbHeight;
				// Without a screen size the previous pbImage is kept.
				if (w <= 0 || h <= 0)
					return;
				// screen pixels per page unit
				double scale = (mFrameRect.Width > 0) ? (double)w / mFrameRect.Width : 1.0;

				Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.InterpolationMode = InterpolationMode.HighQualityBicubic;
					g.PixelOffsetMode = PixelOffsetMode.HighQuality;
					g.Clear(Color.Transparent);
					Rectangle all = new Rectangle(0, 0, w, h);

					if (IsPicture)
					{
						if (mFrameImage != null)
						{
							RectangleF place = PlaceImage(mFrameImage.Size, SplitBox(w, h));
							// Limited to the bitmap so the crop shape and border stay visible when
							// a fitted photo overflows the frame.
							Rectangle shape = Rectangle.Intersect(all, Rectangle.Round(place));
							using (GraphicsPath path = CropPath(shape))
							{
								if (mFill)
								{
									// The fill covers the whole frame; it shows outside a built-in
									// crop shape or where an unfitted photo leaves room.
									using (SolidBrush brush = new SolidBrush(mFillColor))
										g.FillRectangle(brush, all);
								}
								// The clip masks the photo to the crop shape and also cuts the
								// border pens to their inner half.
								g.SetClip(path);
								g.DrawImage(mFrameImage, place);
								DrawBorder(g, shape, path, PixelsPerMM(w));
								g.ResetClip();
							}
						}
						else if (mGroupType == GroupTypeIndex.None)
						{
							// an empty picture frame (a calendar square's stays clear, so that its day's number shows)
							using (SolidBrush brush = new SolidBrush(mFill ? mFillColor : Color.FromArgb(224, 224, 224)))
								g.FillRectangle(brush, all);
						}
					}
					else
					{
						if (mFill)
						{
							using (SolidBrush brush = new SolidBrush(mFillColor))
								g.FillRectangle(brush, all);
						}
						// Drawn over the fill, so a background colour with alpha tints it.
						if (mTextBackgroundColor.A > 0)
						{
							using (SolidBrush brush = new SolidBrush(mTextBackgroundColor))
								g.FillRectangle(brush, all);
						}
						// SourceText may be the computed date text rather than the stored one.
						if (SourceText.Trim().Length > 0)
						{
							DrawText(g, all, scale);
						}
						else if (mParent != null && mParent.EmptyTextBitmap != null)
						{
							g.DrawImage(mParent.EmptyTextBitmap, all);
						}
					}

					if (mStroke && mStrokeWidth > 0)
					{
						// Points to mm to pixels: 0.5 pt on screen at 96 dpi is about 0.67 px,
						// raised to 1; Inset keeps the line inside the bitmap.
						float width = (float)(mStrokeWidth * 25.4 / 72.0 * PixelsPerMM(w));
						using (Pen pen = new Pen(mStrokeColor, Math.Max(1f, width)))
						{
							pen.Alignment = PenAlignment.Inset;
							g.DrawRectangle(pen, 0, 0, w - 1, h - 1);
						}
					}
				}

				// the old image is left to the collector: the page may still be painting it
				mpbImage = bmp;
			}
		}

		// The picture border (PictureBorderWidth mm in PictureBorderColor) and the edge line
		// (PictureEdgeWidth mm in gray) along the inside of path, which bounds rect.
		private void DrawBorder(Graphics g, Rectangle rect, GraphicsPath path, double pixelsPerMM)
		{
			if (mShowPictureBorder && mPictureBorderWidth > 0)
			{
				float bw = (float)(mPictureBorderWidth * pixelsPerMM);
				// Twice the width because the clip hides the outer half of a pen centred on the
				// path.
				using (Pen pen = new Pen(mPictureBorderColor, Math.Max(1f, bw * 2f)))
					g.DrawPath(pen, path);
			}
			if (mShowPictureEdge)
			{
				float ew = (float)(PictureEdgeWidth * pixelsPerMM);
				using (Pen pen = new Pen(Color.Gray, Math.Max(1f, ew * 2f)))
					g.DrawPath(pen, path);
			}
		}

		private void DrawText(Graphics g, Rectangle rect, double scale)
		{
			frmSpread doc = Doc;
			// points to screen pixels: through page units when the document is known, else at 96 dpi
			double pixelsPerPoint = (doc != null) ? scale / doc.PFLToPointMultiplier : 96.0 / 72.0;
			float size = (float)Math.Max(1.0, mTextSize * pixelsPerPoint);
			FontStyle style = FontStyle.Regular;
			if (mTextBold)
				style |= FontStyle.Bold;
			if (mTextItalic)
				style |= FontStyle.Italic;

			// TextEncoding is passed as the GDI character set of the font.
			using (Font font = new Font(mTextFont, size, style, GraphicsUnit.Pixel, mTextEncoding))
			using (SolidBrush brush = new SolidBrush(mTextColor))
			using (StringFormat format = new StringFormat())
			{
				switch (mHAlign)
				{
					case HorizontalAlignmentIndex.Left:
						format.Alignment = StringAlignment.Near;
						break;
					case HorizontalAlignmentIndex.Center:
						format.Alignment = StringAlignment.Center;
						break;
					case HorizontalAlignmentIndex.Right:
						format.Alignment = StringAlignment.Far;
						break;
				}
				format.LineAlignment = StringAlignment.Near;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				// CR LF pairs become LF; DrawString wraps the text within rect.
				g.DrawString(SourceText.Replace("\r\n", "\n"), font, brush, rect, format);
			}
		}

		#endregion

		#region Printing

		/// <summary> The photo, cropped, at w x h pixels, not rotated (the caller rotates it). </summary>
		internal Image CreatePrintableImage(int w, int h)
		{
			Frame other = OtherHalf;
			if (other == null || mFrameRect.Width <= 0)
				return CreatePrintableImage(w, h, 0, w);
			// this half's part of a photo that spans both halves
			int full = (int)Math.Round(w * (double)(mFrameRect.Width + other.mFrameRect.Width) / mFrameRect.Width);
			return CreatePrintableImage(w, h, (this == mLeftHalf) ? 0 : full - w, full);
		}

		/// <summary> The whole photo of a split frame at w x h pixels, starting x pixels from its left. </summary>
		internal Image CreatePrintableImage(int w, int h, int x)
		{
			return CreatePrintableImage(w, h, x, w);
		}

		// Renders the photo into a box full x h and returns the w x h part of it that starts at x.
		private Image CreatePrintableImage(int w, int h, int x, int full)
		{
			if (w <= 0 || h <= 0 || !HasFileLocation)
				return null;
			lock (this)
			{
				Bitmap source = LoadSource();
				if (source == null)
					return null;
				try
				{
					// w x h is in the photo's own orientation: the caller swaps them for 90 and 270 and rotates the result
					Rectangle crop = SourceCrop(source.Size);
					// The box starts at -x so the slice beginning at x lands at pixel 0; the rest
					// falls outside the bitmap.
					RectangleF place = PlaceImage(crop.Size, new RectangleF(-x, 0, full, h));

					Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
					// Only metadata: Normal with 1.5 gives 225 dpi, Professional 450; the pixel
					// size is w x h regardless.
					bmp.SetResolution((float)((int)mImageResolution * mSubsampleRate), (float)((int)mImageResolution * mSubsampleRate));
					using (Graphics g = Graphics.FromImage(bmp))
					{
						// White shows where an unfitted photo does not cover the box.
						g.Clear(Color.White);
						g.InterpolationMode = InterpolationMode.HighQualityBicubic;
						g.PixelOffsetMode = PixelOffsetMode.HighQuality;
						g.DrawImage(source, place, crop, GraphicsUnit.Pixel);
					}
					return bmp;
				}
				finally
				{
					source.Dispose();
				}
			}
		}

		internal Image DrawABorderOnTheImage(Image img, int w, int h)
		{
			return DrawABorderOnTheImage(img, w, h, false);
		}

		/// <summary>
		/// Draws the picture border and edge on img (w x h). With shrink the photo is first
		/// scaled into the area inside the border, else the border covers the photo's edges.
		/// </summary>
		internal Image DrawABorderOnTheImage(Image img, int w, int h, bool shrink)
		{
			lock (this)
			{
				double pixelsPerMM = PixelsPerMM(w);
				float border = mShowPictureBorder ? (float)(mPictureBorderWidth * pixelsPerMM) : 0f;
				float edge = mShowPictureEdge ? Math.Max(1f, (float)(PictureEdgeWidth * pixelsPerMM)) : 0f;

				Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.InterpolationMode = InterpolationMode.HighQualityBicubic;
					g.PixelOffsetMode = PixelOffsetMode.HighQuality;
					using (SolidBrush brush = new SolidBrush(mPictureBorderColor))
						g.FillRectangle(brush, 0, 0, w, h);
					if (shrink)
					{
						float inset = border + edge;
						// w 1000 with a 20 px border and a 2 px edge: inset 22, photo 956 wide.
						g.DrawImage(img, new RectangleF(inset, inset, w - inset * 2, h - inset * 2));
					}
					else
					{
						g.DrawImage(img, new Rectangle(0, 0, w, h));
						if (border > 0)
						{
							// The rectangle runs along the bitmap's outer edge, so half the pen
							// falls outside; doubling leaves the full border width inside.
							using (Pen pen = new Pen(mPictureBorderColor, border * 2))
								g.DrawRectangle(pen, 0, 0, w, h);
						}
					}
					if (edge > 0)
					{
						using (Pen pen = new Pen(Color.Gray, edge))
						{
							// Inset keeps the whole edge line inside the bitmap.
							pen.Alignment = PenAlignment.Inset;
							g.DrawRectangle(pen, 0, 0, w, h);
						}
					}
				}
				return bmp;
			}
		}

		/// <summary> How well the photo's pixels cover the printed size of the frame. </summary>
		internal PictureQualityIndex GetPictureQuality(frmSpread doc)
		{
			lock (this)
			{
				if (!IsPicture || !HasFileLocation || mFrameRect.Width <= 0 || mFrameRect.Height <= 0)
					return PictureQualityIndex.NoPicture;
				// Loads the working copy once just to learn the photo's pixel size.
				if (mImagePixelWidth == 0)
					UpdateImage();
				if (mImagePixelWidth == 0)
					return PictureQualityIndex.NoPicture;

				Rectangle crop = SourceCrop(new Size(mImagePixelWidth, mImagePixelHeight));
				double pw = crop.Width, ph = crop.Height;
				if (mRotation == 90 || mRotation == 270)
				{
					// The frame shows the rotated photo, so width and height swap for 90 and 270.
					pw = crop.Height;
					ph = crop.Width;
				}
				// photo pixels per page unit as placed in the frame
				double sx = pw / mFrameRect.Width;
				double sy = ph / mFrameRect.Height;
				// Pixels per unit are the inverse of the placement scale, so fitting takes the
				// smaller ratio: 3000 x 2000 in a 100 x 100 frame gives 20 fitted, 30 not.
				double pixelsPerPFL = mFitFrame ? Math.Min(sx, sy) : Math.Max(sx, sy);

				// Good at or above the moderate threshold, Moderate at or above the bad one, Bad
				// below.
				if (pixelsPerPFL >= doc.PFLToPixelModerateMultiplier(this))
					return PictureQualityIndex.Good;
				if (pixelsPerPFL >= doc.PFLToPixelBadMultiplier(this))
					return PictureQualityIndex.Moderate;
				return PictureQualityIndex.Bad;
			}
		}

		#endregion
	}
}
