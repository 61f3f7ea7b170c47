/*
 * Checks TrendMonitor end to end: it draws three waves in red, green and blue, follows new scans,
 * zooms in X and Y, keeps cursors, ranges and marks, switches update modes, and prints to bitmaps,
 * files and Graphics pages. Each test builds a 600 by 300 TestTrend over Data.Provider and reads
 * results back through events, getters and colour counts on captured frames. Because scan n holds
 * n, n % 50 * 2 and -n, the expected ranges and values follow from the scan numbers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MelviRix.Data.Core;
using MelviRix.Data.Provider;
using MelviRix.Graph.Trend;
using MelviRix.Windows.Controls;
using Xunit;

namespace MelviRix.Tests
{
	public class TrendMonitorTests
	{
		static bool Red( Color c ) { return c.R > 200 && c.G < 60 && c.B < 60; }
		/// <summary>
		/// Takes only green of middle strength, so cyan, whose green is above 200, is not counted
		/// as green.
		/// </summary>
		static bool Green( Color c ) { return c.G > 100 && c.G < 160 && c.R < 60 && c.B < 60; }
		static bool Blue( Color c ) { return c.B > 200 && c.R < 60 && c.G < 60; }
		static bool Cyan( Color c ) { return c.G > 200 && c.B > 200 && c.R < 60; }

		static TestTrend Trend( IDataProvider provider, params bool[] use )
		{
			TestTrend trend = new TestTrend() { Size = new Size( 600, 300 ) };
			trend.SetColor( Color.Black, Color.White, Color.Gray, Color.Yellow, Color.LightGray, Color.DimGray, Color.Cyan );
			trend.Setup( provider, Data.Setting( use.Length == 0 ? new[] { true, true, true } : use ), 0 );
			return trend;
		}

		static Bitmap Frame( GraphControl control )
		{
			return new Bitmap( control.GetImage() );
		}

		/// <summary>
		/// The columns where a vertical line of the colour stands, as marks are drawn.
		/// </summary>
		static List<int> Lines( Bitmap bm, Func<Color, bool> match )
		{
			List<int> lines = new List<int>();
			// A column counts when more than half its height has the colour, which a thin wave
			// line does not reach.
			for ( int x = 0; x < bm.Width; x++ )
				if ( Data.Count( bm, match, x, x + 1 ) > bm.Height / 2 )
					lines.Add( x );
			return lines;
		}

		/// <summary>
		/// The lines of the three waves are at the left and the right of the picture.
		/// </summary>
		static void AssertFillsTheWidth( Bitmap bm )
		{
			// The edge strip is a twentieth of the width, 30 pixels for a picture 600 wide.
			int edge = bm.Width / 20;
			foreach ( Func<Color, bool> wave in new Func<Color, bool>[] { Red, Green, Blue } )
			{
				Assert.True( Data.Count( bm, wave, 0, edge ) > 0 );
				Assert.True( Data.Count( bm, wave, bm.Width - edge, bm.Width ) > 0 );
			}
		}

		[Fact]
		public void ShowsEachWaveAndFollowsNewScans()
		{
			IDataProvider provider = Data.Provider( 0, 100 );
			TestTrend trend = Trend( provider );
			Bitmap frame = Frame( trend );
			Assert.True( Data.Count( frame, Red ) > 50 && Data.Count( frame, Green ) > 50 && Data.Count( frame, Blue ) > 50 );

			long a = 0, b = 0;
			trend.ViewRangeChangedEvent += ( x, y ) => { a = x; b = y; };
			// After 700 more scans, the view spans 600 scans ending at the newest, 200 to 799, and
			// the waves must reach both edges.
			for ( int n = 100; n < 800; n++ )
				Data.Append( provider, n );
			trend.UpdateData();
			Assert.Equal( new long[] { 200, 799 }, new[] { a, b } );
			AssertFillsTheWidth( Frame( trend ) );
		}

		[Fact]
		public void ZoomsXAndFitsTheCursors()
		{
			TestTrend trend = Trend( Data.Provider( 0, 1000 ) );
			trend.SetUpdateMode( UpdateMode.Tracking );
			// ZoomIn goes to scale -2; two ZoomOuts from there reach 2, and a wheel step of +120
			// brings it to 1.
			trend.ZoomIn();
			Assert.Equal( -2, trend.GetScale() );
			trend.ZoomOut();
			trend.ZoomOut();
			Assert.Equal( 2, trend.GetScale() );
			trend.Wheel( 100, 100, 120 );
			Assert.Equal( 1, trend.GetScale() );

			trend.SetViewStartDataNo( 10 );
			long a, b;
			trend.GetViewRange( out a, out b );
			// At scale 1 the view holds 600 scans, here 10 to 609.
			Assert.Equal( new long[] { 10, 609 }, new[] { a, b } );

			trend.UpdateCursor( 100, 129 );
			// With the cursors at 100 and 129, the fit returns -20 and the view becomes exactly
			// those 30 scans; called with false, it returns 2.
			Assert.Equal( -20, trend.AutoZoomXAxis() );
			trend.GetViewRange( out a, out b );
			Assert.Equal( new long[] { 100, 129 }, new[] { a, b } );
			Assert.Equal( 2, trend.AutoZoomXAxis( false ) );
			// a zoom after the fit drops its stretch
			trend.SetZoom( 1 );
			trend.GetViewRange( out a, out b );
			Assert.Equal( 600, b - a + 1 );
		}

		[Fact]
		public void CapacityFollowsDataPerLineWithinTheScaleBounds()
		{
			TestTrend trend = Trend( Data.Provider( 0, 10 ) );
			trend.SetUpdateMode( UpdateMode.Tracking );
			long a, b;
			trend.SetZoom( 4 );
			trend.GetViewRange( out a, out b );
			// Scale 4 shows 2400 scans and scale -3 shows 200, which are four times and a third of
			// the 600 shown at scale 1.
			Assert.Equal( 2400, b - a + 1 );
			trend.SetZoom( -3 );
			trend.GetViewRange( out a, out b );
			Assert.Equal( 200, b - a + 1 );

			trend.SetMinScale( -4 );
			trend.SetMaxScale( 8 );
			// Past the set bounds, the scale stays at -4 and at 8.
			for ( int i = 0; i < 5; i++ )
				trend.ZoomIn();
			Assert.Equal( -4, trend.GetScale() );
			for ( int i = 0; i < 10; i++ )
				trend.ZoomOut();
			Assert.Equal( 8, trend.GetScale() );
		}

		[Fact]
		public void ZoomsYAndSetsTheZoneAndLimit()
		{
			TestTrend trend = Trend( Data.Provider( 0, 101 ) );
			int yChanged = 0, zoneChanged = 0;
			trend.YAxisChanged += ( s, e ) => yChanged++;
			trend.ZoneTypeChanged += ( s, e ) => zoneChanged++;
			double min, max;
			// Wave 2 holds -n for scans 0 to 100, so its axis starts at -100 to 0, centred on -50.
			trend.GetYAxisDisplayRange( 2, out min, out max );
			Assert.Equal( new double[] { -100, 0 }, new[] { min, max } );
			trend.ZoomInYAxis();
			trend.GetYAxisDisplayRange( 2, out min, out max );
			// One zoom in halves the span about the centre, from 100 to 50, giving -75 to -25; two
			// zooms out then double it twice to 200, giving -150 to 50.
			Assert.Equal( new double[] { -75, -25 }, new[] { min, max } );
			trend.ZoomOutYAxis();
			trend.ZoomOutYAxis();
			trend.GetYAxisDisplayRange( 2, out min, out max );
			Assert.Equal( new double[] { -150, 50 }, new[] { min, max } );

			trend.ZoomInYAxis();
			// Back to -75 to -25, so some values now lie off the axis.
			trend.ZoomInYAxis();
			Bitmap clipped = Frame( trend );
			trend.SetLimitMode( true );
			Bitmap pinned = Frame( trend );
			// pinned values run along the edges, clipped ones are not drawn
			Assert.True( Data.Count( pinned, Red ) > Data.Count( clipped, Red ) );
			// Six changes match the five Y zooms plus the limit-mode switch.
			Assert.Equal( 6, yChanged );

			trend.SetYAxisZone( ZoneType.Split );
			trend.SetYAxisZone( ZoneType.Split );
			// Setting the same zone a second time raises no second event.
			Assert.Equal( 1, zoneChanged );
			Assert.False( Data.Same( pinned, Frame( trend ) ) );
		}

		[Fact]
		public void DrawsTheMinimumAndTheMaximumOfEachSplitBand()
		{
			MemDataProvider provider = new MemDataProvider( Data.Tags( 3 ), 0, Data.Origin, 0.5, 1000, true, false );
			// Waves 0 and 1 alternate every 50 scans: scans 0 to 49 give -50, scans 50 to 99 give
			// 50, and so on.
			for ( int n = 0; n < 600; n++ )
				provider.AppendData( n, Data.Scan( new double[] { n / 50 % 2 * 100 - 50, n / 50 % 2 * 100 - 50, 0 } ) );
			TestTrend trend = Trend( provider, true, true );
			trend.SetYAxisZone( ZoneType.Split );
			Bitmap frame = Frame( trend );
			// the green square wave runs along the top row and the bottom row of the lower band
			int runs = 0;
			for ( int y = 0; y < frame.Height; y++ )
			{
				int n = 0;
				for ( int x = 0; x < frame.Width; x++ )
					if ( Green( frame.GetPixel( x, y ) ) )
						n++;
				// A row counts as a run when more than a quarter of its pixels are green.
				if ( n > frame.Width / 4 )
					runs++;
			}
			Assert.Equal( 2, runs );
		}

		[Fact]
		public void UpdateModeRaisesPauseEventsAndResetReturnsToScroll()
		{
			IDataProvider provider = Data.Provider( 0, 600 );
			TestTrend trend = Trend( provider );
			List<string> events = new List<string>();
			trend.PauseOnEvent += ( s, e ) => events.Add( "on" );
			trend.PauseOffEvent += ( s, e ) => events.Add( "off" );
			trend.UpdateModeChangedEvent += mode => events.Add( mode.ToString() );
			trend.DataOutOfView += ( s, e ) => events.Add( "out" );

			trend.SetUpdateMode( UpdateMode.Tracking );
			// Tracking raises pause on and then the mode; the scan appended next lies outside the
			// paused view and raises out; the double-click turns the pause off and returns to
			// Scroll.
			trend.UpdateData();
			Data.Append( provider, 600 );
			trend.UpdateData();
			trend.DoubleClickAt( 100, 100 );
			Assert.Equal( new[] { "on", "Tracking", "out", "off", "Scroll" }, events );

			trend.SetUpdateMode( UpdateMode.Tracking );
			Assert.Equal( 2, trend.AutoZoomXAxis( false ) );
			long a, b;
			trend.GetViewRange( out a, out b );
			// The fit covers all 601 scans, 0 to 600.
			Assert.Equal( new long[] { 0, 600 }, new[] { a, b } );
			trend.UpdateCursor( 5, 9 );
			trend.UpdateRangePos( 5, 9 );
			trend.ZoomInYAxis();
			// Reset is expected to undo the mode, the cursors, the X fit and the Y zoom, so axis 0
			// shows wave 0's full range of 0 to 600 again.
			trend.Reset();
			Assert.Equal( UpdateMode.Scroll, trend.GetUpdateMode() );
			trend.GetCursor( out a, out b );
			Assert.Equal( new long[] { -1, -1 }, new[] { a, b } );
			// the grid zoom is 1 again: two scans a pixel fill 1200 scans
			trend.GetViewRange( out a, out b );
			Assert.Equal( new long[] { 0, 1199 }, new[] { a, b } );
			double min, max;
			trend.GetYAxisDisplayRange( 0, out min, out max );
			Assert.Equal( new double[] { 0, 600 }, new[] { min, max } );
		}

		[Fact]
		public void PressesSetTheCursorsAndADragSetsTheRange()
		{
			TestTrend trend = Trend( Data.Provider( 0, 100 ) );
			trend.SetUpdateMode( UpdateMode.Tracking );
			List<long> cursors = new List<long>(), range = new List<long>();
			int context = 0;
			trend.CursorChangedEvent += ( a, b ) => cursors.AddRange( new[] { a, b } );
			trend.RangeChangedEvent += ( a, b ) => range.AddRange( new[] { a, b } );
			trend.ContextActivated += ( s, e ) => context++;

			// Pixel x maps to scan x here. A left press sets A to 20 with B unset at -1, the drag
			// to 60 gives the range, and a right press sets B to 70 and opens the context.
			trend.Press( MouseButtons.Left, 20, 100 );
			trend.Drag( MouseButtons.Left, 60, 100 );
			trend.Release( MouseButtons.Left, 60, 100 );
			trend.Press( MouseButtons.Right, 70, 100 );
			Assert.Equal( new long[] { 20, -1, 20, 70 }, cursors );
			Assert.Equal( new long[] { 20, 60 }, range );
			Assert.Equal( 1, context );

			trend.UpdateCursor( 5, 30 );
			long cursorA, cursorB;
			trend.GetCursor( out cursorA, out cursorB );
			Assert.Equal( new long[] { 5, 30 }, new[] { cursorA, cursorB } );
			// UpdateCursor sets the cursors without raising a cursor event.
			Assert.Equal( 4, cursors.Count );
			Bitmap plain = Frame( trend );
			trend.ShowCursorValue( true );
			Assert.False( Data.Same( plain, Frame( trend ) ) );
			trend.HideCursor();
			trend.GetCursor( out cursorA, out cursorB );
			Assert.Equal( new long[] { -1, -1 }, new[] { cursorA, cursorB } );
		}

		[Fact]
		public void MarksStayInStepOnScreenAndInPrint()
		{
			TestTrend trend = Trend( Data.Provider( 0, 100 ), true );
			trend.SetUpdateMode( UpdateMode.Tracking );
			MarkBase activated = null;
			int changed = 0;
			trend.MarkActivated += ( s, e ) => activated = (MarkBase)s;
			trend.MarkValueChanged += ( s, e ) => changed++;
			trend.AppendMark( 1, 0, 30L, "a" );
			trend.AppendMark( 2, 0, 60L, "b" );
			// Marks at scans 30 and 60 stand at screen columns 30 and 60.
			Assert.Equal( new[] { 30, 60 }, Lines( Frame( trend ), Cyan ) );
			Assert.Equal( 2, Lines( trend.PrintToImage2(), Cyan ).Count );

			// A press one pixel off the mark at 30 grabs it; dragging to 45 moves it and raises a
			// single value change.
			trend.Press( MouseButtons.Left, 31, 100 );
			trend.Drag( MouseButtons.Left, 45, 100 );
			trend.Release( MouseButtons.Left, 45, 100 );
			Assert.Equal( 1, activated.MarkNo );
			Assert.Equal( 1, changed );
			Assert.Equal( new[] { 45, 60 }, Lines( Frame( trend ), Cyan ) );
			// the print lays 100 scans at 6 pixels each
			Assert.Equal( new[] { 270, 360 }, Lines( trend.PrintToImage2(), Cyan ) );

			trend.UpdateMark( activated, 80, "c" );
			Assert.Equal( new[] { 60, 80 }, Lines( Frame( trend ), Cyan ) );
			// Moving the mark to 80 changes the order of the lines: 60 and 80 on screen, 360 and
			// 480 in print.
			Assert.Equal( new[] { 360, 480 }, Lines( trend.PrintToImage2(), Cyan ) );
			trend.DeleteMark( activated );
			Assert.Equal( new[] { 60 }, Lines( Frame( trend ), Cyan ) );
			// The range form of DeleteMark clears the mark that remains at 60.
			trend.DeleteMark( 0, 0, 100 );
			Assert.Empty( Lines( Frame( trend ), Cyan ) );
			Assert.Empty( Lines( trend.PrintToImage2(), Cyan ) );

			trend.SetDefaultMark( "Trip" );
			// A mark added with no scan and an empty parameter lands where a press at 99 finds it,
			// and takes the default parameter.
			trend.AppendMark( 3, 0, "" );
			trend.Press( MouseButtons.Left, 99, 100 );
			Assert.Equal( "Trip", activated.Param );
		}

		[Fact]
		public void PrintsARangeThatStartsLateAcrossTheWholeWidth()
		{
			TestTrend trend = Trend( Data.Provider( 0, 1000 ) );
			// Cursor A comes after cursor B; printing must leave both as they are.
			trend.UpdateCursor( 800, 600 );
			AssertFillsTheWidth( trend.PrintToImage( 600, 300 ) );
			AssertFillsTheWidth( trend.PrintToRangeImage( 600, 300 ) );
			long cursorA, cursorB;
			trend.GetCursor( out cursorA, out cursorB );
			Assert.Equal( new long[] { 800, 600 }, new[] { cursorA, cursorB } );

			trend.HideCursor();
			Bitmap all = trend.PrintToImage();
			// With no size given the image is 1200 by 720; a factor of 0.5 halves the 600 by 300
			// control.
			Assert.Equal( new Size( 1200, 720 ), all.Size );
			AssertFillsTheWidth( all );
			AssertFillsTheWidth( trend.PrintToRangeImage() );
			Bitmap half = trend.PrintToImage2( 0.5 );
			Assert.Equal( new Size( 300, 150 ), half.Size );
			AssertFillsTheWidth( half );
		}

		[Fact]
		public void PrintToImage2WithASettingKeepsItsCursorsAndMarksOnRequest()
		{
			TestTrend trend = Trend( Data.Provider( 0, 200 ) );
			trend.AppendMark( 1, 0, 100L, "a" );
			DisplaySetting setting = Data.Setting( true, true, true );
			setting.groups[0].cursorA = 150;
			setting.groups[0].cursorB = 120;
			// Cursors 150 and 120 come from the setting; the mark at scan 100 appears only when
			// marks are kept.
			Bitmap marked = trend.PrintToImage2( setting, 0, 600, 300, 100, 199 );
			Bitmap plain = trend.PrintToImage2( setting, 0, 600, 300, 100, 199, false );
			Assert.Single( Lines( marked, Cyan ) );
			Assert.Empty( Lines( plain, Cyan ) );
			// Two yellow columns, one for each cursor in the setting.
			Assert.Equal( 2, Lines( plain, c => c.R > 200 && c.G > 200 && c.B < 60 ).Count );
			AssertFillsTheWidth( plain );
		}

		[Fact]
		public void PrintsOntoAGraphicsPageByPage()
		{
			TestTrend trend = Trend( Data.Provider( 0, 1000 ) );
			using ( Bitmap bm = new Bitmap( 1300, 320 ) )
			using ( Graphics gr = Graphics.FromImage( bm ) )
			{
				long pageEnd;
				// Zero seconds a grid puts all of 200 to 999 on one page, so pageEnd is the last
				// scan.
				trend.Print( gr, 1, 1, 0, 0, 600, 300, 200, 999, 0, out pageEnd, false );
				Assert.Equal( 999, pageEnd );
				// one second a grid gives 50 pixels a scan: 580 pixels hold 11 scans
				trend.Print( gr, 1, 1, 0, 0, 600, 300, 200, 999, 1.0, out pageEnd );
				Assert.Equal( 210, pageEnd );
				// Starting at 300, Print2 fits the same 11 scans and ends at 310.
				trend.Print2( Data.Setting( true, true, true ), 0, gr, 1, 1, 650, 0, 600, 300, 300, 999, 1.0, out pageEnd );
				Assert.Equal( 310, pageEnd );
				// The range print spans 12 scans, 300 to 311, because 600 pixels at 50 a scan hold
				// 12.
				trend.PrintRange( gr, 1, 1, 0, 0, 600, 300, 300, 999, 1.0, out pageEnd, false );
				Assert.Equal( 311, pageEnd );

				trend.Print( gr, 1, 1, 0, 0, 600, 300, 200, 999, 0, out pageEnd );
				trend.Print2( Data.Setting( true, true, true ), 0, gr, 1, 1, 650, 0, 600, 300, 300, 999, 0, out pageEnd );
				// The plot area of each print is the 580 by 268 pixels from its left edge, and the
				// waves must reach both sides of it.
				using ( Bitmap first = bm.Clone( new Rectangle( 0, 0, 580, 268 ), bm.PixelFormat ) )
					AssertFillsTheWidth( first );
				using ( Bitmap second = bm.Clone( new Rectangle( 650, 0, 580, 268 ), bm.PixelFormat ) )
					AssertFillsTheWidth( second );
				trend.PrintRange( gr, 1, 1, 0, 0, 600, 300, 300, 999, 0, out pageEnd );
				using ( Bitmap range = bm.Clone( new Rectangle( 0, 0, 600, 300 ), bm.PixelFormat ) )
					AssertFillsTheWidth( range );
			}
		}

		[Fact]
		public void PrintToChartImageWritesAJpegOfGroupZero()
		{
			TestTrend trend = Trend( Data.Provider( 0, 50 ) );
			// Uses a fixed file name in the temp folder.
			string path = Path.Combine( Path.GetTempPath(), "trend-chart.jpg" );
			trend.PrintToChartImage( Data.Setting( true, false, true ), 600, 400, 0, 49, new[] { "high", "low" }, new[] { 40.0, -40.0 }, path );
			using ( Bitmap bm = new Bitmap( path ) )
			{
				Assert.Equal( new Size( 600, 400 ), bm.Size );
				// The red check is loose, because JPEG compression shifts colours.
				Assert.True( Data.Count( bm, c => c.R > 150 && c.G < 120 && c.B < 120 ) > 100 );
			}
		}
	}
}
