// Stands in for Alteridem.WinTouch, the Windows touch gesture listener; no touch device is here, so nothing raises its events.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alteridem.WinTouch
{
	public class PanEventArgs : EventArgs
	{
		public Point Location;
		public bool Begin;
		public Point PanOffset;
	}

	public class ZoomEventArgs : EventArgs
	{
		public Point Location;
		public bool Begin;
		public double PercentChange;
	}

	public class GestureListener
	{
		public event EventHandler<PanEventArgs> Pan;
		public event EventHandler<ZoomEventArgs> Zoom;

		public GestureListener( Control control )
		{
		}
	}
}
