// Stands in for the graph engine's trend renderer: it draws the used waves of a group over time, with grid, marks, cursors and range, and takes the trend's input.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using MelviRix.Data.Core;
using MelviRix.Graph.Core;
using MelviRix.Platform;
using MelviRix.Windows.Controls;

namespace MelviRix.Graph.Trend
{
	/// <summary>
	/// Reads one group of a DisplaySetting and draws its used waves against scan numbers from an
	/// IDataProvider. The view is held as viewStart plus dataPerLine and gridZoom; the visible
	/// range, x positions and the scan under the mouse all come from these three. Store writes the
	/// cursors, dataPerLine and view start back into the group, so the shared setting follows the
	/// trend. Delegate fields are raised only when set. Mouse input goes either to OnGesture or to
	/// the cursor, range and mark drags.
	/// </summary>
	public class WaveForm : GraphElement
	{
		public UpdateModeChangedHander updateModeChanged;
		public CursorChangedHandler CursorChanged;
		public RangeChangedHandler RangeChanged;
		public RangeChangedHandler ViewRangeChanged;
		public EventHandler dataOutOfView;
		public EventHandler ZoneTypeChanged;
		public EventHandler MarkActivated;
		public EventHandler MarkValueChanged;
		public EventHandler ContextActivated;
		public EventHandler YAxisChanged;
		public EventHandler DisplaySettingChanging;

		private readonly GraphPane pane;
		private IDataProvider provider;
		private GroupSetting group;
		/// <summary>
		/// Indexes into group.waves of the waves that are used and have a channel in the provider.
		/// Drawing order and split bands follow this list.
		/// </summary>
		private readonly List<int> waveNos = new List<int>();
		/// <summary>
		/// The trend's own mark list, kept apart from MarkDataManager and matched by MarkNo.
		/// </summary>
		private readonly List<MarkBase> marks = new List<MarkBase>();

		/// <summary>
		/// Positive means scans per pixel column and negative means -dataPerLine pixels per scan.
		/// For example, 4 packs four scans into a pixel, and -4 spreads one scan over four pixels.
		/// </summary>
		private int dataPerLine = 1;
		private long viewStart;
		/// <summary>
		/// -1 hides a cursor or range end.
		/// </summary>
		private long cursorA = -1, cursorB = -1;
		private long rangeA = -1, rangeB = -1;
		private bool showCursorValue;
		private UpdateMode mode = UpdateMode.Scroll;
		private bool history;
		private ZoneType zone = ZoneType.Overlap;
		private bool limit;
		private bool alarm;
		/// <summary>
		/// Limits for dataPerLine, compared through Samples rather than by raw value. -100 (100
		/// pixels per scan) is the finest and 10000 the coarsest.
		/// </summary>
		private int minScale = -100, maxScale = 10000;
		private double gridZoom = 1, yZoom = 1;
		private double hScale = 1, vScale = 1;
		private int lineWidth = 1, activeWaveNo, fontSize = 12, scrollbarSize = 16;
		private PColor backColor = PColor.Black, textColor = new PColor( 255, 255, 255 ), gridColor = new PColor( 80, 80, 80 ), cursorColor = new PColor( 255, 255, 0 ),
			splitterColor = PColor.LightGray, scrollColor = new PColor( 96, 96, 96 ), markColor = new PColor( 0, 255, 255 );

		/// <summary>
		/// Set by a left press on a mark or on the plot, and cleared on release.
		/// </summary>
		private MarkBase dragMark;
		private bool dragRange;

		public WaveForm( GraphPane pane )
		{
			this.pane = pane;
		}

		public void Create()
		{
			Join( pane );
		}

		public bool IsHistoryWave
		{
			get { return history; }
		}

		public void SetHistoryMode( bool history )
		{
			this.history = history;
		}

		#region layout

		/// <summary>
		/// The plot, above a strip for the time labels and the scrollbar.
		/// </summary>
		private Rectangle Plot
		{
			// The time strip grows with the font size and vertical scale, and the plot always
			// keeps at least one pixel of height.
			get { return new Rectangle( Rect.Left, Rect.Top, Rect.Width, Math.Max( 1, Rect.Height - TimeStrip - scrollbarSize ) ); }
		}

