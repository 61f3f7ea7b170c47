/*
 * Plain data classes for touch gestures: every kind carries a Location, and the swipe, pan, tap
 * and pinch kinds each add their own fields, such as direction or scale.
 */
using System.Drawing;

namespace MelviRix.Platform
{
	public enum SwipeDirection
	{
		Left,
		Right,
		Up,
		Down
	}

	public class Gesture
	{
		public Point Location;
	}

	public class SwipeGesture : Gesture
	{
		public SwipeDirection Direction;
	}

	public class PanGesture : Gesture
	{
		public int Touches;
		public PointF Velocity;
		public Point Translation;
	}

	public class TapGesture : Gesture
	{
		public int TapNum;
	}

	public class PinchGesture : Gesture
	{
		public float Scale;
		public float Velocity;
	}
}
