// Stands in for the graph engine's pane: it holds the elements, lays them out, paints them through its container and passes input and timer ticks on.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MelviRix.Platform;

namespace MelviRix.Graph.Core
{
	public enum FillMode
	{
		Fixed,
		Left2Right
	}

	public class CanvasContainer
	{
		private Bitmap backImage;

		public CanvasContainer( Control control )
		{
			Control = control;
		}

		public Control Control { get; private set; }

		public Image GetBackImage()
		{
			return backImage;
		}

		/// <summary>
		/// Gives a back image of the size, or null for an empty size.
		/// </summary>
		public Bitmap SetSize( int width, int height )
		{
			if ( backImage != null && backImage.Width == width && backImage.Height == height )
				return backImage;
			if ( backImage != null )
				backImage.Dispose();
			backImage = ( width > 0 && height > 0 ) ? new Bitmap( width, height ) : null;
			return backImage;
		}
	}

	public class GraphPane : GraphElement
	{
		private readonly FillMode fillMode;
		private readonly PColor backColor;
		private readonly bool print;
		private readonly Dictionary<TimerType, Timer> timers = new Dictionary<TimerType, Timer>();

		public GraphPane( int x, int y, int width, int height, int id, FillMode fillMode, PColor backColor, PColor foreColor, CanvasContainer container, bool print )
		{
			Rect = new Rectangle( x, y, width, height );
			this.fillMode = fillMode;
			this.backColor = backColor;
			this.print = print;
			Container = container;
			if ( container != null && !print )
			{
				Control control = container.Control;
				Rect.Size = control.ClientSize;
				control.Resize += ( s, e ) =>
				{
					Rect.Size = control.ClientSize;
					Arrange();
				};
				control.Paint += ( s, e ) =>
				{
					Image image = container.GetBackImage();
					if ( image != null )
						e.Graphics.DrawImage( image, 0, 0 );
				};
			}
		}

		public CanvasContainer Container { get; private set; }

		/// <summary>
		/// Fixed keeps each element's bounds; Left2Right puts the elements side by side at the
		/// pane's height. An element without a size of its own fills what is left.
		/// </summary>
		public override void Arrange()
		{
			int x = 0;
			foreach ( GraphElement element in elements )
			{
				if ( fillMode == FillMode.Left2Right )
				{
					element.Rect = new Rectangle( x, 0, element.fills ? Rect.Width - x : element.Width, Rect.Height );
					x += element.Width;
				}
				else if ( element.fills )
				{
					element.Rect = new Rectangle( 0, 0, Rect.Width, Rect.Height );
				}
				element.Arrange();
			}
			Invalidate();
		}

		/// <summary>
		/// On screen, draws a new frame into the container's back image and has the control paint it.
		/// </summary>
		public override void Invalidate()
		{
			if ( print || Container == null )
				return;
			Bitmap image = Container.SetSize( Rect.Width, Rect.Height );
			if ( image == null )
				return;
			using ( Graphics gr = Graphics.FromImage( image ) )
				Render( gr );
			Container.Control.Invalidate();
		}

		private void Render( Graphics gr )
		{
			using ( SolidBrush brush = new SolidBrush( backColor.ToColor() ) )
				gr.FillRectangle( brush, 0, 0, Rect.Width, Rect.Height );
			base.Draw( gr );
		}

		/// <summary>
		/// Draws the elements at the pane's x and y, clipped to its size.
		/// </summary>
		public override void Draw( Graphics gr )
		{
			GraphicsState state = gr.Save();
			gr.TranslateTransform( Rect.X, Rect.Y );
			gr.SetClip( new Rectangle( 0, 0, Rect.Width, Rect.Height ) );
			Render( gr );
			gr.Restore( state );
		}

		public void SetTimer( TimerType type, int interval )
		{
			KillTimer( type );
			Timer timer = new Timer() { Interval = interval };
			timer.Tick += ( s, e ) => OnTimer( type );
			timers[type] = timer;
			timer.Start();
		}

		public void KillTimer( TimerType type )
		{
			Timer timer;
			if ( timers.TryGetValue( type, out timer ) )
			{
				timer.Dispose();
				timers.Remove( type );
			}
		}

		public void PreparePrint( int width, int height )
		{
			Rect.Size = new Size( width, height );
			if ( Container != null )
				Container.SetSize( width, height );
			Arrange();
		}

		public Bitmap PrintToImage()
		{
			Bitmap bm = new Bitmap( Rect.Width, Rect.Height );
			using ( Graphics gr = Graphics.FromImage( bm ) )
				Render( gr );
			return bm;
		}

		public void PostPrint()
		{
			if ( Container != null )
				Container.SetSize( 0, 0 );
		}
	}
}