		private int TimeStrip
		{
			// 1.6 times the scaled font size, so 12 px at vScale 1 gives a 19 px strip.
			get { return (int)( fontSize * vScale * 1.6 ); }
		}

		private float FontPx
		{
			get { return (float)Math.Max( 1, fontSize * vScale ); }
		}

		/// <summary>
		/// Samples in one pixel column: dataPerLine, or one over the pixels per sample when negative.
		/// </summary>
		private static double Samples( int dataPerLine )
		{
			// Example: 1 gives 1, 8 gives 8 and -4 gives 0.25. Both 0 and -1 give 1.
			return dataPerLine >= 1 ? dataPerLine : 1.0 / Math.Max( 1, -dataPerLine );
		}

		private double PixelsPerSample
		{
			// Example: gridZoom 1 with dataPerLine -4 gives 4 pixels per scan, and with
			// dataPerLine 4 gives 0.25.
			get { return gridZoom / Samples( dataPerLine ); }
		}

		public void GetViewRangeCapacity( int dataPerLine, out long begin, out long end )
		{
			begin = 0;
			// The last visible offset from the view start. The tiny epsilon keeps an exact fit
			// from rounding down one scan short. Example: width 1000, dataPerLine 1 and gridZoom 1
			// give 0..999.
			end = (long)Math.Floor( Plot.Width * Samples( dataPerLine ) / gridZoom + 1e-9 ) - 1;
		}

		public void GetViewRange( out long rangeA, out long rangeB )
		{
			long begin, end;
			GetViewRangeCapacity( dataPerLine, out begin, out end );
			rangeA = viewStart;
			// Both ends are included, and the end may lie past the newest scan.
			rangeB = viewStart + end;
		}

		private float XOf( long dataNo )
		{
			// The inverse of DataNoAt: turns a scan number into a plot x.
			return (float)( Plot.Left + ( dataNo - viewStart ) * PixelsPerSample );
		}

		private long DataNoAt( int x )
		{
			long dataNo = viewStart + (long)Math.Floor( ( x - Plot.Left ) / PixelsPerSample );
			// Clamped to the stored scans, so a click left or right of the data lands on the
			// oldest or newest scan.
			return Math.Max( provider.OriginNo, Math.Min( provider.NextNo - 1, dataNo ) );
		}

		#endregion

		#region setting and data

		public void Setup( IDataProvider dataProvider )
		{
			provider = dataProvider;
		}

		public void UpdateSetting( DisplaySetting setting, int groupNo, bool flush )
		{
			// The group object is kept, not copied, so later Store calls write into the caller's
			// setting.
			group = setting.groups[groupNo];
			waveNos.Clear();
			for ( int i = 0; i < group.waves.Length; i++ )
			{
				if ( group.waves[i].use && provider.GetChannel( group.waves[i].logicalChNo ) != null )
					waveNos.Add( i );
			}
			dataPerLine = group.dataPerLine;
			// A saved view start older than the oldest stored scan moves up to that scan.
			viewStart = Math.Max( provider.OriginNo, group.viewStartDataNo );
			cursorA = group.cursorA;
			cursorB = group.cursorB;
			showCursorValue = group.showCursorValue;
			if ( flush )
				Invalidate();
		}

		/// <summary>
		/// Writes the cursors, dataPerLine and view start into the group, raising
		/// DisplaySettingChanging first when the waveform changed them itself.
		/// </summary>
		private void Store( bool raise )
		{
			// There is nothing to write before UpdateSetting has given a group.
			if ( group == null )
				return;
			// Raised before the fields change, so a listener still sees the old values.
			if ( raise && DisplaySettingChanging != null )
				DisplaySettingChanging( this, EventArgs.Empty );
			group.cursorA = cursorA;
			group.cursorB = cursorB;
			group.dataPerLine = dataPerLine;
			group.viewStartDataNo = viewStart;
		}

