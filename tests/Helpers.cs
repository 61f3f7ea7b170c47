/*
 * Builds the shared fixtures for the tests: tag lists, packed scans, memory providers filled with
 * known values, display settings, a message pump and pixel checks on bitmaps. TestTrend and
 * TestDigital open the controls' protected mouse handlers, so tests can press, drag and scroll
 * without real input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MelviRix.Data.Core;
using MelviRix.Data.Provider;
using MelviRix.Windows.Controls;
using Xunit;

// Windows Forms under Mono wants one thread: every test runs in one collection.
[assembly: CollectionBehavior( CollectionBehavior.CollectionPerAssembly, DisableTestParallelization = true )]

namespace MelviRix.Tests
{
	static class Data
	{
		public static readonly DateTime Origin = new DateTime( 2026, 1, 1, 12, 0, 0 );

		public static List<TagInfo> Tags( int count )
		{
			List<TagInfo> tags = new List<TagInfo>();
			// Tag i is commented Tag0, Tag1 and so on, with deciPos 2 and channel number i.
			for ( int i = 0; i < count; i++ )
				tags.Add( new TagInfo() { tagComment = "Tag" + i, index = i, deciPos = 2, channelInfo = new ChannelInfo() { no = i } } );
			return tags;
		}

		public static byte[] Scan( double[] values, ushort[] statuses = null )
		{
			// All values come first as 8-byte doubles, then any statuses as 2-byte words. For
			// three values with statuses that makes 30 bytes, with doubles at 0, 8 and 16 and
			// statuses at 24, 26 and 28.
			byte[] scan = new byte[values.Length * ( statuses == null ? 8 : 10 )];
			for ( int i = 0; i < values.Length; i++ )
			{
				BitConverter.GetBytes( values[i] ).CopyTo( scan, i * 8 );
				if ( statuses != null )
					BitConverter.GetBytes( statuses[i] ).CopyTo( scan, values.Length * 8 + i * 2 );
			}
			return scan;
		}

		/// <summary>
		/// Three tags; scan n holds n, a saw of 0 to 98 and -n, with status 0.
		/// </summary>
		public static MemDataProvider Provider( long originNo, int count, long capacity = 100000, bool ring = false )
		{
			MemDataProvider provider = new MemDataProvider( Tags( 3 ), originNo, Origin, 0.5, capacity, true, ring );
			for ( long n = originNo; n < originNo + count; n++ )
				Append( provider, n );
			return provider;
		}

		public static bool Append( IDataProvider provider, long n, ushort status = 0 )
		{
			// Puts the same status on all three channels and returns the provider's AppendData
			// result.
			return provider.AppendData( n, Scan( new double[] { n, n % 50 * 2, -n }, new ushort[] { status, status, status } ) );
		}

		public static DisplaySetting Setting( params bool[] use )
		{
			GroupSetting group = new GroupSetting() { waves = new WaveSetting[use.Length] };
			// Wave i reads channel i and has its own Y axis i, titled Y plus i.
			for ( int i = 0; i < use.Length; i++ )
				group.waves[i] = new WaveSetting() { use = use[i], logicalChNo = i, yAxis = new YAxisSetting() { no = i, title = "Y" + i } };
			return new DisplaySetting() { groups = new GroupSetting[] { group } };
		}

		public static void Pump( int ms )
		{
			DateTime end = DateTime.Now.AddMilliseconds( ms );
			while ( DateTime.Now < end )
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep( 5 );
			}
		}

		/// <summary>
		/// The number of pixels of the colour in the column, to tell what a picture shows.
		/// </summary>
		public static int Count( Bitmap bm, Func<Color, bool> match, int x0 = 0, int x1 = -1 )
		{
			int n = 0;
			// Covers columns from x0 up to, but not including, x1; a negative x1 means the full
			// width.
			for ( int x = x0; x < ( x1 < 0 ? bm.Width : x1 ); x++ )
				for ( int y = 0; y < bm.Height; y++ )
					if ( match( bm.GetPixel( x, y ) ) )
						n++;
			return n;
		}

		public static bool Same( Bitmap a, Bitmap b )
		{
			// Walks only the size of a, so b must be at least as large.
			for ( int x = 0; x < a.Width; x++ )
				for ( int y = 0; y < a.Height; y++ )
					if ( a.GetPixel( x, y ) != b.GetPixel( x, y ) )
						return false;
			return true;
		}
	}

	/// <summary>
	/// Sends input through the control's own handlers.
	/// </summary>
	class TestTrend : TrendMonitor
	{
		public void Press( MouseButtons button, int x, int y )
		{
			OnMouseDown( new MouseEventArgs( button, 1, x, y, 0 ) );
		}
		public void Drag( MouseButtons button, int x, int y )
		{
			OnMouseMove( new MouseEventArgs( button, 0, x, y, 0 ) );
		}
		public void Release( MouseButtons button, int x, int y )
		{
			OnMouseUp( new MouseEventArgs( button, 1, x, y, 0 ) );
		}
		public void Wheel( int x, int y, int delta )
		{
			OnMouseWheel( new MouseEventArgs( MouseButtons.None, 0, x, y, delta ) );
		}
		public void DoubleClickAt( int x, int y )
		{
			OnMouseDoubleClick( new MouseEventArgs( MouseButtons.Left, 2, x, y, 0 ) );
		}
	}

	class TestDigital : DigitalMonitor
	{
		public void Wheel( int x, int y, int delta )
		{
			OnMouseWheel( new MouseEventArgs( MouseButtons.None, 0, x, y, delta ) );
		}
		public void Press( int x, int y )
		{
			// A down and then an up at one point make a single left click.
			OnMouseDown( new MouseEventArgs( MouseButtons.Left, 1, x, y, 0 ) );
			OnMouseUp( new MouseEventArgs( MouseButtons.Left, 1, x, y, 0 ) );
		}
	}
}
