/*
 * Tests the in-memory data provider, display setting cloning and the mark manager: ordered
 * appends, refusal when full, ring overwrite, channels without statuses, deep versus shallow
 * copies, and querying, updating and deleting marks.
 */
using System;
using MelviRix.Data.Core;
using MelviRix.Data.Provider;
using MelviRix.Graph.Trend;
using Xunit;

namespace MelviRix.Tests
{
	public class DataTests
	{
		[Fact]
		public void MemDataProviderAppendsInOrderAndRefusesWhenFull()
		{
			MemDataProvider provider = Data.Provider( 10, 3, 4 );
			// Of scans 12, 13 and 14, only 13 is accepted; after that the range is 10..13 and scan
			// 14 holds no data.
			Assert.False( Data.Append( provider, 12 ) );
			Assert.True( Data.Append( provider, 13 ) );
			Assert.False( Data.Append( provider, 14 ) );

			long from, to;
			provider.GetDataRange( out from, out to );
			Assert.Equal( new long[] { 10, 13 }, new[] { from, to } );
			double value;
			ushort status;
			Assert.True( provider.GetData( 1, 13, out value, out status ) );
			Assert.Equal( 26, value );
			Assert.False( provider.GetData( 1, 14, out value, out status ) );
			// Scan 9 lies before the range and gives null, as does channel 3, while channel 2
			// exists and carries statuses.
			Assert.Null( provider.GetScanData( 9 ) );
			Assert.Null( provider.GetChannel( 3 ) );
			Assert.True( provider.GetChannel( 2 ).DataStatusExist );
		}

		[Fact]
		public void MemDataProviderRingDropsTheOldestScan()
		{
			MemDataProvider provider = Data.Provider( 0, 4, 4, true );
			Assert.True( Data.Append( provider, 4 ) );
			// Appending scan 4 to a full ring drops scan 0, so the range becomes 1..4 and the
			// origin time moves one step, 0.5 s, forward.
			Assert.Equal( 1, provider.OriginNo );
			Assert.Equal( 5, provider.NextNo );
			Assert.Equal( Data.Origin.AddSeconds( 0.5 ), provider.OriginTime );
			DateTime time;
			Assert.True( provider.GetTime( 4, out time ) );
			// Scan 4 is stamped 4 × 0.5 = 2 s after the first scan's time, so times stay counted
			// from scan 0 even after it is dropped, and scan 0 itself is no longer found.
			Assert.Equal( Data.Origin.AddSeconds( 2 ), time );
			Assert.False( provider.GetTime( 0, out time ) );
		}

		[Fact]
		public void MemDataProviderWithoutStatusesGivesStatusZero()
		{
			MemDataProvider provider = new MemDataProvider( Data.Tags( 2 ), 0, Data.Origin, 1, 10, false, false );
			provider.AppendData( 0, Data.Scan( new double[] { 1.5, 0x0101 } ) );
			double value;
			ushort status;
			Assert.True( provider.GetData( 0, 0, out value, out status ) );
			Assert.Equal( 1.5, value );
			// Without statuses a read gives status 0, and the channel reports no status data.
			Assert.Equal( 0, status );
			Assert.False( provider.GetChannel( 0 ).DataStatusExist );
		}

		[Fact]
		public void DeepCloneKeepsChangesFromTheOriginal()
		{
			DisplaySetting setting = Data.Setting( true, false );
			DisplaySetting deep = DisplaySetting.Clone( setting, true );
			DisplaySetting shallow = DisplaySetting.Clone( setting, false );
			deep.groups[0].cursorA = 5;
			deep.groups[0].waves[1].use = true;
			deep.groups[0].waves[0].yAxis.title = "changed";
			// Changes to the deep clone's cursor, wave flag and axis title leave the source
			// untouched.
			Assert.Equal( -1, setting.groups[0].cursorA );
			Assert.False( setting.groups[0].waves[1].use );
			Assert.Equal( "Y0", setting.groups[0].waves[0].yAxis.title );
			Assert.True( deep.groups[0].waves[0].use );

			shallow.groups[0].cursorB = 9;
			// A shallow clone shares its groups with the source, so its cursor change shows in the
			// source.
			Assert.Equal( 9, setting.groups[0].cursorB );
		}

		[Fact]
		public void MarkDataManagerQueriesUpdatesAndDeletes()
		{
			MarkDataManager manager = new MarkDataManager();
			MarkData a = manager.AppendMark( 1, 0, 10, "a" );
			manager.AppendMark( 2, 1, 20, "b" );
			manager.AppendMark( 3, 0, 30, "c" );
			// GetMark includes both ends: the marks at 10 and 20 are found, and the one at 30 is
			// not.
			Assert.Equal( new[] { 1, 2 }, manager.GetMark( 10, 20 ).ConvertAll( m => m.MarkNo ) );

			manager.UpdateMark( new MarkBase() { MarkNo = 1 }, 25, "moved" );
			// UpdateMark finds the mark by MarkNo alone and changes the stored object, so the
			// reference that AppendMark returned sees the new position and text.
			Assert.Equal( 25, a.DataNo );
			Assert.Equal( "moved", a.Param );

			manager.DeleteMark( 0, 20, 30 );
			// DeleteMark(0, 20, 30) removes mark 1 (now at 25) and mark 3 (at 30), both appended
			// with 0 as their second argument, and keeps mark 2, appended with 1, even though it
			// lies at 20.
			Assert.Equal( new[] { 2 }, manager.GetMark( 0, 100 ).ConvertAll( m => m.MarkNo ) );
			manager.DeleteMark( 2 );
			Assert.Empty( manager.GetMark( 0, 100 ) );
		}
	}
}
