// Stands in for System.Windows.Forms.DataVisualization.Charting, whose Mono build throws NotImplementedException: a line chart with a legend row and two Y axes that SaveImage draws.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public enum LegendStyle { Row }
	public enum Docking { Top }
	public enum IntervalAutoMode { VariableCount }
	public enum ChartDashStyle { Solid, Dot }
	public enum AxisEnabled { True, False }
	public enum AxisType { Primary, Secondary }
	public enum SeriesChartType { Line }

	public class Grid
	{
		public Color LineColor = Color.Black;
		public ChartDashStyle LineDashStyle;
	}

	public class LabelStyle
	{
		public string Format = "";
	}

	public class Axis
	{
		public string Title = "";
		public double Minimum = double.NaN;
		public double Maximum = double.NaN;
		public double Interval;
		public IntervalAutoMode IntervalAutoMode;
		public Grid MajorGrid = new Grid();
		public LabelStyle LabelStyle = new LabelStyle();
		/// <summary>
		/// This stub has no Auto member, so Enabled defaults to True and the secondary axis is
		/// drawn unless it is set to False; in the library the default is Auto, which shows the
		/// axis only when a series uses it.
		/// </summary>
		public AxisEnabled Enabled;
		/// <summary>
		/// Nothing here reads this flag, so automatic ranges come from the data alone; the library,
		/// by default, stretches an all-positive range down to zero.
		/// </summary>
		public bool IsStartedFromZero = true;
	}

	public class ChartArea
	{
		public string Name;
		public Axis AxisX = new Axis();
		public Axis AxisY = new Axis();
		public Axis AxisY2 = new Axis();

		public ChartArea( string name )
		{
			Name = name;
		}
	}

	public class Legend
	{
		public string Name;
		public LegendStyle LegendStyle;
		public StringAlignment Alignment;
		public Docking Docking;

		public Legend( string name )
		{
			Name = name;
		}
	}

	public class DataPointCollection : List<PointF>
	{
		public void AddXY( double x, double y )
		{
			// Stores the pair as floats and returns nothing, unlike the library, which adds a
			// DataPoint holding doubles and returns its index.
			Add( new PointF( (float)x, (float)y ) );
		}
	}

	public class Series
	{
		public string Name = "";
		public string ChartArea = "";
		public string Legend = "";
		public AxisType YAxisType;
		public Color Color = Color.Black;
		public int BorderWidth = 1;
		public SeriesChartType ChartType;
		public DataPointCollection Points = new DataPointCollection();
	}

	public class SeriesCollection : List<Series>
	{
		public Series Add( string name )
		{
			Series series = new Series() { Name = name };
			Add( series );
			return series;
		}
	}

	public class Chart : Control
	{
		public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();
		public List<Legend> Legends { get; } = new List<Legend>();
		public SeriesCollection Series { get; } = new SeriesCollection();

		public void SaveImage( string path, ImageFormat format )
		{
			using ( Bitmap bmp = new Bitmap( Width, Height ) )
			{
				using ( Graphics gr = Graphics.FromImage( bmp ) )
				{
					Draw( gr );
				}
				bmp.Save( path, format );
			}
		}

		private void Draw( Graphics gr )
		{
			gr.Clear( Color.White );
			ChartArea area = ChartAreas[0];
			bool y2 = area.AxisY2.Enabled == AxisEnabled.True;
			using ( Font font = new Font( FontFamily.GenericSansSerif, 8f ) )
			{
				// legend row
				float lx = 10;
				// Every series gets a legend entry whatever Legends holds and whatever its Docking
				// or Alignment says; the library draws no legend when Legends is empty.
				foreach ( Series series in Series )
				{
					using ( Pen pen = new Pen( series.Color, 3 ) )
						gr.DrawLine( pen, lx, 12, lx + 20, 12 );
					gr.DrawString( series.Name, font, Brushes.Black, lx + 24, 5 );
					lx += 34 + gr.MeasureString( series.Name, font ).Width;
				}
				Rectangle plot = new Rectangle( 70, 30, Width - ( y2 ? 140 : 90 ), Height - 75 );
				if ( plot.Width <= 0 || plot.Height <= 0 )
					return;
				RectangleF x = Range( area.AxisX, Series, p => p.X );
				RectangleF y = Range( area.AxisY, Series.FindAll( s => s.YAxisType == AxisType.Primary ), p => p.Y );
				RectangleF yr = Range( area.AxisY2, Series.FindAll( s => s.YAxisType == AxisType.Secondary ), p => p.Y );

				// grid lines and labels
				StringFormat center = new StringFormat() { Alignment = StringAlignment.Center };
				for ( int i = 0; i <= Steps( x ); i++ )
				{
					double v = x.Left + i * x.Width;
					float px = plot.Left + (float)( ( v - x.Left ) / ( x.Top - x.Left ) * plot.Width );
					GridLine( gr, area.AxisX, px, plot.Top, px, plot.Bottom );
					gr.DrawString( v.ToString( area.AxisX.LabelStyle.Format ), font, Brushes.Black, px, plot.Bottom + 4, center );
				}
				YGrid( gr, font, area.AxisY, y, plot, plot.Left - 4, StringAlignment.Far );
				if ( y2 )
					YGrid( gr, font, area.AxisY2, yr, plot, plot.Right + 4, StringAlignment.Near );
				gr.DrawRectangle( Pens.Black, plot );

				// axis titles
				gr.DrawString( area.AxisX.Title, font, Brushes.Black, plot.Left + plot.Width / 2, plot.Bottom + 22, center );
				VerticalText( gr, font, area.AxisY.Title, 8, plot.Top + plot.Height / 2 );
				if ( y2 )
					VerticalText( gr, font, area.AxisY2.Title, Width - 22, plot.Top + plot.Height / 2 );

				// series
				gr.SetClip( plot );
				foreach ( Series series in Series )
				{
					RectangleF ys = series.YAxisType == AxisType.Primary ? y : yr;
					if ( series.Points.Count < 2 )
						continue;
					PointF[] points = series.Points.ConvertAll( p => new PointF(
						plot.Left + ( p.X - x.Left ) / ( x.Top - x.Left ) * plot.Width,
						plot.Bottom - ( p.Y - ys.Left ) / ( ys.Top - ys.Left ) * plot.Height ) ).ToArray();
					using ( Pen pen = new Pen( series.Color, series.BorderWidth ) )
						gr.DrawLines( pen, points );
				}
				gr.ResetClip();
			}
		}

		/// <summary>
		/// Minimum in Left, maximum in Top and the grid interval in Width: the axis' own values,
		/// else those of the data.
		/// </summary>
		private static RectangleF Range( Axis axis, List<Series> series, Func<PointF, float> pick )
		{
			double min = double.MaxValue, max = double.MinValue;
			foreach ( Series s in series )
			{
				foreach ( PointF p in s.Points )
				{
					min = Math.Min( min, pick( p ) );
					max = Math.Max( max, pick( p ) );
				}
			}
			if ( !double.IsNaN( axis.Minimum ) )
				min = axis.Minimum;
			if ( !double.IsNaN( axis.Maximum ) )
				max = axis.Maximum;
			if ( min > max )
			{
				min = 0;
				max = 1;
			}
			if ( max == min )
				max = min + 1;
			double interval = axis.Interval;
			if ( interval <= 0 )
			{
				double raw = ( max - min ) / 5;
				double mag = Math.Pow( 10, Math.Floor( Math.Log10( raw ) ) );
				interval = raw / mag < 2 ? mag : raw / mag < 5 ? 2 * mag : 5 * mag;
			}
			return new RectangleF( (float)min, (float)max, (float)interval, 0 );
		}

		private static int Steps( RectangleF range )
		{
			return (int)Math.Floor( ( range.Top - range.Left ) / range.Width + 1e-6 );
		}

		private static void YGrid( Graphics gr, Font font, Axis axis, RectangleF y, Rectangle plot, float labelX, StringAlignment align )
		{
			StringFormat format = new StringFormat() { Alignment = align, LineAlignment = StringAlignment.Center };
			for ( int i = 0; i <= Steps( y ); i++ )
			{
				double v = y.Left + i * y.Width;
				float py = plot.Bottom - (float)( ( v - y.Left ) / ( y.Top - y.Left ) * plot.Height );
				GridLine( gr, axis, plot.Left, py, plot.Right, py );
				gr.DrawString( v.ToString( axis.LabelStyle.Format ), font, Brushes.Black, labelX, py, format );
			}
		}

		private static void GridLine( Graphics gr, Axis axis, float x1, float y1, float x2, float y2 )
		{
			using ( Pen pen = new Pen( axis.MajorGrid.LineColor ) )
			{
				pen.DashStyle = axis.MajorGrid.LineDashStyle == ChartDashStyle.Dot ? DashStyle.Dot : DashStyle.Solid;
				gr.DrawLine( pen, x1, y1, x2, y2 );
			}
		}

		private static void VerticalText( Graphics gr, Font font, string text, float x, float y )
		{
			GraphicsState state = gr.Save();
			gr.TranslateTransform( x, y );
			gr.RotateTransform( -90 );
			gr.DrawString( text, font, Brushes.Black, 0, 0, new StringFormat() { Alignment = StringAlignment.Center } );
			gr.Restore( state );
		}
	}
}