		private void ViewChanged()
		{
			// Pans and page swipes can push viewStart below the oldest scan; it is pulled back
			// before it is stored and reported.
			viewStart = Math.Max( provider.OriginNo, viewStart );
			Store( true );
			long a, b;
			GetViewRange( out a, out b );
			if ( ViewRangeChanged != null )
				ViewRangeChanged( a, b );
			Invalidate();
		}

		public void UpdateData( bool flush )
		{
			if ( provider == null )
				return;
			long a, b;
			GetViewRange( out a, out b );
			// Remembered so that a move made by ToNewest gets reported through ViewChanged.
			long start = viewStart;
			// Live scroll follows the newest scan unless history mode is on. Tracking leaves the
			// view alone and only reports new data past the view's end.
			if ( mode == UpdateMode.Scroll && !history )
				ToNewest();
			else if ( mode == UpdateMode.Tracking && provider.NextNo - 1 > b && dataOutOfView != null )
				dataOutOfView( this, EventArgs.Empty );
			if ( start != viewStart )
				ViewChanged();
			else if ( flush )
				Invalidate();
		}

		private void ToNewest()
		{
			long a, b;
			GetViewRange( out a, out b );
			// Puts the newest scan at the right edge. For a view of 1000 scans and NextNo 5000,
			// viewStart becomes 4000; with fewer scans than the view holds, it starts at the
			// oldest scan.
			viewStart = Math.Max( provider.OriginNo, provider.NextNo - 1 - ( b - a ) );
		}

		public void SetUpdateMode( UpdateMode mode )
		{
			// The same mode raises no event and triggers no update.
			if ( this.mode == mode )
				return;
			this.mode = mode;
			if ( updateModeChanged != null )
				updateModeChanged( mode );
			// Switching back to scroll jumps to the newest data at once.
			UpdateData( true );
		}

		public UpdateMode GetUpdateMode()
		{
			return mode;
		}

		public void Display()
		{
			Invalidate();
		}

		public void DrawAlarmAndData( long startNo, long endNo )
		{
			Invalidate();
		}

		public void Reset()
		{
			cursorA = cursorB = -1;
			rangeA = rangeB = -1;
			gridZoom = 1;
			yZoom = 1;
			// When the mode is already scroll this does nothing, so ToNewest and ViewChanged below
			// still move the view and report it.
			SetUpdateMode( UpdateMode.Scroll );
			ToNewest();
			ViewChanged();
		}

		#endregion

		#region zoom and view

		private int Clamp( int value )
		{
			// Compared as scans per column. With minScale -100, a request for -200 (0.005) returns
			// -100.
			if ( Samples( value ) < Samples( minScale ) )
				return minScale;
			if ( Samples( value ) > Samples( maxScale ) )
				return maxScale;
			return value;
		}

		private void SetDataPerLine( int value )
		{
			dataPerLine = Clamp( value );
			// A new dataPerLine resets the stretch, so the column width follows dataPerLine alone.
			gridZoom = 1;
			if ( mode == UpdateMode.Scroll && !history )
				ToNewest();
			ViewChanged();
		}

		public void ZoomIn()
		{
			// Steps 8, 4, 2, 1, then -2, -4, -8: first halving scans per column, then doubling
			// pixels per scan.
			SetDataPerLine( dataPerLine > 1 ? dataPerLine / 2 : dataPerLine == 1 ? -2 : dataPerLine * 2 );
		}

		public void ZoomOut()
		{
			// Steps back -8, -4, -2, 1, then 2, 4, 8. Values -1 and 0 also go to 1.
			SetDataPerLine( dataPerLine < -2 ? dataPerLine / 2 : dataPerLine < 1 ? 1 : dataPerLine * 2 );
		}

		public void SetZoom( int scale )
		{
			// The scale is taken as a dataPerLine and clamped.
			SetDataPerLine( scale );
		}

		public int GetDataPerLine()
		{
			return dataPerLine;
		}

		public void SetMinScale( int scale )
		{
			minScale = scale;
		}

