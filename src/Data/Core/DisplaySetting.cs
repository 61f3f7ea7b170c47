/*
 * Holds the display setting as plain fields: groups of waves, where each wave names a logical
 * channel and a Y axis. Each group also keeps the cursors, dataPerLine and view start that the
 * trend writes back. Clone always makes a new groups array; with deep it also rebuilds every
 * group, wave and axis, so edits to the copy leave the source alone.
 */
namespace MelviRix.Data.Core
{
	public class YAxisSetting
	{
		public int no;
		public string title;
	}

	public class WaveSetting
	{
		public bool use;
		public int logicalChNo;
		public YAxisSetting yAxis = new YAxisSetting();
	}

	public class GroupSetting
	{
		public WaveSetting[] waves = new WaveSetting[0];
		/// <summary>
		/// -1 means the cursor is hidden.
		/// </summary>
		public long cursorA = -1;
		public long cursorB = -1;
		public int dataPerLine = 1;
		public long viewStartDataNo;
		public bool showCursorValue;
	}

	public class DisplaySetting
	{
		public GroupSetting[] groups = new GroupSetting[0];

		/// <summary>
		/// A deep copy has its own groups, waves and axes; a shallow one shares the groups.
		/// </summary>
		public static DisplaySetting Clone( DisplaySetting src, bool deep )
		{
			DisplaySetting copy = new DisplaySetting();
			// Without deep, the new array still points to src's group objects, so editing a group
			// changes both settings.
			copy.groups = (GroupSetting[])src.groups.Clone();
			if ( deep )
			{
				for ( int g = 0; g < copy.groups.Length; g++ )
				{
					GroupSetting src2 = src.groups[g];
					GroupSetting group = new GroupSetting() { cursorA = src2.cursorA, cursorB = src2.cursorB, dataPerLine = src2.dataPerLine, viewStartDataNo = src2.viewStartDataNo, showCursorValue = src2.showCursorValue };
					group.waves = new WaveSetting[src2.waves.Length];
					for ( int w = 0; w < group.waves.Length; w++ )
					{
						WaveSetting wave = src2.waves[w];
						group.waves[w] = new WaveSetting() { use = wave.use, logicalChNo = wave.logicalChNo, yAxis = new YAxisSetting() { no = wave.yAxis.no, title = wave.yAxis.title } };
					}
					copy.groups[g] = group;
				}
			}
			return copy;
		}
	}
}
