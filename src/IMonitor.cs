/*
 * Contract for a monitor view: it is set up with a data provider, a display setting and a group
 * number, then started, stopped and refreshed.
 */
using MelviRix.Data.Core;

namespace MelviRix.Windows.Controls
{
	public interface IMonitor
	{
		void Setup( IDataProvider dataProvider, DisplaySetting displaySetting, int groupNo );
		void Start();
		void Stop();
		void UpdateData( bool flush = true );
		void UpdateSetting( DisplaySetting setting, int groupNo, bool flush = true );
		void UpdateCursor( long cursorA, long cursorB );
	}
}
