// Stands in for the user32 calls GetWindowRect and PrintWindow, which Linux lacks: the window is found with Control.FromHandle and drawn with DrawToBitmap.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelviRix.Platform
{
	public static class Win32API
	{
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		public static bool GetWindowRect( IntPtr hwnd, ref RECT rect )
		{
			Control control = Control.FromHandle( hwnd );
			if ( control == null )
				return false;
			Rectangle r = control.RectangleToScreen( new Rectangle( Point.Empty, control.Size ) );
			rect.left = r.Left;
			rect.top = r.Top;
			rect.right = r.Right;
			rect.bottom = r.Bottom;
			return true;
		}

		/// <summary>
		/// Ignores flags and finds only this process's own controls; user32 PrintWindow takes any
		/// window and honours its flags.
		/// </summary>
		public static bool PrintWindow( IntPtr hwnd, IntPtr hdc, int flags )
		{
			Control control = Control.FromHandle( hwnd );
			if ( control == null || control.Width <= 0 || control.Height <= 0 )
				return false;
			using ( Bitmap bmp = new Bitmap( control.Width, control.Height ) )
			using ( Graphics gr = Graphics.FromHdc( hdc ) )
			{
				control.DrawToBitmap( bmp, new Rectangle( Point.Empty, control.Size ) );
				gr.DrawImage( bmp, 0, 0 );
			}
			return true;
		}
	}
}
