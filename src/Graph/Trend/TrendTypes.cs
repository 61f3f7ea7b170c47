/*
 * Holds the trend's update and Y-zone modes and the signatures of its change notifications.
 */
namespace MelviRix.Graph.Trend
{
	public enum UpdateMode
	{
		Scroll,
		Tracking
	}

	public enum ZoneType
	{
		Overlap,
		Split
	}

	public delegate void CursorChangedHandler( long cursorA, long cursorB );
	public delegate void RangeChangedHandler( long rangeA, long rangeB );
	public delegate void UpdateModeChangedHander( UpdateMode newMode );
}
