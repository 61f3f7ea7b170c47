// Stands in for the graph engine's element: a part of a pane, with bounds relative to the pane, that draws itself and takes input.
using System.Collections.Generic;
using System.Drawing;
using MelviRix.Platform;

namespace MelviRix.Graph.Core
{
	public class GraphElement
	{
		public Rectangle Rect;
		protected GraphElement owner;
		protected readonly List<GraphElement> elements = new List<GraphElement>();
		/// <summary>
		/// True when the element had no size of its own as it joined, so its owner sizes it.
		/// </summary>
		internal bool fills;
		private GraphElement captured;

		public int Width
		{
			get { return Rect.Width; }
			set { Rect.Width = value; }
		}
		public int Height
		{
			get { return Rect.Height; }
			set { Rect.Height = value; }
		}

		protected void Join( GraphElement owner )
		{
			this.owner = owner;
			this.fills = Rect.Width == 0 || Rect.Height == 0;
			owner.elements.Add( this );
			owner.Arrange();
		}

		public virtual void Destroy()
		{
			if ( owner != null )
			{
				owner.elements.Remove( this );
				owner.Invalidate();
			}
			owner = null;
		}

		public virtual void Arrange()
		{
		}

		public virtual void Draw( Graphics gr )
		{
			foreach ( GraphElement element in elements )
				element.Draw( gr );
		}

		public virtual void OnTimer( TimerType type )
		{
			foreach ( GraphElement element in elements.ToArray() )
				element.OnTimer( type );
		}

		public virtual void Invalidate()
		{
			if ( owner != null )
				owner.Invalidate();
		}

		private GraphElement Hit( Point point )
		{
			for ( int i = elements.Count - 1; i >= 0; i-- )
			{
				if ( elements[i].Rect.Contains( point ) )
					return elements[i];
			}
			return null;
		}

		/// <summary>
		/// The element under the point takes the press, and keeps the moves until the release.
		/// </summary>
		public virtual void MouseDown( MouseButtons button, Point point, Gesture gesture )
		{
			captured = Hit( point );
			if ( captured != null )
				captured.MouseDown( button, point, gesture );
		}

		public virtual void MouseMove( MouseButtons button, Point point, Gesture gesture )
		{
			GraphElement element = captured ?? Hit( point );
			if ( element != null )
				element.MouseMove( button, point, gesture );
		}

		public virtual void MouseUp( MouseButtons button, Point point, Gesture gesture )
		{
			GraphElement element = captured ?? Hit( point );
			captured = null;
			if ( element != null )
				element.MouseUp( button, point, gesture );
		}

		public virtual void MouseDoubleClick( MouseButtons button, Point point )
		{
			GraphElement element = Hit( point );
			if ( element != null )
				element.MouseDoubleClick( button, point );
		}
	}
}
