/*
 * Keeps a flat list of marks, each with a mark number, a group, a data number and a text. Updates
 * and single deletes match by mark number, so every entry that shares a number changes together.
 * AppendMark accepts a number that is already in use. Range queries and range deletes include both
 * ends.
 */
using System.Collections.Generic;

namespace MelviRix.Graph.Trend
{
	public class MarkBase
	{
		public int MarkNo;
		public long DataNo;
		public string Param;
	}

	public class MarkData : MarkBase
	{
		public long Group;
	}

	/// <summary>
	/// Keeps the marks of a trend so print copies can draw them again.
	/// </summary>
	public class MarkDataManager
	{
		private readonly List<MarkData> marks = new List<MarkData>();

		public MarkData AppendMark( int markNo, long group, long dataNo, string text )
		{
			MarkData mark = new MarkData() { MarkNo = markNo, Group = group, DataNo = dataNo, Param = text };
			marks.Add( mark );
			return mark;
		}

		public void UpdateMark( MarkBase mark, long dataNo, string param )
		{
			foreach ( MarkData data in marks.FindAll( m => m.MarkNo == mark.MarkNo ) )
			{
				data.DataNo = dataNo;
				data.Param = param;
			}
		}

		public void DeleteMark( long group, long start, long end )
		{
			// Only marks of the given group, with both ends included.
			marks.RemoveAll( m => m.Group == group && m.DataNo >= start && m.DataNo <= end );
		}

		public void DeleteMark( int markNo )
		{
			marks.RemoveAll( m => m.MarkNo == markNo );
		}

		public List<MarkData> GetMark( long start, long end )
		{
			return marks.FindAll( m => m.DataNo >= start && m.DataNo <= end );
		}

		public void DeleteAll()
		{
			marks.Clear();
		}
	}
}