		public void SetMaxScale( int scale )
		{
			maxScale = scale;
		}

		public void SetTrendGridZoom( double zoom )
		{
			gridZoom = zoom;
			Invalidate();
		}

		public double GetTrendGridZoom()
		{
			return gridZoom;
		}

		public void SetScale( bool print, double hScale, double vScale )
		{
			this.hScale = hScale;
			// hScale spaces the grid and vScale sizes the fonts and time strip; no redraw is made
			// here.
			this.vScale = vScale;
		}

		public void SetViewStartDataNo( long dataNo )
		{
			viewStart = Math.Max( provider.OriginNo, dataNo );
			// A caller-driven change, so DisplaySettingChanging is not raised.
			Store( false );
			Invalidate();
		}

		/// <summary>
		/// Picks the smallest dataPerLine that shows the span between the cursors, or all the
		/// stored scans, and starts the view there.
		/// </summary>
		public int AutoZoomXAxis( bool useCursor )
		{
			long start = provider.OriginNo, end = provider.NextNo - 1;
			// The cursors count only when both are shown, and their order does not matter.
			if ( useCursor && cursorA >= 0 && cursorB >= 0 )
			{
				start = Math.Min( cursorA, cursorB );
				end = Math.Max( cursorA, cursorB );
			}
			double span = end - start + 1;
			int pixels = (int)( Plot.Width / span );
			gridZoom = 1;
			// With fewer scans than pixels, -pixels is used when at least two pixels per scan fit,
			// else 1. Otherwise scans per column are rounded up. Example with a 1000 px plot: 250
			// scans give -4 and 2500 scans give 3.
			dataPerLine = Clamp( span <= Plot.Width ? ( pixels >= 2 ? -pixels : 1 ) : (int)Math.Ceiling( span / Plot.Width ) );
			// the grid zoom stretches the samples so the span fills the plot
			long begin, last;
			GetViewRangeCapacity( dataPerLine, out begin, out last );
			// Continuing with 2500 scans: dataPerLine 3 leaves room for 3000, so gridZoom becomes
			// 1.2.
			gridZoom = ( last + 1 ) / span;
			viewStart = start;
			ViewChanged();
			return dataPerLine;
		}

		public void ZoomInYAxis()
		{
			// Each step halves or doubles the Y span shown about its middle.
			yZoom *= 2;
			YChanged();
		}

		public void ZoomOutYAxis()
		{
			yZoom /= 2;
			YChanged();
		}

		public void SetLimitMode( bool limit )
		{
			this.limit = limit;
			YChanged();
		}

		private void YChanged()
		{
			if ( YAxisChanged != null )
				YAxisChanged( this, EventArgs.Empty );
			Invalidate();
		}

		public void SetYAxisZone( ZoneType zoneType )
		{
			if ( zone == zoneType )
				return;
			// Only a real change raises ZoneTypeChanged.
			zone = zoneType;
			if ( ZoneTypeChanged != null )
				ZoneTypeChanged( this, EventArgs.Empty );
		}

		/// <summary>
		/// The stored data's minimum and maximum, narrowed or widened about the middle by the Y zoom.
		/// </summary>
		public void GetYAxisDisplayRange( int waveNo, out double yMin, out double yMax )
		{
			// Starts inverted, so the first value sets both ends.
			yMin = double.MaxValue;
			yMax = double.MinValue;
			// A wave that is not in the used list keeps the inverted pair and falls back to 0..1.
			if ( waveNos.Contains( waveNo ) )
			{
				int index = provider.GetChannel( group.waves[waveNo].logicalChNo ).GetTagInfo().index;
				// Covers all stored scans, not just the visible ones, so the axis stays the same
				// while the view scrolls.
				for ( long dataNo = provider.OriginNo; dataNo < provider.NextNo; dataNo++ )
				{
					double value;
					ushort status;
					provider.GetData( index, dataNo, out value, out status );
					yMin = Math.Min( yMin, value );
					yMax = Math.Max( yMax, value );
				}
			}
			// No data gives 0..1. A flat line widens by 1 each way, so all 5s give 4..6.
			if ( yMin > yMax )
			{
				yMin = 0;
				yMax = 1;
			}
			else if ( yMin == yMax )
			{
				yMin -= 1;
				yMax += 1;
			}
			// Example: data 0..10 with yZoom 2 gives middle 5 and half 2.5, so 2.5..7.5.
			double middle = ( yMin + yMax ) / 2, half = ( yMax - yMin ) / 2 / yZoom;
			yMin = middle - half;
			yMax = middle + half;
		}

