using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace SellaVo
{
	/// <summary>Provides a display engine for image buffers (BGRa8 format only).</summary>
	public partial class DisplayEngine : UserControl
	{
		/// <summary>Defines the ROI callback type.</summary>
		public delegate void ROIChangedHandler (Rectangle aROI);

		/// <summary>Defines the mouse move callback type.</summary>
		public delegate void MouseOverPixelHandler (int aX, int aY);

		/// <summary>Called when the user has changed the ROI (region of interest).</summary>
		public ROIChangedHandler ROIChanged;

		/// <summary>Called when the user has moved the mouse over a pixel.</summary>
		public MouseOverPixelHandler MouseOverPixel;

		/// <summary>This control's vertical scroll bar.</summary>
		private VScrollBar mVScroll;

		/// <summary>This control's horizontal scroll bar.</summary>
		private HScrollBar mHScroll;

		/// <summary>This control's background color.</summary>
		private Color mBackgroundColor;

		/// <summary>The image converter used to move image data between this control and clients.</summary>
		private PvBufferConverter mConverter;

		/// <summary>Type to which image data are converted for display.</summary>
		private PvPixelType mDisplayPixel;


		/// <summary>The text, if any, to be displayed on each buffer.</summary>
		private string mTextOverlay;

		/// <summary>The text, if any, to be displayed on each display buffer.</summary>
		private string mEffectiveTextOverlay;

		/// <summary>Guards mTextOverlay and mEffectiveTextOverlay.</summary>
		private Mutex mTextOverlayMutex;

		/// <summary>The color of the text to be displayed on each buffer.</summary>
		private Color mTextOverlayColor;

		/// <summary>The text size to be displayed on each buffer.</summary>
		private int mTextOverlaySize;

		/// <summary>The offset of the text on each buffer.</summary>
		unsafe private _Point* mTextOverlayOffset;


		/// <summary>Guards mBuffer.</summary>
		private Mutex mBufferGate;

		/// <summary>The image buffer we display.</summary>
		private PvBuffer mBuffer;

		/// <summary>A place where we convert the internal buffer for marking.</summary>
		private PvBuffer mTempBuffer;

		/// <summary>The text font handle.</summary>
		private ulong mTextOverlayFontHandle;

		/// <summary>The width of the last buffer converted for display.</summary>
		private int mBufferWidth;

		/// <summary>The height of the last buffer converted for display.</summary>
		private int mBufferHeight;


		/// <summary>Allows us to guard the variables associated with viewport calculations.</summary>
		private Mutex mViewPortMutex;

		/// <summary>This control's client rectangle.</summary>
		unsafe private _Rect* mClientRect;

		/// <summary>This control's destination rectangle.</summary>
		unsafe private _Rect* mDestRect;

		/// <summary>This control's source rectangle.</summary>
		unsafe private _Rect* mSrcRect;

		/// <summary>This control's previous source rectangle</summary>
		unsafe private _Rect* mLastSrcRect;

		/// <summary>This control's Display rectangle</summary>
		unsafe private _Rect* mDisplayRect;

		/// <summary>This control's right/bottom  rectangle</summary>
		unsafe private _Rect* mBottomRightRect;

		/// <summary>This control's current position</summary>
		unsafe private _Point* mCurrentPos;

		private bool mChangeCursor;

		/// <summary>This control's current horizontal scroll position.</summary>
		private int mHScrollPos;

		/// <summary>This control's current vertical scroll position.</summary>
		private int mVScrollPos;

		/// <summary>This control's current horizontal ratio of scroll position to maximum.</summary>
		private double mHRatio;

		/// <summary>This control's current vertical ratio of scroll position to maximum.</summary>
		private double mVRatio;

		/// <summary>This control's current zoom factor.</summary>
		private double mZoom;

		/// <summary>This control's previous zoom factor.</summary>
		private double mOldZoom;

		/// <summary>This control's vertical scroll range.</summary>
		private int mVScrollRange;

		/// <summary>This control's horizontal scroll range.</summary>
		private int mHScrollRange;

		/// <summary>Horizontal scroll offset.</summary>
		private int mHorizScrollOffset;

		/// <summary>Vertical scroll offset.</summary>
		private int mVertScrollOffset;

		/// <summary>Roi rectangle.</summary>
		unsafe private _Rect* mROIRect;

		/// <summary>This control's current display.</summary>
		private DisplayType mDisplayType;

		/// <summary>Whether or not we are resizing the display picture.</summary>
		private bool mUpdateZoomAndScroll;



		/// <summary>Display type</summary>
		private enum DisplayType
		{
			FIT = 0,
			FULL_RES,
			ZOOMED,
			CENTER_HERE
		};

		/// <summary>This control's last display timestamp</summary>
		private uint mLastDisplayTimestamp;

		/// <summary>The brush we use to fill our background.</summary>
		private SolidBrush mControlBrush;

		/// <summary>The brush we use to fill uncovered background, for display purposes.</summary>
		private SolidBrush mBackgroundBrush;

		/// <summary>The text overlay update timer.</summary>
		private System.Windows.Forms.Timer mTimer;

		/// <summary>Tells whether a region of interest is being created</summary>
		private bool mCreatingROI;

		/// <summary>Anchor the user captured at the last mouse button press, if any.</summary>
		private AnchorEnum mCapturedAnchor;

		private uint mROISeed;

		/// <summary>Creates the display: its locks, buffers, native rectangles, scroll bars and timer, with their handlers joined.</summary>
		public unsafe DisplayEngine ()
		{
			mTextOverlayMutex = new Mutex ();
			mBufferGate = new Mutex ();
			mViewPortMutex = new Mutex ();
			mBuffer = new PvBuffer ();
			mConverter = new PvBufferConverter ();
			mDisplayPixel = PvPixelType.BGRa8;

			mROIRect = NewRect ();
			mClientRect = NewRect ();
			mDestRect = NewRect ();
			mSrcRect = NewRect ();
			mLastSrcRect = NewRect ();
			mDisplayRect = NewRect ();
			mBottomRightRect = NewRect ();
			mTextOverlayOffset = ( _Point* ) Module1.@new ( 8 );
			*mTextOverlayOffset = new _Point ();
			mCurrentPos = ( _Point* ) Module1.@new ( 8 );
			*mCurrentPos = new _Point ();

			mZoom = 1.0;
			BackgroundColor = Color.Black;
			mTextOverlay = "";
			mEffectiveTextOverlay = "";
			mTextOverlayColor = Color.White;
			mTextOverlaySize = 12;
			CreateFontDC ();

			// Docked in reverse order of adding: the vertical bar takes the whole right edge.
			mHScroll = new HScrollBar ();
			mHScroll.Dock = DockStyle.Bottom;
			mHScroll.ValueChanged += OnHScrollBarValueChanged;
			mVScroll = new VScrollBar ();
			mVScroll.Dock = DockStyle.Right;
			mVScroll.ValueChanged += OnVScrollBarValueChanged;
			Controls.Add ( mHScroll );
			Controls.Add ( mVScroll );
			// A fitted image must be laid out again whenever the control changes size.
			ResizeRedraw = true;

			mTimer = new System.Windows.Forms.Timer ();
			mTimer.Interval = 100;
			mTimer.Tick += OnTimedEvent;
			GotFocus += OnGotFocus;
			LostFocus += OnLostFocus;
			MouseDown += OnMouseDown;
			MouseMove += OnMouseMove;
			MouseUp += OnMouseUp;
		}

		/// <summary>A zeroed native rectangle, of the size FreeResources frees.</summary>
		private static unsafe _Rect* NewRect ()
		{
			_Rect* lRect = ( _Rect* ) Module1.@new ( 16 );
			*lRect = new _Rect ();
			return lRect;
		}

		/// <summary>Resets this DisplayEngine object to its default values and end threads.</summary>
		internal void FreeResources ()
		{
			unsafe
			{
				// A zero handle means no font has been created, so DeleteObject is skipped and the
				// handle is reset to keep the release from running twice.
				if (mTextOverlayFontHandle != 0)
				{
					Module1.DeleteObject (mTextOverlayFontHandle);
					mTextOverlayFontHandle = 0;
				}

				// Each rectangle block is released with a size of 16 and the point blocks with 8;
				// the fields are set to null right after so a second call frees nothing twice.
				Module1.delete (mROIRect, 16);
				mROIRect = null;
				Module1.delete (mClientRect, 16);
				mClientRect = null;
				Module1.delete (mDestRect, 16);
				mDestRect = null;
				Module1.delete (mSrcRect, 16);
				mSrcRect = null;
				Module1.delete (mLastSrcRect, 16);
				mLastSrcRect = null;
				Module1.delete (mDisplayRect, 16);
				mDisplayRect = null;
				Module1.delete (mBottomRightRect, 16);
				mBottomRightRect = null;
				Module1.delete (mTextOverlayOffset, 8);
				mTextOverlayOffset = null;
				Module1.delete (mCurrentPos, 8);
				mCurrentPos = null;
				mTimer.Dispose ();
			}
		}

		/// <summary>Puts a buffer up for display.</summary>
		public unsafe PvResult Display (PvBuffer aBuffer)
		{
			// The viewport lock is held for the whole call, so every return path below must
			// release it first.
			mViewPortMutex.WaitOne ();
			PvImage lImg = aBuffer.Image;
			Debug.Assert (lImg != null);
			// Width and height are cut to 16 bits for this check only; the stored buffer size
			// below uses the full values.
			ushort lWidth = ( ushort )lImg.Width;
			ushort lHeight = ( ushort )lImg.Height;
			uint lSize = lImg.ImageSize;
			// A zero width, height or image size falls through to INVALID_DATA_FORMAT with nothing
			// copied or drawn.
			if ( ( lWidth > 0 ) && ( lHeight > 0 ) && ( lSize > 0 ) )
			{
				// Formats the converter cannot turn into the display pixel type are refused before
				// any state changes, so the last good image stays on screen.
				if ( PvBufferConverter.IsConversionSupported( lImg.PixelType, mDisplayPixel ) == false)
				{
					mViewPortMutex.ReleaseMutex ();
					PvResult ret = new PvResult( PvResultCode.GENERIC_ERROR);
					GC.KeepAlive( this );
					return ret;
				}

				// Only a change in image size needs a new zoom and scroll layout; same-size frames
				// are drawn straight away.
				bool lRefreshZoom;
				if ( ( lImg.Width == mBufferWidth ) && ( lImg.Height == mBufferHeight ) )
				{
					lRefreshZoom = false;
				}
				else
				{
					lRefreshZoom = true;
				}
				mBufferWidth = ( int ) lImg.Width;
				mBufferHeight = ( int ) lImg.Height;

				// The overlay text is copied once per frame under its own lock, so a concurrent
				// SetTextOverlay never changes the text partway through drawing a frame.
				mTextOverlayMutex.WaitOne ();
				mEffectiveTextOverlay = mTextOverlay;
				mTextOverlayMutex.ReleaseMutex ();

				CopyToInternalBuffer( aBuffer );

				if ( lRefreshZoom == false )
				{
					// Same size as the previous frame: draw at once without waiting for a paint
					// message.
					DrawStrechDIBits( null );
				}
				else
				{
					// New size: the paint handler is asked to recompute zoom and scroll before the
					// next draw.
					mUpdateZoomAndScroll = true;
					this.Invalidate();
				}

				mViewPortMutex.ReleaseMutex ();
				PvResult ret2 = new PvResult( PvResultCode.OK );
				GC.KeepAlive( this );
				return ret2;
			}

			mViewPortMutex.ReleaseMutex ();
			PvResult ret3 = new PvResult( PvResultCode.INVALID_DATA_FORMAT );
			GC.KeepAlive( this );
			return ret3;
		}

		/// <summary>Clears the display buffer.</summary>
		public unsafe void Clear ()
		{
			// Clear the text overlay, then lock the internal buffer to free it
			mTextOverlayMutex.WaitOne ();
			mTextOverlay = "";
			mEffectiveTextOverlay = "";
			mTextOverlayMutex.ReleaseMutex ();
			// The buffer lock keeps Clear from freeing memory while CopyToInternalBuffer is
			// converting into it.
			mBufferGate.WaitOne ();

			if ( this.mBuffer.DataPointer != null )
			{
				this.mBuffer.Free ();
				// Zeroing the stored size makes the next Display treat any frame as a new size and
				// refresh zoom.
				mBufferWidth = 0;
				mBufferHeight = 0;
			}
			mBufferGate.ReleaseMutex ();

			Invalidate ();
		}

		/// <summary>Sets this DisplayEngine object to fit its parent window and updates the display.</summary>
		public void ZoomFit ()
		{
			mViewPortMutex.WaitOne ();
			mDisplayType = DisplayType.FIT;
			mViewPortMutex.ReleaseMutex ();
			this.Invalidate ();
		}

		/// <summary>Sets this DisplayEngine object to zoom 1:1 and updates the display.</summary>
		public void Zoom1To1 ()
		{
			mViewPortMutex.WaitOne ();
			mDisplayType = DisplayType.FULL_RES;
			mViewPortMutex.ReleaseMutex ();
			this.Invalidate ();
		}

		/// <summary>Zooms this DisplayEngine object out by a factor of 1.5 and updates the display.</summary>
		public void ZoomOut ()
		{
			mViewPortMutex.WaitOne ();
			mDisplayType = DisplayType.ZOOMED;
			// Each call divides the zoom by 1.5; for example 1.0 becomes about 0.667, then about
			// 0.444.
			mZoom /= 1.5;
			mViewPortMutex.ReleaseMutex ();
			this.Invalidate ();
		}

		/// <summary>Sets this DisplayEngine object to center view at the given position.</summary>
		public void CenterHere (int aX, int aY)
		{
			// With a zero scroll range there is nothing to scroll, and the ratios below would
			// divide by zero, so the call does nothing.
			if ( mHScrollRange != 0  &&  mVScrollRange != 0 )
			{
				mViewPortMutex.WaitOne ();

				int lVScrollPosition, lHScrollPosition;
				Rectangle lClientRect = this.ClientRectangle;

				// Set Scrollbar values so that center if view lies on wherever user clicked
				lHScrollPosition = mHScroll.Value + ( aX - lClientRect.Width / 2 );
				// The new position is clamped into 0 to the scroll range before it is written to
				// the scroll bar.
				mHScrollPos = ( lHScrollPosition >= 0 ) ? lHScrollPosition : 0;
				mHScrollPos = ( mHScrollRange >= mHScrollPos ) ? mHScrollPos : mHScrollRange;
				lVScrollPosition = mVScroll.Value + ( aY - lClientRect.Height / 2 );
				mVScrollPos = ( lVScrollPosition >= 0 ) ? lVScrollPosition : 0;
				mVScrollPos = ( mVScrollRange >= mVScrollPos ) ? mVScrollPos : mVScrollRange;

				mHScroll.Value = mHScrollPos;
				mVScroll.Value = mVScrollPos;

				Debug.Assert( mHScrollRange != 0 );
				// The ratio records position as a share of the range, for example 150 of 300 gives
				// 0.5.
				mHRatio = ( double ) mHScrollPos / ( double )( mHScrollRange );
				Debug.Assert( mVScrollRange != 0 );
				mVRatio = ( double ) mVScrollPos / ( double )( mVScrollRange );

				mViewPortMutex.ReleaseMutex ();
				Invalidate ();
			}
		}

		/// <summary>Sets the text to be displayed on each buffer.</summary>
		public void SetTextOverlay ( string aText )
		{
			mTextOverlayMutex.WaitOne ();
			mTextOverlay = aText;
			mTextOverlayMutex.ReleaseMutex ();
			GC.KeepAlive( this );
		}

		/// <summary>Returns the text to be displayed on each buffer.</summary>
		public string GetTextOverlay ()
		{
			mTextOverlayMutex.WaitOne ();
			string ret = mTextOverlay;
			mTextOverlayMutex.ReleaseMutex ();
			GC.KeepAlive( this );
			return ret;
		}

		/// <summary>Sets the color of the text to be displayed on each buffer.</summary>
		public void SetTextOverlayColor ( Color aColor )
		{
			mTextOverlayColor = aColor;
		}

		/// <summary>Returns the color of the text to be displayed on each buffer.</summary>
		public Color GetTextOverlayColor ()
		{
			return mTextOverlayColor;
		}

		/// <summary>
		/// Sets the size, in points, of the text to be displayed on each buffer.
		/// Zero is accepted but will not change the size of the font.
		/// </summary>
		public PvResult SetTextOverlaySize ( int aSize )
		{
			// The font is rebuilt right away, so a new size applies to the next frame drawn.
			mTextOverlaySize = aSize;
			CreateFontDC ();
			PvResult ret = new PvResult( PvResultCode.OK);
			GC.KeepAlive( this );
			return ret;
		}

		/// <summary>Returns the size, in points, of the text to be displayed on each buffer.</summary>
		public int GetTextOverlaySize ()
		{
			return mTextOverlaySize;
		}

		/// <summary>Sets the x coordinate for the position of the text to be displayed on each buffer.</summary>
		unsafe public void SetTextOverlayOffsetX ( int aX )
		{
			mTextOverlayOffset->x = aX;
		}

		/// <summary>Returns the x coordinate for the position of the text to be displayed on each buffer.</summary>
		unsafe public int GetTextOverlayOffsetX ()
		{
			return mTextOverlayOffset->x;
		}

		/// <summary>
		/// Sets the background color to be be displayed outside the area covered by the display buffer
		/// on the control's display surface. Defaults to black.
		/// </summary>
		public Color BackgroundColor
		{
			set
			{
				mBackgroundColor = value;
				if ( mBackgroundBrush != null )
				{
					mBackgroundBrush.Dispose ();
				}
				mBackgroundBrush = new SolidBrush( mBackgroundColor );
			}
			get
			{
				return mBackgroundColor;
			}
		}

		/// <summary>
		/// Returns a reference to the PvDisplay object's internal converter.
		/// </summary>
		public PvBufferConverter Converter
		{
			get
			{
				return mConverter;
			}
		}

		/// <summary>
		/// Returns a reference to the PvDisplay object's internal buffer.
		/// </summary>
		public PvBuffer InternalBuffer
		{
			get
			{
				return mBuffer;
			}
		}

		/// <summary>
		/// Creates a new region of interest.
		/// </summary>
		public void CreateROI ()
		{
			ClearROI ();
			mCreatingROI = true;
		}

		/// <summary>Returns a reference to this object's embedded vertical scroll bar control.</summary>
		public VScrollBar VerticalScroll
		{
			get
			{
				return mVScroll;
			}
		}

		/// <summary>Returns a reference to this object's embedded horizontal scroll bar control.</summary>
		public HScrollBar HorizontalScroll
		{
			get
			{
				return mHScroll;
			}
		}

		/// <summary>Overridden so that the control's background is not painted.</summary>
		protected override void OnPaintBackground ( PaintEventArgs pevent )
		{
		}

		/// <summary>
		/// Lays the image out for the display type (zoom, scroll ranges and positions, source and
		/// destination rectangles), fills what the image does not cover, then draws it.
		/// </summary>
		protected override void OnPaint ( PaintEventArgs aArgs )
		{
			mViewPortMutex.WaitOne ();
			unsafe
			{
				// The image is shown from the top left of the area the scroll bars leave.
				int lDisplayWidth = Math.Max ( 1, ClientRectangle.Width - mVScroll.Width );
				int lDisplayHeight = Math.Max ( 1, ClientRectangle.Height - mHScroll.Height );

				// ZOOMED keeps the factor ZoomOut left.
				if ( mDisplayType == DisplayType.FIT && mBufferWidth > 0 )
				{
					mZoom = Math.Min ( ( double ) lDisplayWidth / mBufferWidth, ( double ) lDisplayHeight / mBufferHeight );
				}
				else if ( mDisplayType == DisplayType.FULL_RES )
				{
					mZoom = 1.0;
				}
				int lZoomedWidth = ( int )( mBufferWidth * mZoom );
				int lZoomedHeight = ( int )( mBufferHeight * mZoom );

				// A range is how far the zoomed image reaches past the display; the positions keep
				// their ratios. Setting a bar runs its handler, which may change the ratio on the way.
				mHScrollRange = Math.Max ( 0, lZoomedWidth - lDisplayWidth );
				mVScrollRange = Math.Max ( 0, lZoomedHeight - lDisplayHeight );
				int lHScrollPos = ( int ) Math.Round ( mHRatio * mHScrollRange );
				int lVScrollPos = ( int ) Math.Round ( mVRatio * mVScrollRange );
				mHScroll.LargeChange = lDisplayWidth;
				mHScroll.Maximum = mHScrollRange + lDisplayWidth - 1;
				mHScroll.Value = lHScrollPos;
				mHScrollPos = lHScrollPos;
				mVScroll.LargeChange = lDisplayHeight;
				mVScroll.Maximum = mVScrollRange + lDisplayHeight - 1;
				mVScroll.Value = lVScrollPos;
				mVScrollPos = lVScrollPos;

				mDestRect->right = Math.Min ( lZoomedWidth, lDisplayWidth );
				mDestRect->bottom = Math.Min ( lZoomedHeight, lDisplayHeight );
				mSrcRect->left = ( int )( mHScrollPos / mZoom );
				mSrcRect->top = ( int )( mVScrollPos / mZoom );
				mSrcRect->right = mSrcRect->left + ( int )( mDestRect->right / mZoom );
				mSrcRect->bottom = mSrcRect->top + ( int )( mDestRect->bottom / mZoom );
				mUpdateZoomAndScroll = false;

				// Uncovered: the strip right of the image, then the strip below it.
				aArgs.Graphics.FillRectangle ( mBackgroundBrush, mDestRect->right, 0, lDisplayWidth - mDestRect->right, lDisplayHeight );
				aArgs.Graphics.FillRectangle ( mBackgroundBrush, 0, mDestRect->bottom, mDestRect->right, lDisplayHeight - mDestRect->bottom );
				DrawStrechDIBits ( ( HDC__* ) aArgs.Graphics.GetHdc ().ToPointer () );
				aArgs.Graphics.ReleaseHdc ();
			}
			mViewPortMutex.ReleaseMutex ();
		}

		/// <summary>Copies the data buffer to the internal buffer.</summary>
		internal void CopyToInternalBuffer( PvBuffer aBuffer )
		{
			mBufferGate.WaitOne ();

			PvImage lSrcImg = aBuffer.Image;
			Debug.Assert ( lSrcImg != null );
			PvImage lDstImg = mBuffer.Image;
			Debug.Assert ( lDstImg != null );
			// Alloc new buffer if necessary
			if ( lDstImg.Width != lSrcImg.Width || lDstImg.Height != lSrcImg.Height )
			{
				// this will keep the previous buffer as long as the new one is the same size
				lDstImg.Alloc ( lSrcImg.Width, lSrcImg.Height, PvPixelType.BGRa8 );
			}

			mConverter.Convert ( aBuffer, mBuffer );

			mBufferGate.ReleaseMutex ();
			GC.KeepAlive( this );
		}

		/// <summary>Called when the user updates the horizontal scroll bar's value.</summary>
		internal void OnHScrollBarValueChanged ( Object sender, EventArgs e )
		{
			// The range is checked outside the lock to skip the lock cheaply, then checked again
			// inside it because it may change while waiting.
			if ( mHScrollRange != 0 )
			{
				mViewPortMutex.WaitOne ();

				if ( mHScrollRange != 0 )
				{
					mHScrollPos = mHScroll.Value;
					Debug.Assert ( mHScrollRange != 0 );
					mHRatio = ( double ) mHScrollPos / ( double ) mHScrollRange;
				}

				mViewPortMutex.ReleaseMutex ();
				Invalidate ();
			}
		}

		/// <summary>Called when the user updates the vertical scroll bar's value.</summary>
		internal void OnVScrollBarValueChanged ( Object sender, EventArgs e )
		{
			// Same double check as the horizontal handler, guarding the division by the range.
			if ( mVScrollRange != 0 )
			{
				mViewPortMutex.WaitOne ();

				if ( mVScrollRange != 0 )
				{
					mVScrollPos = mVScroll.Value;
					Debug.Assert(mVScrollRange != 0);
					mVRatio = (double) mVScrollPos / (double) mVScrollRange;
				}

				mViewPortMutex.ReleaseMutex();
				Invalidate();
			}
		}

		/// <summary>Called when the window gets the focus.</summary>
		internal void OnGotFocus ( Object aSender, EventArgs aArgs )
		{
			// The timer only runs while the control has focus; losing focus stops it and repaints.
			mTimer.Enabled = true;
			GC.KeepAlive( this );
		}

		/// <summary>Called when the window loses the focus.</summary>
		internal void OnLostFocus ( Object aSender, EventArgs aArgs )
		{
			mTimer.Enabled = false;
			Invalidate ();
		}

		internal void OnMouseUp ( Object aSender, MouseEventArgs aArgs )
		{
			// Mouse capture is released only if a press had captured an ROI anchor.
			if (mCapturedAnchor != AnchorEnum.NONE) {
				mCapturedAnchor = AnchorEnum.NONE;
				this.Capture = false;
			}
		}

		/// <summary>Maps a point of the control to the image pixel shown there; false when the point is off the image.</summary>
		unsafe private bool ToImage ( int aX, int aY, out Point aPixel )
		{
			aPixel = new Point ( ( int )( ( aX + mHScrollPos ) / mZoom ), ( int )( ( aY + mVScrollPos ) / mZoom ) );
			return ( aX >= 0 ) && ( aY >= 0 ) && ( aX < mDestRect->right ) && ( aY < mDestRect->bottom );
		}

		/// <summary>After CreateROI, a press over the image starts the new ROI there.</summary>
		internal unsafe void OnMouseDown ( Object aSender, MouseEventArgs aArgs )
		{
			Point lPixel;
			if ( mCreatingROI && ToImage ( aArgs.X, aArgs.Y, out lPixel ) )
			{
				mCreatingROI = false;
				mCurrentPos->x = lPixel.X;
				mCurrentPos->y = lPixel.Y;
				mCapturedAnchor = AnchorEnum.CORNER;
				this.Capture = true;
			}
		}

		/// <summary>Reports the pixel under the mouse and, while a new ROI is dragged, its rectangle in image pixels.</summary>
		internal unsafe void OnMouseMove ( Object aSender, MouseEventArgs aArgs )
		{
			Point lPixel;
			if ( ToImage ( aArgs.X, aArgs.Y, out lPixel ) && MouseOverPixel != null )
			{
				MouseOverPixel ( lPixel.X, lPixel.Y );
			}
			if ( mCapturedAnchor == AnchorEnum.CORNER )
			{
				// The ROI spans the press and the mouse, kept inside the image.
				DrawROI ( null, true );
				int lX = Math.Max ( 0, Math.Min ( lPixel.X, mBufferWidth ) );
				int lY = Math.Max ( 0, Math.Min ( lPixel.Y, mBufferHeight ) );
				mROIRect->left = Math.Min ( mCurrentPos->x, lX );
				mROIRect->top = Math.Min ( mCurrentPos->y, lY );
				mROIRect->right = Math.Max ( mCurrentPos->x, lX );
				mROIRect->bottom = Math.Max ( mCurrentPos->y, lY );
				InvalidateROI ();
				if ( ROIChanged != null )
				{
					ROIChanged ( Rectangle.FromLTRB ( mROIRect->left, mROIRect->top, mROIRect->right, mROIRect->bottom ) );
				}
			}
		}

		/// <summary>
		/// Called every time a mTimer expires.
		/// </summary>
		internal void OnTimedEvent ( Object aSource, EventArgs aArgs )
		{
		    // Decrementing the seed on each tick changes the ROI outline drawn on the next redraw.
		    mROISeed--;
            InvalidateROI ();
		}

		internal void InvalidateROI ()
		{
			// Draws directly on the control's surface instead of waiting for a paint message; the
			// device context must be released before the Graphics object is disposed.
			Graphics lGraphics = this.CreateGraphics();
			unsafe
			{
				HDC__* lDC = (HDC__*)lGraphics.GetHdc ().ToPointer();
				DrawROI( lDC, false );
			}
			lGraphics.ReleaseHdc ();
			lGraphics.Dispose();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Draws the internal buffer from the source to the destination rectangle, then the text
		/// overlay, then the ROI. A null DC draws on this control's own surface.
		/// </summary>
		unsafe internal void DrawStrechDIBits ( HDC__* aDC )
		{
			// Until the paint handler has laid out a new image size, the rectangles fit the old one.
			if ( mUpdateZoomAndScroll )
			{
				return;
			}
			Graphics lControlGraphics = null;
			if ( aDC == null )
			{
				lControlGraphics = this.CreateGraphics ();
				aDC = ( HDC__* ) lControlGraphics.GetHdc ().ToPointer ();
			}

			mBufferGate.WaitOne ();
			PvImage lImage = mBuffer.Image;
			if ( lImage.DataPointer != null )
			{
				// BGRa8 is laid out as 32 bits a pixel, blue in the lowest byte.
				Bitmap lBitmap = new Bitmap ( ( int ) lImage.Width, ( int ) lImage.Height, ( int ) lImage.Width * 4, PixelFormat.Format32bppRgb, new IntPtr ( lImage.DataPointer ) );
				Graphics lGraphics = Graphics.FromHdc ( new IntPtr ( aDC ) );
				lGraphics.DrawImage ( lBitmap,
					Rectangle.FromLTRB ( mDestRect->left, mDestRect->top, mDestRect->right, mDestRect->bottom ),
					Rectangle.FromLTRB ( mSrcRect->left, mSrcRect->top, mSrcRect->right, mSrcRect->bottom ),
					GraphicsUnit.Pixel );
				lGraphics.Dispose ();
				lBitmap.Dispose ();
			}
			mBufferGate.ReleaseMutex ();

			mTextOverlayMutex.WaitOne ();
			string lText = mEffectiveTextOverlay;
			mTextOverlayMutex.ReleaseMutex ();
			if ( !string.IsNullOrEmpty ( lText ) )
			{
				tagRECT lRect;
				lRect.left = mDestRect->left + mTextOverlayOffset->x;
				lRect.top = mDestRect->top + mTextOverlayOffset->y;
				lRect.right = mDestRect->right;
				lRect.bottom = mDestRect->bottom;
				Module1.SelectObject ( aDC, mTextOverlayFontHandle );
				Module1.SetTextColor ( aDC, ( uint ) ColorTranslator.ToWin32 ( mTextOverlayColor ) );
				fixed ( char* lChars = lText )
				{
					// 0x100: DT_NOCLIP
					Module1.DrawText ( aDC, lChars, lText.Length, &lRect, 0x100 );
				}
			}

			DrawROI ( aDC, false );

			if ( lControlGraphics != null )
			{
				lControlGraphics.ReleaseHdc ();
				lControlGraphics.Dispose ();
			}
			GC.KeepAlive( this );
		}

		/// <summary>Makes the overlay font of mTextOverlaySize points; size 0 keeps the font there is.</summary>
		internal void CreateFontDC ()
		{
			if ( mTextOverlaySize != 0 )
			{
				if ( mTextOverlayFontHandle != 0 )
				{
					Module1.DeleteObject ( mTextOverlayFontHandle );
				}
				// A negative height is the character height in pixels: 96 pixels an inch, 72 points.
				mTextOverlayFontHandle = Module1.CreateFontW ( -mTextOverlaySize * 96 / 72 );
			}
		}

		/// <summary>Takes the ROI off the screen and empties it.</summary>
		internal unsafe void ClearROI ()
		{
			DrawROI ( null, true );
			*mROIRect = new _Rect ();
		}

		/// <summary>
		/// Draws the ROI's outline where the image shows it: dashes over a solid line, the dashes
		/// placed by mROISeed so that each timer tick moves them. aErase takes the outline off the
		/// screen instead: its area is repainted from the image.
		/// </summary>
		unsafe internal void DrawROI ( HDC__* aDC, bool aErase )
		{
			if ( ( mROIRect->right <= mROIRect->left ) || ( mROIRect->bottom <= mROIRect->top ) )
			{
				return;
			}
			Rectangle lOutline = Rectangle.FromLTRB (
				( int )( mROIRect->left * mZoom ) - mHScrollPos, ( int )( mROIRect->top * mZoom ) - mVScrollPos,
				( int )( mROIRect->right * mZoom ) - mHScrollPos, ( int )( mROIRect->bottom * mZoom ) - mVScrollPos );
			if ( aErase )
			{
				Invalidate ( Rectangle.Inflate ( lOutline, 1, 1 ) );
				return;
			}

			Graphics lGraphics = Graphics.FromHdc ( new IntPtr ( aDC ) );
			Pen lPen = new Pen ( Color.White );
			lPen.DashStyle = DashStyle.Dash;
			// A dash and its gap are 4 pen widths long.
			lPen.DashOffset = mROISeed % 4;
			lGraphics.DrawRectangle ( Pens.Black, lOutline );
			lGraphics.DrawRectangle ( lPen, lOutline );
			lPen.Dispose ();
			lGraphics.Dispose ();
		}

		/// <summary>Disposes the DisplayEngine object and frees all internal resources.</summary>
		protected override void Dispose ( bool aDisposing )
		{
			// FreeResources runs before the base disposal, and the finally block makes sure the
			// base disposal still runs if it throws.
			try
			{
				FreeResources ();
			}
			finally
			{
				base.Dispose ( aDisposing );
			}
		}
	}
}
