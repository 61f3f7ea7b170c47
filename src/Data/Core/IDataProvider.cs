using System;
using System.Collections.Generic;

namespace MelviRix.Data.Core
{
	public interface IDataProvider
	{
		int TagNum { get; }
		List<TagInfo> Tags { get; }
		long OriginNo { get; }
		long NextNo { get; }
		DateTime OriginTime { get; }
		/// <summary>
		/// Seconds between two scans.
		/// </summary>
		double Interval { get; }
		/// <summary>
		/// The number of scans the provider can hold.
		/// </summary>
		long DataNum { get; }

		DataChannel GetChannel( int index );
		void GetDataRange( out long from, out long to );
		bool GetTime( long dataNo, out DateTime time );
		bool GetData( int index, long dataNo, out double value, out ushort status );
		byte[] GetScanData( long dataNo );
		bool AppendData( long dataNo, byte[] scanData );
	}
}
