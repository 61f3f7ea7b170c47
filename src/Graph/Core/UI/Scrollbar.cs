// Stands in for the graph engine's scrollbars: the visible part of the manager's virtual size as a thumb, arrow buttons that scroll a step and a track that scrolls a page.
using System;
using System.Drawing;
using MelviRix.Graph.Monitor;
using MelviRix.Platform;

namespace MelviRix.Graph.Core.UI
{
	/// <summary>
	/// A bar along one edge of its ScrollManager. It reads the manager's VSize, ViewSize, Offset
	/// and ButtonSize each time it draws or is pressed, and moves the view only through ScrollBy,
	/// which clamps the offset.
	/// </summary>
	public class Scrollbar : GraphElement
	{
		/// <summary>
		/// Pixels scrolled by one arrow press.
		/// </summary>
		private const int step = 20;
		private readonly ScrollManager manager;
		private readonly bool horizontal;

		public PColor BackColor;
		public PColor ForeColor;

		public Scrollbar( ScrollManager manager, int x, int y, int width, int height, bool horizontal )
		{
			Rect = new Rectangle( x, y, width, height );
			this.manager = manager;
			this.horizontal = horizontal;
		}

		public void Create( int style )
		{
			// Joining makes the manager arrange the bar along its right or bottom edge.
			Join( manager );
		}

		/// <summary>
		/// The thumb's start and length along the track, which lies between the two buttons.
		/// </summary>
		private void GetThumb( out int start, out int length )
		{
			int track = ( horizontal ? Rect.Width : Rect.Height ) - 2 * manager.ButtonSize;
			int total = horizontal ? manager.VSize.Width : manager.VSize.Height;
			int view = horizontal ? manager.ViewSize.Width : manager.ViewSize.Height;
			int pos = horizontal ? manager.Offset.X : manager.Offset.Y;
			// A virtual size smaller than the view counts as the view, so the thumb never grows
			// past the track.
			total = Math.Max( total, view );
			// Example: track 200, total 1000, view 250 and offset 500 give a start of ButtonSize +
			// 100 and a length of 50. The length is never below 4 pixels.
			start = manager.ButtonSize + ( total > 0 ? track * pos / total : 0 );
			length = total > 0 ? Math.Max( 4, track * view / total ) : track;
		}

		public override void Draw( Graphics gr )
		{
			int start, length;
			GetThumb( out start, out length );
			int button = manager.ButtonSize;
			using ( SolidBrush back = new SolidBrush( BackColor.ToColor() ) )
			using ( SolidBrush fore = new SolidBrush( ForeColor.ToColor() ) )
			using ( Pen pen = new Pen( ForeColor.ToColor() ) )
			{
				gr.FillRectangle( back, Rect );
				if ( horizontal )
				{
					gr.DrawRectangle( pen, Rect.Left, Rect.Top, button - 1, Rect.Height - 1 );
					gr.DrawRectangle( pen, Rect.Right - button, Rect.Top, button - 1, Rect.Height - 1 );
					gr.FillRectangle( fore, Rect.Left + start, Rect.Top + 2, length, Rect.Height - 4 );
				}
				else
				{
					gr.DrawRectangle( pen, Rect.Left, Rect.Top, Rect.Width - 1, button - 1 );
					gr.DrawRectangle( pen, Rect.Left, Rect.Bottom - button, Rect.Width - 1, button - 1 );
					gr.FillRectangle( fore, Rect.Left + 2, Rect.Top + start, Rect.Width - 4, length );
				}
			}
		}

		/// <summary>
		/// An arrow scrolls one step, and the track before or after the thumb one page.
		/// </summary>
		public override void MouseDown( MouseButtons button, Point point, Gesture gesture )
		{
			int start, length;
			GetThumb( out start, out length );
			int along = horizontal ? point.X - Rect.Left : point.Y - Rect.Top;
			int size = horizontal ? Rect.Width : Rect.Height;
			int page = horizontal ? manager.ViewSize.Width : manager.ViewSize.Height;
			int delta = 0;
			// The buttons are tested before the track. A press on the thumb itself leaves delta at
			// 0.
			if ( along < manager.ButtonSize )
				delta = -step;
			else if ( along >= size - manager.ButtonSize )
				delta = step;
			else if ( along < start )
				delta = -page;
			else if ( along >= start + length )
				delta = page;
			// Only the bar's own axis moves. A zero delta still goes through ScrollBy, which
			// clamps the offset again and redraws.
			manager.ScrollBy( horizontal ? delta : 0, horizontal ? 0 : delta );
		}
	}

	public class HScrollbar : Scrollbar
	{
		public HScrollbar( ScrollManager manager, int x, int y, int width, int height, int id ) : base( manager, x, y, width, height, true )
		{
		}
	}

	public class VScrollbar : Scrollbar
	{
		public VScrollbar( ScrollManager manager, int x, int y, int width, int height, int id ) : base( manager, x, y, width, height, false )
		{
		}
	}
}
