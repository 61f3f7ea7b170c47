/*
 * Checks the trend graph helpers on a chart: a saved JPEG must have the chart's size and show the
 * series colors, AddSeries must set the axis ranges, enable the secondary axis only when it is
 * needed and replace earlier series, and GetColor must cycle.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms.DataVisualization.Charting;
using MelviRix.Windows.Controls;
using Xunit;

namespace MelviRix.Tests
{
	public class ChartTests
	{
		/// <summary>
		/// Builds one series per name over x = 0, 1, 2 with y values 0, 50·(1−i), 25, so series 0
		/// peaks at 50 and series 1 stays at 0 before it rises to 25; only series 0 is on the
		/// primary axis.
		/// </summary>
		static void Add( Chart chart, string y2Title, params string[] names )
		{
			List<List<double>> y = new List<List<double>>();
			List<bool> primary = new List<bool>();
			List<Color> colors = new List<Color>();
			for ( int i = 0; i < names.Length; i++ )
			{
				y.Add( new List<double> { 0, 50 * ( 1 - i ), 25 } );
				primary.Add( i == 0 );
				colors.Add( LVRTTrendGraph.GetColor( i ) );
			}
			LVRTTrendGraph.AddSeries( chart, "t(s)", "V", y2Title, new List<double> { 0, 1, 2 }, y, new List<string>( names ), primary, colors, 0, 50, -50, 0 );
		}

		[Fact]
		public void SaveChartBitmapWritesAJpegWithLegendAxesAndLines()
		{
			Chart chart = LVRTTrendGraph.CreateGraphChart( 600, 400 );
			Add( chart, "A", "volts", "amps" );
			string path = Path.Combine( Path.GetTempPath(), "chart-test.jpg" );
			Assert.True( LVRTTrendGraph.SaveChartBitmap( chart, path ) );
			// A path into a folder that does not exist must make SaveChartBitmap return false
			// instead of throwing.
			Assert.False( LVRTTrendGraph.SaveChartBitmap( chart, Path.Combine( Path.GetTempPath(), "no-such-folder", "c.jpg" ) ) );

			using ( Bitmap bm = new Bitmap( path ) )
			{
				Assert.Equal( new Size( 600, 400 ), bm.Size );
				// red (series 0) and green (series 1) lines, and red in the legend row
				Assert.True( Data.Count( bm, c => c.R > 150 && c.G < 120 && c.B < 120 ) > 100 );
				Assert.True( Data.Count( bm, c => c.G > 90 && c.R < 100 && c.B < 100 ) > 100 );
			}
		}

		[Fact]
		public void AddSeriesPadsTheAxesAndReplacesTheSeries()
		{
			Chart chart = LVRTTrendGraph.CreateGraphChart( 600, 400 );
			Add( chart, "A", "volts", "amps" );
			Axis y = chart.ChartAreas[0].AxisY;
			// With primary data spanning 0..50, the axis must come out as −20..60 in steps of 20.
			Assert.Equal( new double[] { -20, 60, 20 }, new[] { y.Minimum, y.Maximum, y.Interval } );
			Assert.Equal( AxisEnabled.True, chart.ChartAreas[0].AxisY2.Enabled );
			Assert.Equal( AxisType.Secondary, chart.Series[1].YAxisType );

			// 200..400 pads to a width of 240, which takes a step of 100
			LVRTTrendGraph.AddSeries( chart, "t(s)", "V", "", new List<double> { 0, 1 }, new List<List<double>> { new List<double> { 200, 400 } },
				new List<string> { "volts" }, new List<bool> { true }, new List<Color> { Color.Red }, 200, 400, 0, 0 );
			Assert.Equal( new double[] { 0, 500, 100 }, new[] { y.Minimum, y.Maximum, y.Interval } );
			// An empty secondary title and a single primary series must turn the secondary axis
			// off again, and the two earlier series must be gone.
			Assert.Equal( AxisEnabled.False, chart.ChartAreas[0].AxisY2.Enabled );
			Assert.Single( chart.Series );
			Assert.Equal( "volts", chart.Series[0].Name );
			Assert.Equal( 2, chart.Series[0].Points.Count );
		}

		[Fact]
		public void GetColorWrapsEvery16()
		{
			Assert.Equal( LVRTTrendGraph.GetColor( 1 ), LVRTTrendGraph.GetColor( 17 ) );
			Assert.NotEqual( LVRTTrendGraph.GetColor( 1 ), LVRTTrendGraph.GetColor( 2 ) );
		}
	}
}
