/*
 * Checks the DigitalCursor panel by driving Setup, UpdateCursor, Start, Stop and UpdateData, then
 * reading back its grid cells and its labels, which are found by control name. Every expected
 * value can be worked out from the scan number, because scan n of Data.Provider holds n, a saw and
 * -n on three tags.
 */
using System.Windows.Forms;
using MelviRix.Data.Core;
using MelviRix.Windows.Controls;
using Xunit;

namespace MelviRix.Tests
{
	public class DigitalCursorTests
	{
		static DataGridView Grid( DigitalCursor cursor )
		{
			return (DataGridView)cursor.Controls.Find( "dataGrid", true )[0];
		}

		static string Label( DigitalCursor cursor, string name )
		{
			return cursor.Controls.Find( name, true )[0].Text;
		}

		[Fact]
		public void SetupMakesOneRowForEachUsedWaveWithAChannel()
		{
			DigitalCursor cursor = new DigitalCursor();
			DisplaySetting setting = Data.Setting( true, false, true, true );
			// Wave 3 points at channel 7, which none of the three tags has, and wave 1 is unused,
			// so only waves 0 and 2 should give rows.
			setting.groups[0].waves[3].logicalChNo = 7;
			cursor.Setup( Data.Provider( 0, 10 ), setting, 0 );
			// A second Setup, now with a used wave on channel -1, must still leave two rows, not
			// four.
			setting.groups[0].waves[1].use = true;
			setting.groups[0].waves[1].logicalChNo = -1;
			cursor.Setup( Data.Provider( 0, 10 ), setting, 0 );

			DataGridView grid = Grid( cursor );
			Assert.Equal( 2, grid.Rows.Count );
			Assert.Equal( "Tag0", grid.Rows[0].Cells[0].Value );
			Assert.Equal( "Tag2", grid.Rows[1].Cells[0].Value );
			// Before any cursor is placed, the value cells stay blank.
			Assert.Equal( "", grid.Rows[0].Cells[1].FormattedValue );
		}

		[Fact]
		public void UpdateCursorShowsTimesNumbersValuesAndDifferences()
		{
			DigitalCursor cursor = new DigitalCursor();
			DisplaySetting setting = Data.Setting( true, false, true, true );
			// Wave 3 now repeats channel 0, so the rows read Tag0, Tag2, Tag0.
			setting.groups[0].waves[3].logicalChNo = 0;
			cursor.Setup( Data.Provider( 0, 10 ), setting, 0 );
			// At 0.5 s a scan, scan 2 lies 1.000 s and scan 7 lies 3.500 s after the origin, which
			// puts them 2.500 s and 5 scans apart.
			cursor.UpdateCursor( 2, 7 );

			Assert.Equal( "0.500 秒", Label( cursor, "labelInterval" ) );
			Assert.Equal( "2026/01/01 12:00:01.000", Label( cursor, "labelTimeA" ) );
			Assert.Equal( "2026/01/01 12:00:03.500", Label( cursor, "labelTimeB" ) );
			Assert.Equal( "0:00:02.500", Label( cursor, "labelTimeDiff" ) );
			Assert.Equal( "2", Label( cursor, "labelDataNoA" ) );
			Assert.Equal( "7", Label( cursor, "labelDataNoB" ) );
			Assert.Equal( "5", Label( cursor, "labelDataNoDiff" ) );
			// each row reads the channel it was made from: Tag2, then Tag0 again
			DataGridViewRow row = Grid( cursor ).Rows[1];
			Assert.Equal( "-2.00", row.Cells["CursorA"].FormattedValue );
			Assert.Equal( "-7.00", row.Cells["CursorB"].FormattedValue );
			// The difference is B minus A: -7 - (-2) = -5.
			Assert.Equal( "-5.00", row.Cells["DiffValue"].Value );
			Assert.Equal( "7.00", Grid( cursor ).Rows[2].Cells["CursorB"].FormattedValue );
		}

		[Fact]
		public void AStatusHighByteClearsTheDifferenceAndShowsTheStatus()
		{
			DigitalCursor cursor = new DigitalCursor();
			IDataProvider provider = Data.Provider( 0, 3 );
			Data.Append( provider, 3, 0x0100 );
			cursor.Setup( provider, Data.Setting( true ), 0 );
			cursor.UpdateCursor( 0, 2 );
			// The first update leaves a difference in the row. The second puts cursor B on a scan
			// with status 0x0100, so it must clear the difference and append the status as four
			// hex digits.
			cursor.UpdateCursor( 1, 3 );

			DataGridViewRow row = Grid( cursor ).Rows[0];
			Assert.Equal( "3.00 0100", row.Cells["CursorB"].FormattedValue );
			Assert.Equal( "", row.Cells["DiffValue"].Value );
		}

		[Fact]
		public void UpdateDataShowsTheNewestScanUntilStop()
		{
			DigitalCursor cursor = new DigitalCursor();
			IDataProvider provider = Data.Provider( 0, 5 );
			cursor.Setup( provider, Data.Setting( true ), 0 );
			cursor.Start();
			cursor.UpdateData();
			Assert.Equal( "4", Label( cursor, "labelDataNoA" ) );
			Assert.Equal( "4", Label( cursor, "labelDataNoB" ) );
			Assert.Equal( "4.00", Grid( cursor ).Rows[0].Cells["CursorA"].FormattedValue );

			cursor.Stop();
			// After Stop, the appended scan 5 must not move the labels off 4.
			Data.Append( provider, 5 );
			cursor.UpdateData();
			Assert.Equal( "4", Label( cursor, "labelDataNoB" ) );
		}
	}
}