		#endregion

		#region cursors, range and marks

		public void GetCursor( out long cursorA, out long cursorB )
		{
			cursorA = this.cursorA;
			cursorB = this.cursorB;
		}

		public void UpdateCursor( long cursorA, long cursorB )
		{
			this.cursorA = cursorA;
			this.cursorB = cursorB;
			// Store(false) raises no DisplaySettingChanging here; SetCursor raises it itself for
			// mouse input.
			Store( false );
			Invalidate();
		}

		public void HideCursor()
		{
			UpdateCursor( -1, -1 );
		}

		public void ShowCursorValue( bool visible )
		{
			showCursorValue = visible;
			Invalidate();
		}

		public void UpdateRangePos( long rangeA, long rangeB )
		{
			this.rangeA = rangeA;
			this.rangeB = rangeB;
			Invalidate();
		}

		public void AppendMark( MarkData mark, bool flush )
		{
			marks.Add( mark );
			if ( flush )
				Invalidate();
		}

		public void UpdateMark( MarkBase mark, long dataNo, string param )
		{
			// Every mark with the same MarkNo is moved, whichever object was passed in.
			foreach ( MarkBase m in marks.FindAll( m => m.MarkNo == mark.MarkNo ) )
			{
				m.DataNo = dataNo;
				m.Param = param;
			}
			Invalidate();
		}

		public void DeleteMark( MarkBase mark )
		{
			marks.RemoveAll( m => m.MarkNo == mark.MarkNo );
			Invalidate();
		}

		public void DeleteMark( long start, long end )
		{
			// Both ends are included.
			marks.RemoveAll( m => m.DataNo >= start && m.DataNo <= end );
			Invalidate();
		}

		#endregion

		#region look

		public void SetColor( PColor back, PColor text, PColor grid, PColor cursor, PColor splitter, PColor scroll, PColor mark )
		{
			backColor = back;
			textColor = text;
			gridColor = grid;
			cursorColor = cursor;
			splitterColor = splitter;
			scrollColor = scroll;
			markColor = mark;
			Invalidate();
		}

		public void SetDrawingFontSize( int size )
		{
			fontSize = size;
			Invalidate();
		}

		public void SetScrollbarSize( int size )
		{
			scrollbarSize = size;
			Invalidate();
		}

		public void SetLineWidth( int width )
		{
			lineWidth = width;
		}

		public void SetActiveWaveNo( int waveNo )
		{
			activeWaveNo = waveNo;
		}

		public int GetActiveWaveNo()
		{
			return activeWaveNo;
		}

		public void ShowAlarm( bool show )
		{
			alarm = show;
			Invalidate();
		}

		#endregion

		#region input

		/// <summary>
		/// A pan scrolls the view and stops the live scroll; a swipe pages or zooms Y; a pinch
		/// zooms X; a double tap fits the cursors.
		/// </summary>
		private void OnGesture( Gesture gesture )
		{
			long a, b;
			// The range before the gesture, used as the page size.
			GetViewRange( out a, out b );
			if ( gesture is PanGesture )
			{
				// Leaving live scroll first stops the next UpdateData from snapping back to the
				// newest scan.
				SetUpdateMode( UpdateMode.Tracking );
				// Pixels become scans. A 40 px pan to the right at 4 pixels per scan moves the
				// view 10 scans back.
				viewStart -= (long)( ( (PanGesture)gesture ).Translation.X / PixelsPerSample );
				ViewChanged();
			}
			else if ( gesture is SwipeGesture )
			{
				SwipeDirection direction = ( (SwipeGesture)gesture ).Direction;
				if ( direction == SwipeDirection.Up )
					ZoomInYAxis();
				else if ( direction == SwipeDirection.Down )
					ZoomOutYAxis();
				else
				{
					// Left goes back by the view's width in scans, and any other direction
					// forward. With a view of 1000 scans the start moves by 1000.
					viewStart += direction == SwipeDirection.Left ? -( b - a + 1 ) : b - a + 1;
					ViewChanged();
				}
			}
			else if ( gesture is PinchGesture )
			{
				float velocity = ( (PinchGesture)gesture ).Velocity;
				if ( velocity > 0 )
					ZoomIn();
				else if ( velocity < 0 )
					ZoomOut();
			}
			else if ( gesture is TapGesture )
			{
				AutoZoomXAxis( true );
			}
		}

