/*
 * Checks what DigitalMonitor draws by capturing frames and counting lime pixels in column strips,
 * lime being the colour the value tiles appear in. TestDigital sends wheel and click events
 * straight to the handlers. Data.Pump runs the message loop, so timer ticks and paints happen
 * between captures.
 */
using System.Drawing;
using System.Windows.Forms;
using MelviRix.Data.Core;
using MelviRix.Graph.Monitor;
using MelviRix.Windows.Controls;
using Xunit;

namespace MelviRix.Tests
{
	public class DigitalMonitorTests
	{
		static Bitmap Frame( GraphControl control )
		{
			// Copies the capture into a Bitmap of its own.
			return new Bitmap( control.GetImage() );
		}

		static bool Lime( Color c )
		{
			return c.G > 200 && c.R < 60 && c.B < 60;
		}

		static TestDigital Monitor( IDataProvider provider )
		{
			TestDigital monitor = new TestDigital() { Size = new Size( 400, 300 ) };
			monitor.Setup( provider, Data.Setting( true, true, false ), 0 );
			return monitor;
		}

		[Fact]
		public void TilesFollowNewScansOnTheTimerUntilStop()
		{
			IDataProvider provider = Data.Provider( 0, 5 );
			TestDigital monitor = Monitor( provider );
			Bitmap first = Frame( monitor );
			// two tiles of values in lime, none for the unused wave
			Assert.True( Data.Count( first, Lime, 0, 150 ) > 0 );
			Assert.True( Data.Count( first, Lime, 150, 300 ) > 0 );
			Assert.Equal( 0, Data.Count( first, Lime, 300, 400 ) );

			monitor.Start();
			// Scan 5 arrives after Start; pumping for 200 ms must let the timer redraw without an
			// explicit UpdateData.
			Data.Append( provider, 5 );
			Data.Pump( 200 );
			Bitmap second = Frame( monitor );
			Assert.False( Data.Same( first, second ) );

			monitor.Stop();
			// After Stop, a new scan leaves the frame as it was until UpdateData is called by
			// hand.
			Data.Append( provider, 6 );
			Data.Pump( 200 );
			Assert.True( Data.Same( second, Frame( monitor ) ) );
			monitor.UpdateData();
			Assert.False( Data.Same( second, Frame( monitor ) ) );
		}

		[Fact]
		public void ZoomAndTheWheelResizeTheTiles()
		{
			TestDigital monitor = Monitor( Data.Provider( 0, 5 ) );
			Bitmap first = Frame( monitor );
			monitor.ZoomIn();
			Bitmap zoomed = Frame( monitor );
			Assert.True( Data.Count( zoomed, Lime ) > Data.Count( first, Lime ) );
			monitor.ZoomOut();
			// Zooming back out must give the first frame again, pixel for pixel.
			Assert.True( Data.Same( first, Frame( monitor ) ) );
			// A wheel step of -120 from the first zoom shrinks the tiles.
			monitor.Wheel( 50, 50, -120 );
			Assert.True( Data.Count( Frame( monitor ), Lime ) < Data.Count( first, Lime ) );
		}

		[Fact]
		public void ScrollbarsFollowTheSizeAndScrollTheTiles()
		{
			TestDigital monitor = Monitor( Data.Provider( 0, 5 ) );
			// Rebuilt from its RGB with full alpha, so it compares with the opaque pixels GetPixel
			// returns.
			Color back = Color.FromArgb( DigitalColor.ScrollbarBack.R, DigitalColor.ScrollbarBack.G, DigitalColor.ScrollbarBack.B );
			monitor.Size = new Size( 500, 350 );
			Bitmap frame = Frame( monitor );
			// Pixels two in from the right edge and from the bottom edge lie on the two bars.
			Assert.Equal( back.ToArgb(), frame.GetPixel( 500 - 2, 200 ).ToArgb() );
			Assert.Equal( back.ToArgb(), frame.GetPixel( 300, 350 - 2 ).ToArgb() );

			// a press on the vertical track below the thumb scrolls a page down: the tiles leave
			monitor.Press( 500 - 8, 350 - 30 );
			Assert.Equal( 0, Data.Count( Frame( monitor ), Lime ) );
		}

		[Fact]
		public void TransSwapsTheSizeAndOffsetMovesDown()
		{
			DigitalMonitor monitor = new DigitalMonitor();
			monitor.Trans();
			// Each Trans swaps the width and height of the manager's rectangle; two Offset calls
			// together move it 40 pixels down.
			Assert.Equal( new Size( 524, 320 ), monitor.manager.Rect.Size );
			monitor.Trans();
			Assert.Equal( new Size( 320, 524 ), monitor.manager.Rect.Size );
			int top = monitor.manager.Rect.Top;
			monitor.Offset();
			monitor.Offset();
			Assert.Equal( top + 40, monitor.manager.Rect.Top );
		}

		[Fact]
		public void GetImageCapturesTheWindow()
		{
			using ( Form form = new Form() { ClientSize = new Size( 420, 320 ) } )
			{
				DigitalMonitor monitor = new DigitalMonitor() { Size = new Size( 400, 300 ) };
				// A control of zero size must give no image at all.
				DigitalMonitor empty = new DigitalMonitor() { Size = Size.Empty };
				form.Controls.Add( monitor );
				form.Controls.Add( empty );
				monitor.Setup( Data.Provider( 0, 5 ), Data.Setting( true ), 0 );
				form.Show();
				// Shows the form and pumps messages so the monitor is painted before the capture.
				Data.Pump( 100 );
				Bitmap image = (Bitmap)monitor.GetImage();
				Assert.Equal( new Size( 400, 300 ), image.Size );
				Assert.True( Data.Count( image, Lime ) > 0 );
				Assert.Null( empty.GetImage() );
			}
		}
	}
}
