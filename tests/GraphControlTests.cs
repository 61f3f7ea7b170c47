/*
 * Checks the print path of a graph control. PreparePrint sizes a pane's back image, a WaveForm on
 * that pane draws a wave, PrintToImage and Print render it, and PostPrint releases the back image,
 * so PostPrint has to come last.
 */
using System.Drawing;
using MelviRix.Graph.Core;
using MelviRix.Graph.Trend;
using MelviRix.Windows.Controls;
using Xunit;

namespace MelviRix.Tests
{
	public class GraphControlTests
	{
		static bool Red( Color c ) { return c.R > 200 && c.G < 60 && c.B < 60; }

		[Fact]
		public void PrintsAPaneOfTheSizeAskedWithItsElements()
		{
			TrendMonitor trend = new TrendMonitor();
			GraphPane pane = trend.PreparePrint( 200, 100 );
			Assert.Equal( new Size( 200, 100 ), pane.Container.GetBackImage().Size );
			WaveForm wave = new WaveForm( pane );
			wave.Create();
			wave.Setup( Data.Provider( 0, 50 ) );
			wave.UpdateSetting( Data.Setting( true ), 0, true );

			Bitmap bm = trend.PrintToImage( pane );
			Assert.Equal( new Size( 200, 100 ), bm.Size );
			Assert.True( Data.Count( bm, Red ) > 20 );
			using ( Bitmap page = new Bitmap( 300, 200 ) )
			using ( Graphics gr = Graphics.FromImage( page ) )
			{
				trend.Print( pane, gr );
				Assert.True( Data.Count( page, Red, 0, 200 ) > 20 );
				// On a larger page, the print stays within the pane's 200 columns.
				Assert.Equal( 0, Data.Count( page, Red, 200, 300 ) );
			}
			trend.PostPrint( pane );
			Assert.Null( pane.Container.GetBackImage() );
		}
	}
}
