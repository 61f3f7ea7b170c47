/*
 * An RGB color that converts to System.Drawing.Color; the constructor casts each int to byte, so
 * 256 becomes 0 unless checked arithmetic is on.
 */
using System.Drawing;

namespace MelviRix.Platform
{
	public struct PColor
	{
		public static readonly PColor Black = new PColor( 0, 0, 0 );
		public static readonly PColor LightGray = new PColor( 211, 211, 211 );

		public byte R;
		public byte G;
		public byte B;

		public PColor( int r, int g, int b )
		{
			R = (byte)r;
			G = (byte)g;
			B = (byte)b;
		}

		public Color ToColor()
		{
			return Color.FromArgb( R, G, B );
		}
	}
}
