/*
 * Fills an in-memory provider with three channels of made-up readings and shows them on one form
 * in a trend, a numeric tile view and a cursor grid. Each monitor gets the same provider and
 * setting through Setup before Start, and cursor changes in the trend go to the cursor grid. A 100
 * ms timer appends one scan per tick, then has each monitor refresh, so new data is always stored
 * before it is drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MelviRix.Data.Core;
using MelviRix.Data.Provider;
using MelviRix.Windows.Controls;

namespace Example
{
	/// <summary>
	/// A host program's part: one provider fed by a timer, one setting, and the three monitors.
	/// </summary>
	static class Program
	{
		static MemDataProvider provider;

		static void Append()
		{
			long n = provider.NextNo;
			// Three doubles at offsets 0, 8 and 16, then 6 bytes of statuses, which stay zero.
			byte[] scan = new byte[3 * 10];
			BitConverter.GetBytes( Math.Sin( n * 0.05 ) * 10 ).CopyTo( scan, 0 );
			BitConverter.GetBytes( (double)( n % 100 ) ).CopyTo( scan, 8 );
			// Square wave that flips every 40 scans: n 0..39 gives 5 and n 40..79 gives -5.
			BitConverter.GetBytes( n / 40 % 2 == 0 ? 5.0 : -5.0 ).CopyTo( scan, 16 );
			provider.AppendData( n, scan );
		}

		[STAThread]
		static void Main()
		{
			List<TagInfo> tags = new List<TagInfo>();
			DisplaySetting setting = new DisplaySetting() { groups = new GroupSetting[] { new GroupSetting() { waves = new WaveSetting[3] } } };
			string[] names = { "Sine", "Ramp", "Square" };
			for ( int i = 0; i < 3; i++ )
			{
				tags.Add( new TagInfo() { tagComment = names[i], index = i, deciPos = 2, channelInfo = new ChannelInfo() { no = i } } );
				setting.groups[0].waves[i] = new WaveSetting() { use = true, logicalChNo = i, yAxis = new YAxisSetting() { no = i, title = names[i] } };
			}
			// Origin 0, 0.1 s per scan, room for 100000 scans, statuses on, and a ring buffer so
			// the oldest scan is dropped once full.
			provider = new MemDataProvider( tags, 0, DateTime.Now, 0.1, 100000, true, true );
			for ( int i = 0; i < 300; i++ )
				Append();

			Form form = new Form() { Text = "Example", ClientSize = new Size( 1100, 700 ) };
			TrendMonitor trend = new TrendMonitor() { Location = new Point( 0, 0 ), Size = new Size( 1100, 320 ) };
			DigitalMonitor digital = new DigitalMonitor() { Location = new Point( 0, 320 ), Size = new Size( 660, 380 ) };
			DigitalCursor cursor = new DigitalCursor() { Location = new Point( 670, 320 ) };
			form.Controls.AddRange( new Control[] { trend, digital, cursor } );
			foreach ( IMonitor monitor in new IMonitor[] { trend, digital, cursor } )
			{
				monitor.Setup( provider, setting, 0 );
				monitor.Start();
			}
			trend.CursorChangedEvent += cursor.UpdateCursor;

			Timer timer = new Timer() { Interval = 100 };
			timer.Tick += ( s, e ) =>
			{
				Append();
				trend.UpdateData();
				digital.UpdateData();
				cursor.UpdateData();
			};
			timer.Start();
			Application.Run( form );
		}
	}
}