		private void SetCursor( long a, long b )
		{
			// Raised before UpdateCursor writes into the group.
			if ( DisplaySettingChanging != null )
				DisplaySettingChanging( this, EventArgs.Empty );
			UpdateCursor( a, b );
			if ( CursorChanged != null )
				CursorChanged( cursorA, cursorB );
		}

		public override void MouseDown( MouseButtons button, Point point, Gesture gesture )
		{
			if ( gesture != null )
			{
				OnGesture( gesture );
				return;
			}
			// With no stored scans there is nothing to place a cursor on.
			if ( provider == null || provider.NextNo <= provider.OriginNo )
				return;
			if ( button == MouseButtons.Left )
			{
				// A mark within 3 pixels of the press is grabbed instead of a cursor; the first
				// one in list order wins.
				dragMark = marks.Find( m => Math.Abs( XOf( m.DataNo ) - point.X ) <= 3 );
				if ( dragMark != null )
				{
					if ( MarkActivated != null )
						MarkActivated( dragMark, EventArgs.Empty );
					return;
				}
				// A left press sets cursor A and starts a range drag from it; a right press sets
				// cursor B.
				SetCursor( DataNoAt( point.X ), cursorB );
				// The range starts empty, so releasing without moving reports nothing.
				rangeA = rangeB = cursorA;
				dragRange = true;
			}
			else if ( button == MouseButtons.Right )
			{
				SetCursor( cursorA, DataNoAt( point.X ) );
				if ( ContextActivated != null )
					ContextActivated( this, EventArgs.Empty );
			}
		}

		public override void MouseMove( MouseButtons button, Point point, Gesture gesture )
		{
			if ( gesture != null )
				OnGesture( gesture );
			else if ( dragMark != null )
				dragMark.DataNo = DataNoAt( point.X );
			else if ( dragRange )
				rangeB = DataNoAt( point.X );
			else
				return;
			// Reached only when a gesture ran or a drag moved.
			Invalidate();
		}

		public override void MouseUp( MouseButtons button, Point point, Gesture gesture )
		{
			if ( dragMark != null && MarkValueChanged != null )
				MarkValueChanged( dragMark, EventArgs.Empty );
			// Only a range with two different ends is reported, ordered low to high.
			if ( dragRange && rangeA != rangeB && RangeChanged != null )
				RangeChanged( Math.Min( rangeA, rangeB ), Math.Max( rangeA, rangeB ) );
			dragMark = null;
			dragRange = false;
		}

		public override void MouseDoubleClick( MouseButtons button, Point point )
		{
			// A double click toggles between live scroll and tracking.
			SetUpdateMode( mode == UpdateMode.Scroll ? UpdateMode.Tracking : UpdateMode.Scroll );
		}

		#endregion

		#region drawing

		/// <summary>
		/// The band of the i-th used wave: the whole plot, or its own share when split.
		/// </summary>
		private RectangleF Band( int i )
		{
			Rectangle plot = Plot;
			// Overlap gives every wave the whole plot, and split shares it evenly: a 300 px plot
			// with 3 waves gives 100 px bands.
			if ( zone == ZoneType.Overlap || waveNos.Count == 0 )
				return plot;
			float height = (float)plot.Height / waveNos.Count;
			return new RectangleF( plot.Left, plot.Top + i * height, plot.Width, height );
		}

