/*
 * Hosts a DigitalGraph inside a ScrollManager on the pane inherited from GraphControl, with
 * horizontal and vertical scrollbars, and exposes it through IMonitor. Most IMonitor calls are
 * forwarded to the graph. Setup applies the display DPI scale before handing over the data
 * provider and settings, and Start and Stop add and remove the pane's Data timer. Size changes,
 * Trans and Offset all resize or move the manager and then call Arrange so the layout follows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MelviRix.Data.Core;
using MelviRix.Graph.Core;
using MelviRix.Graph.Core.UI;
using MelviRix.Graph.Monitor;
using MelviRix.Platform;

namespace MelviRix.Windows.Controls
{
	public class DigitalMonitor : GraphControl, IMonitor
	{
		DigitalGraph digitalGraph;
		public ScrollManager manager;

		public DigitalMonitor()
		{
			InitializeComponent();

			// The 320, 524 pair here is the size Trans sets when it makes hv true, so hv starting
			// as true matches this initial size.
			this.manager = new ScrollManager( pane, 0, 0, 320, 524, 1, 16, FillMode.Fixed );
			this.digitalGraph = new DigitalGraph( this.manager, 0, 0, 0, 0, 0 );
			HScrollbar hbar = new HScrollbar( this.manager, 0, 0, 0, 0, 10 );
			VScrollbar vbar = new VScrollbar( this.manager, 0, 0, 0, 0, 10 );
			hbar.Create( 1 );
			vbar.Create( 1 );
			this.digitalGraph.SetVSize( 1000, 1000 );
			this.manager.SetButtonSize( 12 );
			hbar.BackColor = vbar.BackColor = new PColor( DigitalColor.ScrollbarBack.R, DigitalColor.ScrollbarBack.G, DigitalColor.ScrollbarBack.B );
			hbar.ForeColor = vbar.ForeColor = new PColor( DigitalColor.ScrollbarFore.R, DigitalColor.ScrollbarFore.G, DigitalColor.ScrollbarFore.B );

			// Keeps the manager covering the whole control. Arrange runs after both dimensions are
			// set, so the layout is recomputed once with the new size.
			this.SizeChanged += ( o, e ) =>
			{
				this.manager.Width = this.Width;
				this.manager.Height = this.Height;
				this.manager.Arrange();
			};
		}

		public void ZoomOut()
		{
			this.digitalGraph.ZoomOut();
		}
		public void ZoomIn()
		{
			this.digitalGraph.ZoomIn();
		}
		public void Offset()
		{
			// Each call moves the manager rectangle 20 units further down while keeping its width
			// and height, so repeated calls add up.
			this.manager.Rect = new Rectangle( this.manager.Rect.Left, this.manager.Rect.Top + 20, this.manager.Width, this.manager.Height );
			Rectangle rect = new Rectangle();
			this.manager.GetLocation( ref rect );
			this.digitalGraph.GetLocation( ref rect );
			this.manager.Arrange();
		}
		bool hv = true;
		/// <summary>
		/// Alternates the manager between the two size pairs, swapping the width and height values
		/// on each call, then re-arranges.
		/// </summary>
		public void Trans()
		{
			if ( this.hv )
			{
				this.manager.SetSize( 524, 320 );
				this.hv = false;
			}
			else
			{
				this.manager.SetSize( 320, 524 );
				this.hv = true;
			}
			this.manager.Arrange();
		}

		/// <summary>
		/// Captures the window through PrintWindow rather than the pane's back image that
		/// GraphControl.GetImage returns, and can return null.
		/// </summary>
		public Image GetImage()
		{
			return PrintWindow( this.Handle, new Padding( 0, 0, 0, 0 ) );
		}


		public void Setup( IDataProvider dataProvider, DisplaySetting displaySetting, int groupNo )
		{
			SetDigitalGraphScale();
			this.digitalGraph.Setup( dataProvider );
			this.digitalGraph.UpdateSetting( displaySetting, groupNo, true );
		}
		public void Start()
		{
			this.pane.SetTimer( TimerType.Data, 50 );
		}
		public void Stop()
		{
			this.pane.KillTimer( TimerType.Data );
		}
		public void UpdateData( bool flush = true )
		{
			this.digitalGraph.UpdateData( flush );
		}
		public void UpdateSetting( DisplaySetting setting, int groupNo, bool flush = true )
		{
			this.digitalGraph.UpdateSetting( setting, groupNo, flush );
		}
		public void UpdateCursor( long cursorA, long cursorB )
		{
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DigitalMonitor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.Name = "DigitalMonitor";
			this.Size = new System.Drawing.Size( 658, 560 );
			this.ResumeLayout( false );

		}

		/// <summary>
		/// Returns null when the window rectangle is empty or the cropped area is 10 pixels or less
		/// on either side. For example, a 658 by 560 window with a margin of 5 on every side gives
		/// a 648 by 550 crop starting at (5, 5). The HDC is released before the Graphics is
		/// disposed, and the uncropped source is disposed after cloning.
		/// </summary>
		private Bitmap PrintWindow( IntPtr hwnd, Padding margin )
		{
			Bitmap bmp = null;
			Win32API.RECT rc = new Win32API.RECT();
			Win32API.GetWindowRect( hwnd, ref rc );
			if ( rc.right - rc.left > 0 && rc.bottom - rc.top > 0 )
			{
				Bitmap src = new Bitmap( rc.right - rc.left, rc.bottom - rc.top, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
				Graphics graphics = Graphics.FromImage( src );
				IntPtr graphicsHdc = graphics.GetHdc();
				Win32API.PrintWindow( hwnd, graphicsHdc, 0 );
				graphics.ReleaseHdc( graphicsHdc );
				graphics.Dispose();

				int width = src.Width - margin.Horizontal;
				int height = src.Height - margin.Vertical;
				if ( width > 10 && height > 10 )
				{
					bmp = src.Clone( new Rectangle( margin.Left, margin.Top, width, height ), System.Drawing.Imaging.PixelFormat.Format32bppArgb );
				}
				src.Dispose();
			}
			return bmp;
		}

		private void SetDigitalGraphScale()
		{
			using ( Graphics graphics = CreateGraphics() )
			{
				// Scale relative to 96 DPI, so a 144 DPI display gives 1.5.
				double dpiScaleX = graphics.DpiX / 96.0;
				double dpiScaleY = graphics.DpiY / 96.0;
				this.digitalGraph.SetScale( false, dpiScaleX, dpiScaleY );
			}
		}

	}
}
