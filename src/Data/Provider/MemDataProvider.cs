using System;
using System.Collections.Generic;
using MelviRix.Data.Core;

namespace MelviRix.Data.Provider
{
	/// <summary>
	/// Keeps scans in memory. A scan is one 8-byte double per tag in the order of Tags, then, with
	/// statuses, one 2-byte status per tag.
	/// </summary>
	public class MemDataProvider : IDataProvider
	{
		private readonly List<byte[]> scans = new List<byte[]>();
		private readonly long capacity;
		private readonly bool hasDataStatus;
		private readonly bool ringBuffer;

		public MemDataProvider( List<TagInfo> tags, long originNo, DateTime originTime, double interval, long capacity, bool hasDataStatus, bool ringBuffer )
		{
			Tags = tags;
			OriginNo = originNo;
			OriginTime = originTime;
			Interval = interval;
			this.capacity = capacity;
			this.hasDataStatus = hasDataStatus;
			this.ringBuffer = ringBuffer;
		}

		public List<TagInfo> Tags { get; private set; }
		public int TagNum { get { return Tags.Count; } }
		public long OriginNo { get; private set; }
		public long NextNo { get { return OriginNo + scans.Count; } }
		public DateTime OriginTime { get; private set; }
		public double Interval { get; private set; }
		public long DataNum { get { return capacity; } }

		public DataChannel GetChannel( int index )
		{
			if ( index < 0 || index >= TagNum )
				return null;
			return new DataChannel( Tags[index], hasDataStatus );
		}

		public void GetDataRange( out long from, out long to )
		{
			from = OriginNo;
			to = NextNo - 1;
		}

		public bool GetTime( long dataNo, out DateTime time )
		{
			time = OriginTime.AddSeconds( ( dataNo - OriginNo ) * Interval );
			return dataNo >= OriginNo && dataNo < NextNo;
		}

		public bool GetData( int index, long dataNo, out double value, out ushort status )
		{
			value = 0;
			status = 0;
			byte[] scan = GetScanData( dataNo );
			if ( scan == null )
				return false;
			value = BitConverter.ToDouble( scan, index * 8 );
			if ( hasDataStatus && scan.Length > TagNum * 8 )
				status = BitConverter.ToUInt16( scan, TagNum * 8 + index * 2 );
			return true;
		}

		public byte[] GetScanData( long dataNo )
		{
			if ( dataNo < OriginNo || dataNo >= NextNo )
				return null;
			return scans[(int)( dataNo - OriginNo )];
		}

		/// <summary>
		/// Stores the scan when dataNo is NextNo. When full, a ring drops its oldest scan and
		/// otherwise the scan is refused.
		/// </summary>
		public bool AppendData( long dataNo, byte[] scanData )
		{
			if ( dataNo != NextNo )
				return false;
			if ( scans.Count >= capacity )
			{
				if ( !ringBuffer )
					return false;
				scans.RemoveAt( 0 );
				OriginNo++;
				OriginTime = OriginTime.AddSeconds( Interval );
			}
			scans.Add( scanData );
			return true;
		}
	}
}