		private float YOf( double value, double yMin, double yMax, RectangleF band )
		{
			// yMin maps to the band's last pixel row and yMax to its top. With limit on,
			// out-of-range values are pinned inside the band.
			float y = (float)( band.Bottom - 1 - ( value - yMin ) / ( yMax - yMin ) * ( band.Height - 1 ) );
			return limit ? Math.Max( band.Top, Math.Min( band.Bottom - 1, y ) ) : y;
		}

		public override void Draw( Graphics gr )
		{
			Rectangle plot = Plot;
			GraphicsState state = gr.Save();
			// Intersect keeps the clip already set, so nothing draws outside either one.
			gr.SetClip( Rect, CombineMode.Intersect );
			using ( SolidBrush back = new SolidBrush( backColor.ToColor() ) )
				gr.FillRectangle( back, Rect );
			if ( provider == null || group == null )
			{
				gr.Restore( state );
				return;
			}
			long a, b;
			GetViewRange( out a, out b );
			// The view may reach past the newest scan, but drawing stops at the last stored one.
			long last = Math.Min( b, provider.NextNo - 1 );
			using ( Font font = new Font( FontFamily.GenericSansSerif, FontPx, GraphicsUnit.Pixel ) )
			using ( SolidBrush text = new SolidBrush( textColor.ToColor() ) )
			using ( Pen grid = new Pen( gridColor.ToColor() ) { DashStyle = DashStyle.Dot } )
			{
				// range, grid and time labels
				if ( rangeA >= 0 && rangeB >= 0 )
				{
					float x1 = XOf( Math.Min( rangeA, rangeB ) ), x2 = XOf( Math.Max( rangeA, rangeB ) );
					using ( SolidBrush shade = new SolidBrush( Color.FromArgb( 64, cursorColor.ToColor() ) ) )
						gr.FillRectangle( shade, x1, plot.Top, Math.Max( 1, x2 - x1 ), plot.Height );
				}
				// A grid line every 100 px, scaled by hScale and gridZoom. The step is at least 1
				// px, so the loop always moves on.
				double division = 100 * hScale * gridZoom;
				for ( double x = plot.Left; x <= plot.Right; x += Math.Max( 1, division ) )
				{
					gr.DrawLine( grid, (float)x, plot.Top, (float)x, plot.Bottom );
					DateTime time;
					// Each label takes the time of the scan under its line. GetTime gives a time
					// even outside the stored scans, so labels go on past the data.
					provider.GetTime( viewStart + (long)Math.Round( ( x - plot.Left ) / PixelsPerSample ), out time );
					gr.DrawString( time.ToString( "HH:mm:ss" ), font, text, (float)x + 2, plot.Bottom + 2 );
				}
				// Four lines split the plot into fifths.
				for ( int i = 1; i < 5; i++ )
					gr.DrawLine( grid, plot.Left, plot.Top + plot.Height * i / 5, plot.Right, plot.Top + plot.Height * i / 5 );

				// waves, alarms and Y ranges
				int step = Math.Max( 1, (int)( 1 / PixelsPerSample ) );
				for ( int i = 0; i < waveNos.Count; i++ )
				{
					int waveNo = waveNos[i];
					int index = provider.GetChannel( group.waves[waveNo].logicalChNo ).GetTagInfo().index;
					RectangleF band = Band( i );
					if ( zone == ZoneType.Split && i > 0 )
					{
						using ( Pen splitter = new Pen( splitterColor.ToColor() ) )
							gr.DrawLine( splitter, plot.Left, band.Top, plot.Right, band.Top );
					}
					double yMin, yMax;
					GetYAxisDisplayRange( waveNo, out yMin, out yMax );
					List<PointF> points = new List<PointF>();
					Color color = LVRTTrendGraph.GetColor( waveNo );
					GraphicsState waveState = gr.Save();
					// Clipped to the band, so a split wave stays in its own share.
					gr.SetClip( band, CombineMode.Intersect );
					// When several scans share a pixel, only every step-th is drawn: at 0.25
					// pixels per scan, every fourth.
					for ( long dataNo = a; dataNo <= last; dataNo += step )
					{
						double value;
						ushort status;
						if ( !provider.GetData( index, dataNo, out value, out status ) )
							continue;
						PointF point = new PointF( XOf( dataNo ), YOf( value, yMin, yMax, band ) );
						points.Add( point );
						// When alarms are shown, any scan with a non-zero low status byte gets a
						// red dot.
						if ( alarm && ( status & 0xFF ) != 0 )
							gr.FillEllipse( Brushes.Red, point.X - 3, point.Y - 3, 6, 6 );
					}
					// The active wave is drawn 2 px thicker.
					using ( Pen pen = new Pen( color, waveNo == activeWaveNo ? lineWidth + 2 : lineWidth ) )
					{
						// DrawLines needs at least two points.
						if ( points.Count > 1 )
							gr.DrawLines( pen, points.ToArray() );
					}
					gr.Restore( waveState );
					// Only the active wave labels its Y range, at the top and bottom of its band.
					if ( waveNo == activeWaveNo )
					{
						using ( SolidBrush brush = new SolidBrush( color ) )
						{
							gr.DrawString( yMax.ToString( "G4" ), font, brush, plot.Left + 2, band.Top + 2 );
							gr.DrawString( yMin.ToString( "G4" ), font, brush, plot.Left + 2, band.Bottom - FontPx - 4 );
						}
					}
				}

				// marks and cursors
				using ( Pen pen = new Pen( markColor.ToColor() ) )
				using ( SolidBrush brush = new SolidBrush( markColor.ToColor() ) )
				{
					foreach ( MarkBase mark in marks )
					{
						// Marks are placed at any data number; those outside the view land outside
						// the clip.
						float x = XOf( mark.DataNo );
						gr.DrawLine( pen, x, plot.Top, x, plot.Bottom );
						gr.DrawString( mark.Param, font, brush, x + 2, plot.Top + 2 );
					}
				}
				using ( Pen pen = new Pen( cursorColor.ToColor() ) )
				using ( SolidBrush brush = new SolidBrush( cursorColor.ToColor() ) )
				{
					foreach ( long cursor in new long[] { cursorA, cursorB } )
					{
						if ( cursor < 0 )
							continue;
						float x = XOf( cursor );
						gr.DrawLine( pen, x, plot.Top, x, plot.Bottom );
						// One value line per wave below the plot's top, in waveNos order.
						for ( int i = 0; showCursorValue && i < waveNos.Count; i++ )
						{
							double value;
							ushort status;
							DataChannel channel = provider.GetChannel( group.waves[waveNos[i]].logicalChNo );
							if ( provider.GetData( channel.GetTagInfo().index, cursor, out value, out status ) )
								gr.DrawString( value.ToString( "F" + channel.GetDeciPos() ), font, brush, x + 2, plot.Top + ( i + 1 ) * ( FontPx + 2 ) );
						}
					}
				}

				// scrollbar: the view within the stored scans
				if ( scrollbarSize > 0 )
				{
					Rectangle bar = new Rectangle( Rect.Left, Rect.Bottom - scrollbarSize, Rect.Width, scrollbarSize );
					// The total covers the stored scans, or reaches the view's end if that lies
					// further, and is at least 1. Example: scans 0..999 with a view of 500..749
					// give a thumb starting halfway and a quarter of the bar wide.
					double total = Math.Max( 1, Math.Max( provider.NextNo, b + 1 ) - provider.OriginNo );
					using ( SolidBrush brush = new SolidBrush( scrollColor.ToColor() ) )
					{
						gr.FillRectangle( brush, bar );
						gr.FillRectangle( text, (float)( bar.Left + bar.Width * ( a - provider.OriginNo ) / total ), bar.Top + 2, (float)Math.Max( 4, bar.Width * ( b - a + 1 ) / total ), bar.Height - 4 );
					}
				}
			}
			gr.Restore( state );
		}

		#endregion
	}
}
