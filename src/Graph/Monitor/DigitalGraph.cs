// Stands in for the graph engine's numeric monitor: a tile for each used wave with its tag comment and newest value, laid out left to right and scrolled by its manager.
using System;
using System.Collections.Generic;
using System.Drawing;
using MelviRix.Data.Core;
using MelviRix.Graph.Core;
using MelviRix.Platform;

namespace MelviRix.Graph.Monitor
{
	/// <summary>
	/// Keeps a list of channels taken from the setting and a parallel list of formatted newest
	/// values. UpdateSetting fills the channels and UpdateData fills the values from them in the
	/// same order, so Draw can pair them by index.
	/// </summary>
	public class DigitalGraph : GraphElement
	{
		/// <summary>
		/// Tile scale factors. zoom indexes this array and starts at index 2, which is 1x.
		/// </summary>
		private static readonly float[] zoomSteps = { 0.5f, 0.75f, 1f, 1.5f, 2f, 3f };
		private readonly ScrollManager manager;
		private IDataProvider provider;
		private readonly List<DataChannel> channels = new List<DataChannel>();
		private readonly List<string> values = new List<string>();
		private int zoom = 2;
		private double scale = 1;

		public DigitalGraph( ScrollManager manager, int x, int y, int width, int height, int id )
		{
			Rect = new Rectangle( x, y, width, height );
			this.manager = manager;
			// Joins the manager on construction, so the manager lays it out in its view area.
			Join( manager );
		}

		public void SetVSize( int width, int height )
		{
			manager.VSize = new Size( width, height );
			manager.Arrange();
		}

		public void ZoomIn()
		{
			// Clamped to the ends of zoomSteps, so pinching further at a limit only redraws.
			zoom = Math.Min( zoomSteps.Length - 1, zoom + 1 );
			Invalidate();
		}

		public void ZoomOut()
		{
			zoom = Math.Max( 0, zoom - 1 );
			Invalidate();
		}

		public void GetLocation( ref Rectangle rect )
		{
			rect = Rect;
		}

		public void SetScale( bool print, double hScale, double vScale )
		{
			// Only the vertical scale sizes the tiles.
			scale = vScale;
			Invalidate();
		}

		public void Setup( IDataProvider dataProvider )
		{
			provider = dataProvider;
		}

		public void UpdateSetting( DisplaySetting setting, int groupNo, bool flush )
		{
			channels.Clear();
			foreach ( WaveSetting wave in setting.groups[groupNo].waves )
			{
				// Unused waves, and channel numbers the provider returns no channel for, are
				// skipped. Tile i therefore belongs to the i-th kept channel, not to wave i.
				DataChannel channel = wave.use ? provider.GetChannel( wave.logicalChNo ) : null;
				if ( channel != null )
					channels.Add( channel );
			}
			UpdateData( flush );
		}

		/// <summary>
		/// Reads the newest scan into the tiles.
		/// </summary>
		public void UpdateData( bool flush )
		{
			if ( provider == null )
				return;
			values.Clear();
			foreach ( DataChannel channel in channels )
			{
				double value;
				ushort status;
				// NextNo - 1 is the newest scan. With no scans GetData fails and the tile shows an
				// empty string.
				bool found = provider.GetData( channel.GetTagInfo().index, provider.NextNo - 1, out value, out status );
				values.Add( found ? value.ToString( "F" + channel.GetDeciPos() ) : "" );
			}
			if ( flush )
				Invalidate();
		}

		public override void OnTimer( TimerType type )
		{
			UpdateData( true );
		}

		public override void MouseMove( MouseButtons button, Point point, Gesture gesture )
		{
			// A move is handled like a press, so a continuing gesture keeps zooming or scrolling.
			MouseDown( button, point, gesture );
		}

		/// <summary>
		/// A pinch zooms the tiles, and a pan scrolls them.
		/// </summary>
		public override void MouseDown( MouseButtons button, Point point, Gesture gesture )
		{
			PinchGesture pinch = gesture as PinchGesture;
			PanGesture pan = gesture as PanGesture;
			if ( pinch != null && pinch.Velocity > 0 )
				ZoomIn();
			else if ( pinch != null && pinch.Velocity < 0 )
				ZoomOut();
			else if ( pan != null )
				manager.ScrollBy( -pan.Translation.X, -pan.Translation.Y );
		}

		public override void Draw( Graphics gr )
		{
			// Tiles are 150 by 60 pixels at 1x. For example, zoom step 1.5 with scale 1 gives 225
			// by 90.
			int width = (int)( 150 * zoomSteps[zoom] * scale );
			int height = (int)( 60 * zoomSteps[zoom] * scale );
			// At least one column. Example: width 660 with 150-pixel tiles gives 4 columns, so
			// tile 4 starts the second row.
			int columns = Math.Max( 1, Rect.Width / width );
			// The old clip is restored at the end. Tiles scrolled past the element's rectangle are
			// cut off so they don't paint over the scrollbars.
			Region clip = gr.Clip;
			gr.SetClip( Rect );
			using ( Font small = new Font( FontFamily.GenericSansSerif, height / 6f, GraphicsUnit.Pixel ) )
			using ( Font large = new Font( FontFamily.GenericSansSerif, height / 3f, FontStyle.Bold, GraphicsUnit.Pixel ) )
			{
				for ( int i = 0; i < values.Count; i++ )
				{
					Rectangle tile = new Rectangle( Rect.Left + ( i % columns ) * width - manager.Offset.X, Rect.Top + ( i / columns ) * height - manager.Offset.Y, width - 4, height - 4 );
					gr.FillRectangle( Brushes.DimGray, tile );
					gr.DrawRectangle( Pens.LightGray, tile );
					gr.DrawString( channels[i].GetTagInfo().tagComment, small, Brushes.White, tile.Left + 4, tile.Top + 3 );
					gr.DrawString( values[i], large, Brushes.Lime, tile.Left + 4, tile.Top + height / 3 );
				}
			}
			gr.Clip = clip;
		}
	}
}
