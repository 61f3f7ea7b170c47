/*
 * Static helpers that build a line chart with the Windows Forms Chart control, fill it with series
 * and save it to disk. CreateGraphChart makes a chart with one area, a legend docked at the top
 * and a placeholder series. AddSeries then sets up the axes, removes every existing series
 * including that placeholder, and adds one line per Y list. GetMaxMin pads the Y axis ranges and
 * snaps them to round steps, and GetColor hands out palette colours by index.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;

namespace MelviRix.Windows.Controls
{
	public static class LVRTTrendGraph
	{
		/// <summary>
		/// Sixteen-entry palette that GetColor cycles through.
		/// </summary>
		private static Color[] colorValues =
		{
			Color.FromArgb( 0xFF, 0xFF, 0x00, 0x00 ),
			Color.FromArgb( 0xFF, 0x00, 0x80, 0x00 ),
			Color.FromArgb( 0xFF, 0x00, 0x00, 0xFF ),
			Color.FromArgb( 0xFF, 0x8A, 0x2B, 0xE2 ),
			Color.FromArgb( 0xFF, 0xA5, 0x2A, 0x2A ),
			Color.FromArgb( 0xFF, 0xFF, 0xA5, 0x00 ),
			Color.FromArgb( 0xFF, 0x9A, 0xCD, 0x32 ),
			Color.FromArgb( 0xFF, 0xAD, 0xD8, 0xE6 ),
			Color.FromArgb( 0xFF, 0xEE, 0x82, 0xEE ),
			Color.FromArgb( 0xFF, 0x80, 0x80, 0x80 ),
			Color.FromArgb( 0xFF, 0x00, 0xFF, 0x00 ),
			Color.FromArgb( 0xFF, 0x00, 0xFF, 0xFF ),
			Color.FromArgb( 0xFF, 0x00, 0x00, 0x8B ),
			Color.FromArgb( 0xFF, 0xFF, 0xFF, 0x00 ),
			Color.FromArgb( 0xFF, 0xC0, 0xC0, 0xC0 ),
			Color.FromArgb( 0xFF, 0x80, 0x00, 0x80 )
		};


		public static Chart CreateGraphChart( int width, int height )
		{

			Chart chart = new Chart()
			{
				ChartAreas = { new ChartArea( "ChartArea1" ) }
			};
			Legend legend = new Legend( "Legend1" );
			legend.LegendStyle = LegendStyle.Row;
			legend.Alignment = StringAlignment.Near;
			legend.Docking = Docking.Top;
			chart.Legends.Add( legend );
			chart.Location = new Point( 0, 0 );
			chart.Name = "chart";
			Series series = new Series();
			series.ChartArea = "ChartArea1";
			series.Legend = "Legend1";
			series.Name = "Series1";
			chart.Series.Add( series );
			chart.Size = new Size( width, height );
			chart.TabIndex = 1;
			chart.Text = "chart1";
			return chart;

		}

		/// <summary>
		/// Expects a non-empty xValues whose first and last entries bound the X axis. yValueNames,
		/// yAxisPrimary and yValueColors need at least as many entries as yValues, and each inner Y
		/// list needs at least xValues.Count values.
		/// </summary>
		public static void AddSeries( Chart chart,
			string xAxisTitle, string yAxisTitle, string yAxis2Title,
				List<double> xValues, List<List<double>> yValues, List<string> yValueNames, List<bool> yAxisPrimary, List<Color> yValueColors,
					double yMin, double yMax,
						double y2Min, double y2Max )
		{
			chart.ChartAreas[0].AxisX.Title = xAxisTitle;
			chart.ChartAreas[0].AxisX.Minimum = xValues[0];
			chart.ChartAreas[0].AxisX.Maximum = xValues[ xValues.Count - 1 ];
			chart.ChartAreas[0].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.LightGray;
			chart.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
			chart.ChartAreas[0].AxisX.LabelStyle.Format = "F3";

			double yInterval = 0.2;
			// yMin and yMax are widened in place, so the axis range differs from the values passed
			// in.
			GetMaxMin( ref yMin, ref yMax, out yInterval );
			chart.ChartAreas[0].AxisY.Minimum = yMin;
			chart.ChartAreas[0].AxisY.Maximum = yMax;
			chart.ChartAreas[0].AxisY.Interval = yInterval;
			chart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.LightGray;
			chart.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
			chart.ChartAreas[0].AxisY.Title = yAxisTitle;
			chart.ChartAreas[0].AxisY.LabelStyle.Format = "0.0";

			// The secondary Y axis is enabled only when a title is given. Otherwise y2Min and
			// y2Max are ignored.
			if ( !string.IsNullOrEmpty( yAxis2Title ) )
			{
				double y2Interval = 0.2;
				GetMaxMin( ref y2Min, ref y2Max, out y2Interval );
				chart.ChartAreas[0].AxisY2.Minimum = y2Min;
				chart.ChartAreas[0].AxisY2.Maximum = y2Max;
				chart.ChartAreas[0].AxisY2.Interval = y2Interval;
				chart.ChartAreas[0].AxisY2.MajorGrid.LineColor = Color.LightGray;
				chart.ChartAreas[0].AxisY2.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
				chart.ChartAreas[0].AxisY2.Title = yAxis2Title;
				chart.ChartAreas[0].AxisY2.Enabled = AxisEnabled.True;
				chart.ChartAreas[0].AxisY2.LabelStyle.Format = "0.0";
				chart.ChartAreas[0].AxisY2.IsStartedFromZero = false;
			}
			else
			{
				chart.ChartAreas[0].AxisY2.Enabled = AxisEnabled.False;
			}

			int len = yValues.Count;

			// Clearing first removes the placeholder series from CreateGraphChart and any series
			// left by an earlier call.
			chart.Series.Clear();
			for ( int i = 0; i < len; i++ )
			{
				string seriesName = yValueNames[i];
				Series series = chart.Series.Add( seriesName );
				series.YAxisType = ( yAxisPrimary[ i ] ) ? AxisType.Primary : AxisType.Secondary;
				series.Color = yValueColors[ i ];
				series.BorderWidth = 1;
				series.ChartType = SeriesChartType.Line;
				for ( int j = 0; j < xValues.Count; j++ )
				{
					series.Points.AddXY( xValues[ j ], yValues[ i ][ j ] );
				}
			}

		}

		public static bool SaveChartBitmap( Chart chart, string path )
		{
			bool retValue = false;

			try
			{
				// Any existing file is deleted before the chart is saved as JPEG. An exception
				// from either the delete or the save is swallowed and shows up only as a false
				// result.
				if ( File.Exists( path ) )
				{
					File.Delete( path );
				}
				chart.SaveImage( path, ImageFormat.Jpeg );
				retValue = true;
			}
			catch ( Exception )
			{
				;
			}

			return retValue;
		}


		public static Color GetColor( int index )
		{
			// Index 17 maps to entry 1. A negative index gives a negative remainder, which falls
			// outside the array.
			return colorValues[ index % colorValues.Length ];
		}

		/// <summary>
		/// Pads the range by 10 percent on each side and picks a step from the padded span. It then
		/// moves max up by one step past its truncated multiple, and moves min to a step multiple
		/// below it by truncating toward zero. For example, min 50 and max 100 pad to 45 and 105,
		/// and the span of 60 gives a step of 20, so max becomes 6 × 20 = 120. For min, -45/20 =
		/// -2.25 truncates to -2, plus 1 gives -1, so min becomes 20.
		/// </summary>
		private static void GetMaxMin( ref double min, ref double max, out double div )
		{
			div = 0.2;
			double dif = max - min;
			max += ( dif * 0.1 );
			min -= ( dif * 0.1 );

			// The thresholds test the padded span: 2.4 gives 0.2, 60 gives 20, 2500 gives 200, and
			// anything over 10000 gives 10000.
			if ( max - min <= 3 )
			{
				div = 0.2;
			}
			else if ( max - min <= 10 )
			{
				div = 1;
			}
			else if ( max - min <= 100 )
			{
				div = 20;
			}
			else if ( max - min <= 1000 )
			{
				div = 100;
			}
			else if ( max - min <= 3000 )
			{
				div = 200;
			}
			else if ( max - min <= 10000 )
			{
				div = 1000;
			}
			else
			{
				div = 10000;
			}

			int maxDiv = ( int ) ( max / div );
			maxDiv++;

			max = div * maxDiv;

			int minDiv = ( int ) ( -min / div );
			minDiv++;

			min = -div * minDiv;
		}
	}


}
