// Stands in for the graph engine's scroll manager: it holds a graph and two scrollbars in its rectangle and keeps the scroll position over the virtual size.
using System;
using System.Drawing;
using MelviRix.Graph.Core;
using MelviRix.Graph.Core.UI;
using MelviRix.Platform;

namespace MelviRix.Graph.Monitor
{
	public class ScrollManager : GraphElement
	{
		private readonly int scrollSize;

		public Size VSize;
		public Point Offset;

		public ScrollManager( GraphPane pane, int x, int y, int width, int height, int id, int scrollSize, FillMode fillMode )
		{
			Rect = new Rectangle( x, y, width, height );
			this.scrollSize = scrollSize;
			Join( pane );
		}

		public int ButtonSize { get; private set; }

		public Size ViewSize
		{
			get { return new Size( Math.Max( 0, Rect.Width - scrollSize ), Math.Max( 0, Rect.Height - scrollSize ) ); }
		}

		public void SetButtonSize( int size )
		{
			ButtonSize = size;
			Invalidate();
		}

		public void SetSize( int width, int height )
		{
			Rect.Size = new Size( width, height );
		}

		public void GetLocation( ref Rectangle rect )
		{
			rect = Rect;
		}

		/// <summary>
		/// The graph takes the rectangle less the scrollbar size at the right and the bottom, and
		/// the bars lie along those edges.
		/// </summary>
		public override void Arrange()
		{
			Size view = ViewSize;
			foreach ( GraphElement element in elements )
			{
				if ( element is HScrollbar )
					element.Rect = new Rectangle( Rect.Left, Rect.Top + view.Height, view.Width, scrollSize );
				else if ( element is VScrollbar )
					element.Rect = new Rectangle( Rect.Left + view.Width, Rect.Top, scrollSize, view.Height );
				else
					element.Rect = new Rectangle( Rect.Location, view );
			}
			ScrollBy( 0, 0 );
		}

		public void ScrollBy( int dx, int dy )
		{
			Size view = ViewSize;
			Offset.X = Math.Max( 0, Math.Min( VSize.Width - view.Width, Offset.X + dx ) );
			Offset.Y = Math.Max( 0, Math.Min( VSize.Height - view.Height, Offset.Y + dy ) );
			Invalidate();
		}
	}

	public static class DigitalColor
	{
		public static readonly PColor ScrollbarBack = new PColor( 64, 64, 64 );
		public static readonly PColor ScrollbarFore = new PColor( 160, 160, 160 );
	}
}
